namespace EasyDrive.LicenseDongle
{
	/// <summary>
	/// The USB keys that can be used.
	/// </summary>
	public enum LicenseUsbKey
	{
		/// <summary>
		/// The values are indexes passed to SafeNet, picking the first or second key that GetInfo
		/// lists.
		/// </summary>
		Usb1 = 0,
		Usb2 = 1,
		Main = Usb1,
		Backup = Usb2,
	}
}
