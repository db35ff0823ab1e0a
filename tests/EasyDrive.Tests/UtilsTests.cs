using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using AlsaVel.Utils;
using Xunit;

namespace EasyDrive.Tests
{
    public class UtilsTests
    {
        private class Collector : TraceListener
        {
            public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
            public override void Write(string message) { Lines.Enqueue(message); }
            public override void WriteLine(string message) { Lines.Enqueue(message); }
        }

        [Fact]
        public void LoggerWritesEntriesToTheTraceListeners()
        {
            var collector = new Collector();
            // Trace.Listeners is shared by the whole process, so the collector is removed in
            // finally to keep other tests clean.
            Trace.Listeners.Add(collector);
            try
            {
                Logger.Error("valve stalled");
                Logger.Warning("low supply");
                // The wait allows for entries that reach the listener after the logging calls
                // return.
                Assert.True(SpinWait.SpinUntil(() => collector.Lines.Count >= 2, 5000));
                Assert.Contains("Error: valve stalled", collector.Lines);
                Assert.Contains("Warning: low supply", collector.Lines);
            }
            finally
            {
                Trace.Listeners.Remove(collector);
            }
        }

        [Fact]
        public void ByteArrayToStringWritesHexWithASeparatorAfterEachByte()
        {
            var bytes = new byte[] { 0x0a, 0x1b, 0xff };
            // A separator follows every byte, the last one too. The default separator is a space,
            // and a count of 2 limits the output to the first two bytes.
            Assert.Equal("0a 1b ff ", bytes.ByteArrayToString());
            Assert.Equal("0a1bff", bytes.ByteArrayToString(""));
            Assert.Equal("0a-1b-", ByteToStringConverter.ByteArrayToString(bytes, 2, "-"));
        }

        /// <summary>
        /// Each row tests one band: three decimals below 10, two below 100, one below 1000, none
        /// below 10000, and exponent form above that. The tiny negative value shows as "0.0".
        /// </summary>
        [Theory]
        [InlineData(-0.0005f, "0.0")]
        [InlineData(1.23456f, "1.235")]
        [InlineData(5f, "5.000")]
        [InlineData(12.345f, "12.35")]
        [InlineData(123.45f, "123.5")]
        [InlineData(1234.5f, "1235")]
        [InlineData(3366550f, "3.370E+6")]
        public void FormatNumberFormatsEachBand(float number, string expected)
        {
            // The culture is set to invariant so the decimal point is '.', and it is restored in
            // finally because it is shared state.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal(expected, NumberUtils.FormatNumber(number));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SortedObservableCollectionKeepsOrderAndRefusesDuplicates()
        {
            // Insert at index 0 still places 20 by sort order, and adding an existing value throws
            // ArgumentException.
            var collection = new SortedObservableCollection<int>(Comparer.Default) { 30, 10 };
            collection.Insert(0, 20);
            Assert.Equal(new[] { 10, 20, 30 }, collection);
            Assert.Throws<ArgumentException>(() => collection.Add(20));
        }

        [Fact]
        public void LiteralRoundTripsEveryEscape()
        {
            var text = "'\"\\\0\a\b\f\n\r\t\v x\u00e9\u20ac";
            var literal = StringUtils.ToLiteral(text);
            Assert.Equal("\"\\'\\\"\\\\\\0\\a\\b\\f\\n\\r\\t\\v x\\u00e9\\u20ac\"", literal);
            Assert.Equal(text, StringUtils.FromLiteral(literal));
        }
    }
}
