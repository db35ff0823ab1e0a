using System;
using System.Linq;

namespace EasyDrive.LicenseDongle
{
	/// <summary>
	/// Reads and changes the licences on a USB key. Every call first reads the whole memory map, so
	/// a key that is missing or refuses the login makes it return false; a block with a bad Crc
	/// throws InvalidDataException.
	/// </summary>
	public static class LicenseDongle
	{
		public static bool TryReadSerialNumber(out string serialNumber, LicenseUsbKey usbKey)
		{
			serialNumber = null;
			MemoryMap map;
			if (!TryReadMemoryMap(new SafeNet((uint)usbKey), out map))
				return false;
			serialNumber = map.SerialNumber;
			return true;
		}

		/// <summary>
		/// Lists the used key slots as hardware licences; a licence's Index is its slot.
		/// </summary>
		public static bool TryReadLicensesFromDongle(out EasyDriveLicense[] licenses, LicenseUsbKey usbKey)
		{
			licenses = null;
			MemoryMap map;
			if (!TryReadMemoryMap(new SafeNet((uint)usbKey), out map))
				return false;
			licenses = map.Keys
				.Select((key, slot) => ToLicense(key, slot))
				.Where(license => license.ApplicationName.Length > 0)
				.ToArray();
			return true;
		}

		/// <summary>
		/// Adds the quantity (negative to take licences off) to the slot holding the same licence,
		/// or to the first empty slot (no application name) when the key does not hold it yet,
		/// writes that slot back and logs the change at EventLogIndex, which then moves on to the
		/// next entry. Returns false when no slot fits or the quantity would leave 0-65535.
		/// </summary>
		public static bool ChangeLicenseQuantityOnDongle(EasyDriveLicense license, int quantityPositiveOrNegative, LicenseUsbKey usbKey)
		{
			var safeNet = new SafeNet((uint)usbKey);
			MemoryMap map;
			if (!TryReadMemoryMap(safeNet, out map))
				return false;
			var slot = Array.FindIndex(map.Keys, k => k.ApplicationName == license.ApplicationName && k.VendorId == license.VendorId
				&& k.Version == license.Version && k.ExpirationCode == license.ExpirationCode);
			if (slot < 0)
				slot = Array.FindIndex(map.Keys, k => k.ApplicationName.Length == 0);
			if (slot < 0)
				return false;
			var key = map.Keys[slot];
			var newQuantity = key.Quantity + quantityPositiveOrNegative;
			if (newQuantity < 0 || newQuantity > ushort.MaxValue)
				return false;
			if (key.ApplicationName.Length == 0)
				key = new KeyInformation { TimeCreated = DateTime.Now, ApplicationName = license.ApplicationName, VendorId = license.VendorId,
					VendorName = license.VendorName, Version = license.Version, ExpirationCode = license.ExpirationCode, Address = key.Address };

			var logSegment = MemoryMap.LogEntries[map.EventLogIndex];
			var entry = new EventLogInformation(DateTime.Now, (uint)LogAction.Transfer, key.VendorId, key.ApplicationName,
				key.Quantity, (ushort)newQuantity, logSegment.Address);
			key.Quantity = (ushort)newQuantity;
			map.EventLogIndex = (map.EventLogIndex + 1) % (uint)MemoryMap.LogEntries.Length;

			return safeNet.WriteDongle(key.ToBinaryBlob(), key.Address, MemoryMap.LicenseKeys[slot].Encrypted)
				&& safeNet.WriteDongle(entry.ToBinaryBlob(), entry.Address, logSegment.Encrypted)
				&& safeNet.WriteDongle(BitConverter.GetBytes(map.EventLogIndex), MemoryMap.EventLogIndexSegment.Address, MemoryMap.EventLogIndexSegment.Encrypted);
		}

		private static bool TryReadMemoryMap(SafeNet safeNet, out MemoryMap map)
		{
			map = null;
			byte[] data;
			if (!safeNet.TryReadDongleBlock(out data, MemoryMap.MapDefinition))
				return false;
			map = new MemoryMap(data);
			return true;
		}

		/// <summary>
		/// The hardware factory leaves ExpirationCode at zero, so the key's code is put into the
		/// licence block (bytes 36-39) and the licence is read back from it.
		/// </summary>
		private static EasyDriveLicense ToLicense(KeyInformation key, int slot)
		{
			var block = EasyDriveLicense.CreateHardwareLicense(key.ApplicationName, key.VendorId, key.VendorName, key.Version, key.Quantity, 0, slot).ToBinaryBlob();
			BitConverter.GetBytes(key.ExpirationCode).CopyTo(block, 36);
			return new EasyDriveLicense(block, slot);
		}
	}
}
