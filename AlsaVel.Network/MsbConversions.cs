using System;

namespace AlsaVel.Network
{
    /// <summary>
    /// Big-endian (most significant byte first) reads and writes at an offset of a byte array.
    /// Each Put returns the number of bytes written.
    /// </summary>
    public static class MsbConversions
    {
        /// <summary>
        /// The high byte goes first. If index + 1 is past the end, the first byte is already
        /// written before IndexOutOfRangeException is thrown.
        /// </summary>
        public static int PutUInt16(this byte[] data, int index, ushort value)
        {
            data[index] = (byte) (value >> 8);
            data[index + 1] = (byte) value;
            return sizeof (ushort);
        }

        /// <summary>
        /// Writes the low three bytes of the value. UInt24 never exceeds 0xFFFFFF, so nothing is
        /// dropped: 0x123456 is written as 12 34 56.
        /// </summary>
        public static int PutUInt24(this byte[] data, int index, UInt24 value)
        {
            uint v = value;
            data[index] = (byte) (v >> 16);
            data[index + 1] = (byte) (v >> 8);
            data[index + 2] = (byte) v;
            return 3;
        }

        public static int PutUInt32(this byte[] data, int index, uint value)
        {
            data[index] = (byte) (value >> 24);
            data[index + 1] = (byte) (value >> 16);
            data[index + 2] = (byte) (value >> 8);
            data[index + 3] = (byte) value;
            return sizeof (uint);
        }

        /// <summary>
        /// Writes the raw bit pattern of the float, so GetSingle at the same index returns the
        /// identical bits.
        /// </summary>
        public static int PutSingle(this byte[] data, int index, float value)
        {
            return data.PutUInt32(index, BitConverter.SingleToUInt32Bits(value));
        }

        public static ushort GetUInt16(this byte[] data, int index)
        {
            // Bytes 0x12 0x34 read back as 0x1234.
            return (ushort) ((data[index] << 8) | data[index + 1]);
        }

        public static UInt24 GetUInt24(this byte[] data, int index)
        {
            return new UInt24((uint) ((data[index] << 16) | (data[index + 1] << 8) | data[index + 2]));
        }

        public static uint GetUInt32(this byte[] data, int index)
        {
            return ((uint) data[index] << 24) | ((uint) data[index + 1] << 16) | ((uint) data[index + 2] << 8) | data[index + 3];
        }

        public static float GetSingle(this byte[] data, int index)
        {
            return BitConverter.UInt32BitsToSingle(data.GetUInt32(index));
        }
    }
}
