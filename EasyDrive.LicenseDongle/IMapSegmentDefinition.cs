namespace EasyDrive.LicenseDongle
{
	/// <summary>
	/// Represents an address:size pairing so that small memory chunks can be managed
	/// in simple ways.
	/// </summary>
	public interface IMapSegmentDefinition
	{
		/// <summary>
		/// Byte offset into the memory map; MemoryMap uses the same value for seeking and
		/// decryption.
		/// </summary>
		int Address { get; set; }
		int Size { get; set; }
		/// <summary>
		/// When true, TryReadDongleBlock decrypts this segment after reading it.
		/// </summary>
		bool Encrypted { get; set; }
	}
}
