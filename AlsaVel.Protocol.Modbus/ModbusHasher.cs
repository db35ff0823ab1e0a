
namespace AlsaVel.Protocol.Modbus
{
    /// <summary>
    /// CRC-16/Modbus: reflected polynomial 0xA001, starting from 0xFFFF.
    /// </summary>
    class ModbusHasher : Hasher
    {
        private ushort _crc = 0xFFFF;

        /// <summary>
        /// The CRC carries over between calls, so data fed in pieces gives the same result as the
        /// same data fed at once.
        /// </summary>
        public override Hasher PutBytes(byte[] bytes, int offset, int length)
        {
            for (var i = offset; i < offset + length; i++)
            {
                _crc ^= bytes[i];
                for (var bit = 0; bit < 8; bit++)
                {
                    _crc = (_crc & 1) != 0 ? (ushort) ((_crc >> 1) ^ 0xA001) : (ushort) (_crc >> 1);
                }
            }
            return this;
        }

        /// <summary>
        /// Does not reset the running CRC, so bytes added afterwards continue the same checksum.
        /// </summary>
        public override HashCode Hash()
        {
            return new ModbusHashCode(_crc);
        }
    }
}
