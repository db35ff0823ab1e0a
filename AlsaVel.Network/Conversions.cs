/*
 * Writes values into frames and pairs payload bytes into registers, using the byte order fixed at
 * construction; Put methods return the bytes written so a caller can advance its index.
 */
using System.Collections.Generic;

namespace AlsaVel.Network
{
    /// <summary>
    /// Puts values into frames in a connection's byte order.
    /// </summary>
    public class Conversions
    {
        private readonly Endian _endian;

        public Conversions(Endian endian)
        {
            _endian = endian;
        }

        public bool IsLittleEndian
        {
            get { return _endian == Endian.LittleEndian; }
        }

        public int PutByte(byte[] data, int index, byte value)
        {
            data[index] = value;
            return sizeof (byte);
        }

        public int PutUInt16(byte[] data, int index, ushort value)
        {
            if (IsLittleEndian)
            {
                // Little-endian puts the low byte first, so 0x1234 becomes 0x34 then 0x12; every
                // other order goes to the PutUInt16 extension.
                data[index] = (byte) value;
                data[index + 1] = (byte) (value >> 8);
                return sizeof (ushort);
            }
            return data.PutUInt16(index, value);
        }

        /// <summary>
        /// Turns the payload bytes into registers, two bytes each, in the order they came.
        /// </summary>
        public IEnumerable<ushort> PutRegistersInAscendingOrder(List<byte> bytes)
        {
            var registers = new List<ushort>();
            // An odd last byte has no partner and is dropped, so five bytes give two registers.
            for (var i = 0; i + 1 < bytes.Count; i += 2)
            {
                // Bytes 0x12, 0x34 give 0x3412 little-endian and 0x1234 for any other order.
                registers.Add(IsLittleEndian
                    ? (ushort) (bytes[i] | (bytes[i + 1] << 8))
                    : (ushort) ((bytes[i] << 8) | bytes[i + 1]));
            }
            return registers;
        }
    }
}
