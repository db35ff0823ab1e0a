namespace EasyDrive.LicenseDongle
{
	/// <summary>
	/// An enumeration of the possible actions that are kept in the USB key's memory map.
	/// </summary>
	public enum LogAction : uint
	{
		/// <summary>
		/// Values start at 1, so a zeroed log entry matches none of these actions.
		/// </summary>
		Add = 0x00000001,
		Transfer = 0x00000002,
		Delete = 0x00000003,
		Format = 0x00000004,
	}
}
