/*
 * Immutable wrapper around one boxed bool, byte, ushort, uint, float or string. Equality and
 * hashing defer to the boxed value, so values of different types, such as byte 1 and ushort 1, are
 * unequal. The typed accessors cast and throw InvalidCastException when asked for another type.
 */
using System;

namespace AlsaVel.Configuration
{
    public class ConfigurationValue
    {
        private readonly object _value;

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            var o = obj as ConfigurationValue;
            if (o == null) return false;
            return _value.Equals(o._value);
        }

		/// <summary>
		/// Matches Equals, so equal values hash alike when used as dictionary keys.
		/// </summary>
		public override int GetHashCode ()
		{
			return _value.GetHashCode ();
		}

		public ConfigurationValue(bool value)
        {
            _value = value;
        }

        public ConfigurationValue(byte value)
        {
            _value = value;
        }

        public ConfigurationValue(ushort value)
        {
            _value = value;
        }

        public ConfigurationValue(uint value)
        {
            _value = value;
        }

        public ConfigurationValue(float value)
        {
            _value = value;
        }

        public ConfigurationValue(string value)
        {
            _value = value;
        }

        /// <summary>
        /// ConfigurationGrouping's indexer compares this to refuse changing a key's type.
        /// </summary>
        public Type Type()
        {
            return _value.GetType();
        }

        public bool BooleanValue()
        {
            return (bool) _value;
        }

        public byte ByteValue()
        {
            return (byte) _value;
        }

        public UInt16 UInt16Value()
        {
            return (UInt16) _value;
        }

        public UInt32 UInt32Value()
        {
            return (UInt32) _value;
        }

        public Single SingleValue()
        {
            return (Single) _value;
        }

        public string StringValue()
        {
            return (string) _value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
