using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AlsaVel.Configuration;
using Xunit;

namespace EasyDrive.Tests
{
    public class ConfigurationTests
    {
        /// <summary>A map whose first transaction (the baseline) holds valve/limits open = 300.</summary>
        private static ConfigurationMap Loaded()
        {
            var map = new ConfigurationMap();
            map.BeginTransaction();
            map.AddConfigurationGrouping("valve", "limits")["open"] = new ConfigurationValue((ushort) 300);
            map["valve"]["name"] = new ConfigurationValue("V1");
            map.EndTransaction();
            return map;
        }

        private static void Set(ConfigurationMap map, string key, ConfigurationValue value)
        {
            map.BeginTransaction();
            map["valve", "limits"][key] = value;
            map.EndTransaction();
        }

        [Fact]
        public void UndoRestoresTheValueFromBeforeTheTransactionAndRedoReappliesIt()
        {
            var map = Loaded();
            var events = new List<(bool, bool)>();
            map.OnUndoRedoAvailable += (m, canUndo, canRedo) => events.Add((canUndo, canRedo));
            var limits = map["valve", "limits"];
            map.BeginTransaction();
            limits["open"] = new ConfigurationValue((ushort) 1);
            limits["open"] = new ConfigurationValue((ushort) 2);
            map.EndTransaction();

            map.Undo();
            Assert.Equal(300, limits["open"].UInt16Value());
            Assert.False(map.IsConfigurationMapModified());
            Assert.Throws<NoTransactionToUndoException>(() => map.Undo());
            map.Redo();
            Assert.Equal(2, limits["open"].UInt16Value());
            Assert.Equal(new[] { (true, false), (false, true), (true, false) }, events);
        }

        [Fact]
        public void KeyAddedAfterTheBaselineCanBeUndoneAndRedone()
        {
            var map = Loaded();
            var limits = map["valve", "limits"];

            Set(map, "close", new ConfigurationValue((ushort) 5));
            Assert.Equal(5, limits["close"].UInt16Value());
            Assert.False(limits.ModifiedFromOriginal("close"));
            Assert.False(map.IsConfigurationMapModified());

            map.Undo();
            Assert.False(limits.ConfigurationValues.ContainsKey("close"));
            map.Redo();
            Assert.Equal(5, limits["close"].UInt16Value());
        }

        [Fact]
        public void ModifiedFlagsAndChangedValuesFollowTheBaseline()
        {
            var map = Loaded();
            var limits = map["valve", "limits"];

            Set(map, "open", new ConfigurationValue((ushort) 400));
            Assert.True(limits.ModifiedFromOriginal("open"));
            Assert.True(map["valve"].IsConfigurationGroupingModified());
            Assert.True(map.IsConfigurationMapModified());
            var changed = Assert.Single(map.GetAllChangedValues());
            Assert.Equal("open", changed.Name);
            Assert.Equal(300, changed.OriginalConfigurationValue.UInt16Value());
            Assert.Equal(400, changed.CurrentConfigurationValue.UInt16Value());

            Set(map, "open", new ConfigurationValue((ushort) 300));
            Assert.False(map.IsConfigurationMapModified());
            Assert.Empty(map.GetAllChangedValues());

            // A value keeps its type, and changes only inside a transaction.
            map.BeginTransaction();
            Assert.Throws<ConfigurationException>(() => limits["open"] = new ConfigurationValue(7u));
            map.EndTransaction();
            Assert.Throws<TransactionNotActiveException>(() => limits["open"] = new ConfigurationValue((ushort) 1));
            Assert.Equal(300, limits["open"].UInt16Value());
        }

        [Fact]
        public void CompareReportsValuesThatDifferInTheTarget()
        {
            var map = Loaded();
            var target = Loaded();
            Assert.Empty(map.Compare(target));

            Set(target, "open", new ConfigurationValue((ushort) 9));
            var differing = Assert.Single(map.Compare(target));
            Assert.Same(map["valve", "limits"], differing.ConfigurationGrouping);
            Assert.Equal(300, differing.ConfigurationValue.UInt16Value());
            Assert.Equal(9, differing.TargetConfigurationValue.UInt16Value());

            map.AddConfigurationGrouping("valve", "extra");
            Set(map, "close", new ConfigurationValue((ushort) 5));
            map.BeginTransaction();
            map["valve", "extra"]["speed"] = new ConfigurationValue((ushort) 2);
            map.EndTransaction();
            var missing = map.Compare(target);
            Assert.Equal(3, missing.Count);
            Assert.Null(missing.Single(d => d.Name == "close").TargetConfigurationValue);
            Assert.Null(missing.Single(d => d.Name == "speed").TargetConfigurationValue);
        }

        [Fact]
        public void CloneIsAnIndependentCopyWithItsOwnBaseline()
        {
            var map = Loaded();
            Set(map, "open", new ConfigurationValue((ushort) 400));

            var clone = (ConfigurationMap) map.Clone();
            Assert.Empty(map.Compare(clone));
            Assert.False(clone.TransactionManager.CanUndo());
            Assert.False(clone.IsConfigurationMapModified());
            Assert.Equal(new[] { "valve", "limits" }, clone["valve", "limits"].ConfigurationGroupingNames());

            Set(clone, "open", new ConfigurationValue((ushort) 1));
            Assert.True(clone.IsConfigurationMapModified());
            Assert.Equal(400, map["valve", "limits"]["open"].UInt16Value());
        }

        [Fact]
        public void SerializedMapIsReadBackEqual()
        {
            var map = Loaded();
            var g = map.AddConfigurationGrouping("valve", "limits", "extra");
            map.BeginTransaction();
            g["b"] = new ConfigurationValue(false);
            g["y"] = new ConfigurationValue((byte) 0xAB);
            g["u"] = new ConfigurationValue(0x01020304u);
            g["f"] = new ConfigurationValue(-2.25f);
            g["t"] = new ConfigurationValue("a \"q\"\n\u00e9");
            map.EndTransaction();
            var serializer = new ConfigurationSerializer();
            var stream = new MemoryStream();

            serializer.Serialize(stream, map);
            var text = Encoding.UTF8.GetString(stream.ToArray());
            var read = serializer.Deserialize(new MemoryStream(stream.ToArray()));

            Assert.Contains("\n        open ushort 0x012c # 300", text);
            Assert.Contains("            t string \"a \\\"q\\\"\\n\\u00e9\"", text);
            Assert.Empty(map.Compare(read));
            Assert.Empty(read.Compare(map));
            Assert.False(read.TransactionManager.CanUndo());
        }
    }
}
