using System;

namespace AlsaVel.Network
{
    /// <summary>
    /// An unsigned 24-bit number, as device identifiers are.
    /// </summary>
    public struct UInt24 : IEquatable<UInt24>
    {
        public const uint MaxValue = 0xFFFFFF;

        private readonly uint _value;

        /// <summary>
        /// A value above 0xFFFFFF throws rather than being cut down, so every UInt24 fits in three
        /// bytes.
        /// </summary>
        public UInt24(uint value)
        {
            if (value > MaxValue)
                throw new ArgumentOutOfRangeException("value");
            _value = value;
        }

        public static implicit operator uint(UInt24 value)
        {
            return value._value;
        }

        public bool Equals(UInt24 other)
        {
            return _value == other._value;
        }

        public override bool Equals(object obj)
        {
            return obj is UInt24 && Equals((UInt24) obj);
        }

        public override int GetHashCode()
        {
            // The value fits in 24 bits, so the cast to int is never negative.
            return (int) _value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
