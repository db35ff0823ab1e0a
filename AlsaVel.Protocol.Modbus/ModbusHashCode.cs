/*
 * Holds a 16-bit hash value and exposes it as a bit width, as an int, or as two bytes copied into
 * a caller's buffer.
 */
using System;
using AlsaVel.Network;

namespace AlsaVel.Protocol.Modbus
{
    class ModbusHashCode : HashCode
    {
        private readonly ushort _hashCode;

        public ModbusHashCode(ushort hashCode)
        {
            _hashCode = hashCode;
        }

        public override int Bits()
        {
            return 16;
        }

        public override int AsInt()
        {
            return _hashCode;
        }

        /// <summary>
        /// BitConverter yields the two bytes in the machine's byte order. They are copied only when
        /// maxLength is at least 2, yet 2 is returned either way, and offset is not checked against
        /// the buffer.
        /// </summary>
        public override int WriteBytesTo(byte[] dest, int offset, int maxLength)
        {
            var bytes = BitConverter.GetBytes(_hashCode);
            var length = bytes.Length;

            if (length <= maxLength)
                {
                Array.Copy(bytes, 0, dest, offset, length);
            }

            return length;
        }
    }
}
