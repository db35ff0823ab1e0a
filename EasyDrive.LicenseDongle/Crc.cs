namespace EasyDrive
{
	/// <summary>
	/// CRC-16 of the key and log blocks and of firmware images. The code does not give the
	/// polynomial: this is the standard CRC-16 (polynomial 0x8005, bits reflected, no final XOR),
	/// so all-zero data with seed 0 gives 0, as empty key slots show.
	/// </summary>
	public static class Crc
	{
		public static ushort Calc(ushort seed, byte[] data, uint length)
		{
			var crc = seed;
			for (uint i = 0; i < length; i++)
			{
				crc ^= data[i];
				for (var bit = 0; bit < 8; bit++)
					crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
			}
			return crc;
		}
	}
}
