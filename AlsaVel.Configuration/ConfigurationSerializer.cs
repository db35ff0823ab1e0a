/*
 * Writes a configuration map as indented text and reads such text back into a new map. Each
 * grouping becomes a "name {" line, followed by one line per value giving its key, type name and
 * value, then its child groupings one level deeper, and finally a closing "}". Numeric values are
 * stored as hex of their bytes followed by "#" and the readable value, strings as literals, and
 * booleans as lowercase true or false. Reading tests each line against the grouping-start,
 * string-value, other-value and grouping-end patterns in turn, tracks open groupings on a stack,
 * and runs inside a single transaction on the new map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using AlsaVel.Network;
using AlsaVel.Utils;

namespace AlsaVel.Configuration
{
    public class ConfigurationSerializer
    {
        /// <summary>
        /// Matches a header such as "network {"; leading spaces or tabs are allowed and anything
        /// after the brace is ignored.
        /// </summary>
        private static readonly Regex StartConfigurationGroupingRegex = new Regex(@"^[ \t]*(?<name>[a-zA-Z0-9\-_]+) \{");
        /// <summary>
        /// The value group must start with a double quote and runs to the end of the line, so the
        /// whole literal including its quotes is passed to FromLiteral.
        /// </summary>
        private static readonly Regex ConfigurationValueStringRegex = new Regex(@"^[ \t]*(?<key>[a-zA-Z0-9\-_]+) (?<type>[a-zA-Z0-9\-_]+) (?<value>"".+)$");
        /// <summary>
        /// The value group stops at the first character that is not a lowercase letter or digit, so
        /// in "0x0a # 10" only "0x0a" is captured. Hex digits must be lowercase to be captured in
        /// full.
        /// </summary>
        private static readonly Regex ConfigurationValueNotStringRegex = new Regex(@"^[ \t]*(?<key>[a-zA-Z0-9\-_]+) (?<type>[a-zA-Z0-9\-_]+) (?<value>[a-z0-9]+)");
        /// <summary>
        /// Any line whose first non-blank character is "}" closes the innermost open grouping.
        /// </summary>
        private static readonly Regex EndConfigurationGroupingRegex = new Regex(@"^[ \t]*\}");

        public void Serialize(Stream stream, ConfigurationMap configurationMap)
        {
            // Disposing the writer flushes it and also closes the caller's stream.
            using (var streamWriter = new StreamWriter(stream))
            {
                SerializeChildConfigurationGroupings(streamWriter, configurationMap.ConfigurationGroupings, 0);
            }
        }

        /// <summary>
        /// Four spaces per level, e.g. depth 2 gives eight.
        /// </summary>
        private string GetIndent(int depth)
        {
            var indent = "";
            for (int i = 0; i < depth; i++)
            {
                indent += "    ";
            }
            return indent;
        }

        private void SerializeChildConfigurationGrouping(StreamWriter streamWriter, ConfigurationGrouping configurationGrouping, int depth)
        {
            var indent = GetIndent(depth);
            streamWriter.WriteLine(indent + configurationGrouping.Name + " {");
            foreach (var keyValuePair in configurationGrouping.ConfigurationValues)
            {
                var configurationValue = keyValuePair.Value;
                // Values sit one level deeper than their grouping's header line.
                streamWriter.Write("    " + indent + keyValuePair.Key + " ");
                var type = configurationValue.Type();
                if (type == typeof (string))
                {
                    streamWriter.Write("string " + StringUtils.ToLiteral(configurationValue.StringValue()));
                }
                else if (type == typeof (ushort))
                {
                    // The bytes follow PutUInt16's layout and reading uses GetUInt16 on the same
                    // layout, so the two calls must stay paired; the same holds for the uint and
                    // float branches.
                    var bytes = new byte[2];
                    bytes.PutUInt16(0, configurationValue.UInt16Value());
                    // The text after "#" is for human readers; the value pattern used on reading
                    // stops before it.
                    streamWriter.Write("ushort 0x" + bytes.ByteArrayToString("") + " # " + configurationValue);
                }
                else if (type == typeof (uint))
                {
                    var bytes = new byte[4];
                    bytes.PutUInt32(0, configurationValue.UInt32Value());
                    streamWriter.Write("uint 0x" + bytes.ByteArrayToString("") + " # " + configurationValue);
                }
                else if (type == typeof (float))
                {
                    var bytes = new byte[4];
                    bytes.PutSingle(0, configurationValue.SingleValue());
                    streamWriter.Write("float 0x" + bytes.ByteArrayToString("") + " # " + configurationValue);
                }
                else if (type == typeof (byte))
                {
                    var bytes = new[] {configurationValue.ByteValue()};
                    streamWriter.Write("byte 0x" + bytes.ByteArrayToString("") + " # " + configurationValue);
                }
                else if (type == typeof (bool))
                {
                    // Lowercased because the reader's value pattern accepts only lowercase
                    // letters, so "True" would not be parsed.
                    streamWriter.Write("boolean " + configurationValue.ToString().ToLower());
                }
                streamWriter.WriteLine();
            }
            // Children are written after all of this grouping's values, so when reading, a
            // grouping's values come before its sub-groupings.
            SerializeChildConfigurationGroupings(streamWriter, configurationGrouping.ConfigurationGroupings, depth + 1);
            streamWriter.WriteLine(indent + "}");
        }

        private void SerializeChildConfigurationGroupings(StreamWriter streamWriter, ConfigurationGroupings configurationGroupings, int depth)
        {
            foreach (var keyValuePair in configurationGroupings.ChildConfigurationGroupings)
            {
                SerializeChildConfigurationGrouping(streamWriter, keyValuePair.Value, depth);
            }
        }

        /// <summary>
        /// A header creates a grouping under the one on top of the stack, or under the root when
        /// the stack is empty, and pushes it so the lines that follow fill it.
        /// </summary>
        private bool TryStartConfigurationGrouping(ConfigurationMap configurationMap, Stack<ConfigurationGrouping> stack, string line)
        {
            var matches = StartConfigurationGroupingRegex.Matches(line);
            if (matches.Count == 1)
            {
                foreach (Match match in matches)
                {
                    var groupCollection = match.Groups;
                    var name = groupCollection["name"].Value;
                    var parentConfigurationGrouping = (stack.Count > 0) ? stack.Peek() : null;
                    var configurationGroupings = (parentConfigurationGrouping == null) ? configurationMap.ConfigurationGroupings : parentConfigurationGrouping.ConfigurationGroupings;
                    var configurationGrouping = new ConfigurationGrouping(configurationMap.TransactionManager, name);
                    // Assigning by name replaces any sibling already loaded under the same name.
                    configurationGroupings.ChildConfigurationGroupings[name] = configurationGrouping;
                    configurationGrouping.OwningConfigurationGroupings = configurationGroupings;
                    stack.Push(configurationGrouping);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true for any line matching the quoted-value pattern, even when its type is not
        /// "string"; such a line sets nothing and never reaches the other parsers.
        /// </summary>
        private bool TryConfigurationValueString(Stack<ConfigurationGrouping> stack, string line)
        {
            var matches = ConfigurationValueStringRegex.Matches(line);
            if (matches.Count == 1)
            {
                foreach (Match match in matches)
                {
                    var groupCollection = match.Groups;
                    var type = groupCollection["type"].Value;
                    if (type.Equals("string"))
                    {
                        // Peek throws InvalidOperationException if a value line appears before any
                        // header.
                        var configurationGrouping = stack.Peek();
                        var key = groupCollection["key"].Value;
                        var value = StringUtils.FromLiteral(groupCollection["value"].Value);
                        configurationGrouping[key] = new ConfigurationValue(value);
                    }
                }
                return true;
            }
            return false;
        }

        private byte[] ReadHex(string hex)
        {
            // Two hex characters per byte, e.g. "01ff" gives {0x01, 0xFF}; an odd trailing
            // character is dropped.
            var iLimit = hex.Length/2;
            var bytes = new byte[iLimit];
            for (int i = 0; i < iLimit; i++)
            {
                bytes[i] = byte.Parse(hex.Substring(i*2, 2), NumberStyles.AllowHexSpecifier);
            }
            return bytes;
        }

        /// <summary>
        /// Returns true whenever the pattern matches, even for an unrecognised type name, which
        /// then sets nothing.
        /// </summary>
        private bool TryConfigurationValueNotString(Stack<ConfigurationGrouping> stack, string line)
        {
            var matches = ConfigurationValueNotStringRegex.Matches(line);
            if (matches.Count == 1)
            {
                foreach (Match match in matches)
                {
                    var groupCollection = match.Groups;
                    var configurationGrouping = stack.Peek();
                    var type = groupCollection["type"].Value;
                    var key = groupCollection["key"].Value;
                    var value = groupCollection["value"].Value;
                    if (type.Equals("ushort"))
                    {
                        // Substring(2) drops the "0x" prefix added by the writer.
                        configurationGrouping[key] = new ConfigurationValue(ReadHex(value.Substring(2)).GetUInt16(0));
                    }
                    else if (type.Equals("uint"))
                    {
                        configurationGrouping[key] = new ConfigurationValue(ReadHex(value.Substring(2)).GetUInt32(0));
                    }
                    else if (type.Equals("float"))
                    {
                        configurationGrouping[key] = new ConfigurationValue(ReadHex(value.Substring(2)).GetSingle(0));
                    }
                    else if (type.Equals("byte"))
                    {
                        // A single byte is parsed straight from its hex text, without ReadHex.
                        configurationGrouping[key] = new ConfigurationValue(byte.Parse(value.Substring(2), NumberStyles.AllowHexSpecifier));
                    }
                    else if (type.Equals("boolean"))
                    {
                        // Convert.ToBoolean accepts "true" or "false" in any case and throws
                        // FormatException on other text such as "1".
                        configurationGrouping[key] = new ConfigurationValue(Convert.ToBoolean(value));
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A stray "}" when the stack is empty makes Pop throw InvalidOperationException.
        /// </summary>
        private void TryEndConfigurationGrouping(Stack<ConfigurationGrouping> stack, string line)
        {
            var matches = EndConfigurationGroupingRegex.Matches(line);
            if (matches.Count == 1)
            {
                stack.Pop();
            }
        }

        /// <summary>
        /// Lines matching none of the patterns, such as blank lines, are skipped. Whatever the
        /// groupings record while loading forms one batch; if that batch is non-empty it becomes
        /// the map's first batch, which cannot be undone and is the baseline for
        /// GetAllChangedValues.
        /// </summary>
        public ConfigurationMap Deserialize(Stream stream)
        {
            var configurationMap = new ConfigurationMap();
            configurationMap.BeginTransaction();
            var stack = new Stack<ConfigurationGrouping>();
            using(var streamReader = new StreamReader(stream))
            {
                var line = streamReader.ReadLine();
                while (line != null)
                {
                    if (!TryStartConfigurationGrouping(configurationMap, stack, line))
                    {
                        if (!TryConfigurationValueString(stack, line))
                        {
                            if (!TryConfigurationValueNotString(stack, line))
                            {
                                // Tried last, so only lines that are neither headers nor values
                                // can close a grouping.
                                TryEndConfigurationGrouping(stack, line);
                            }
                        }
                    }
                    line = streamReader.ReadLine();
                }
            }
            configurationMap.EndTransaction();
            return configurationMap;
        }
    }
}
