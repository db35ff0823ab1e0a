using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Aladdin.HASP;

namespace EasyDrive.LicenseDongle
{
	/// <summary>
	/// Management object for reading/writing to the USB keys.
	/// </summary>
	public class SafeNet
	{
		// Private members.
		private readonly uint _usbKeyIndex;
		/// <summary>
		/// Passed to both GetInfo and Login; every call depends on it.
		/// </summary>
		private readonly string _vendorCode = "VENDOR_CODE_PLACEHOLDER";

		/// <summary>
		/// Initializes a new instance of the <see cref="SafeNet" /> class.
		/// </summary>
		/// <param name="usbKey">The index of the USB key to be managed.</param>
		public SafeNet(uint usbKey)
		{
			// Zero-based position among the attached keys in the order GetInfo lists them, not a
			// key ID.
			_usbKeyIndex = usbKey;
		}
		/// <summary>
		/// Checks the existence of a USB key.
		/// </summary>
		public bool CheckExistence()
		{
			Hasp hasp;
			// Each operation logs in and out on its own, so no session stays open between calls.
			var result = TryLogin(out hasp);
			if (result)
				Logout(hasp);
			return result;
		}
		/// <summary>
		/// Tries to read the dongle block.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <returns>True if successful</returns>
		public bool TryReadDongleBlock(out byte[] data, IMapSegmentDefinition[] mapSegmentDefinition)
		{
			data = null;
			Hasp hasp;
			if (!TryLogin(out hasp))
			{
				return false;
			}
			data = new byte[MemoryMap.MemoryMapSize];
			var file = hasp.GetFile(HaspFileId.ReadWrite);
			// The status is checked only after decryption and logout, so those run even when the
			// read fails.
			var status = file.Read(data, 0, MemoryMap.MemoryMapSize);
			foreach (var segment in mapSegmentDefinition)
			{
				if (!segment.Encrypted)
					continue;
				var segmentData = new byte[segment.Size];
				// Decrypts in place at the segment's own address; segments must lie within
				// MemoryMapSize bytes.
				Array.Copy(data, segment.Address, segmentData, 0, segment.Size);
				hasp.Decrypt(segmentData);
				segmentData.CopyTo(data, segment.Address);
			}

			// Runs before the status is returned, so a failed read still ends the session.
			Logout(hasp);
			return HaspStatus.StatusOk == status;
		}

		/// <summary>
		/// Logs out
		/// </summary>
		/// <returns>True if successful</returns>
		private bool Logout(Hasp hasp)
		{
			var result = hasp.Logout();
			return HaspStatus.StatusOk == result;
		}

		/// <summary>
		/// Writes the data to the USB-key.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="address">The target address.</param>
		/// <param name="encrypted">True to encrypt the data; false otherwise.</param>
		/// <returns>True if successful; false otherwise</returns>
		public bool WriteDongle(byte[] data, int address, bool encrypted)
		{
			Hasp hasp;
			if (!TryLogin(out hasp))
				return false;
			if (encrypted)
				hasp.Encrypt(data);
			var file = hasp.GetFile(HaspFileId.ReadWrite);
			// The address is relative to the start of the read/write file, the same base as the
			// memory map.
			file.FilePos = address;
			var status = file.Write(data, 0, data.Length);
			Logout(hasp);
			return HaspStatus.StatusOk == status;
		}

		/// <summary>
		/// Logs in to the USB-key.
		/// </summary>
		/// <returns>True if successful</returns>
		private bool TryLogin(out Hasp hasp)
		{
			hasp = null;
			// Get the hasp ID to use to find the dongle!
			var xml = GetInfoString();
			// An empty result means no keys were listed, so the login is never attempted.
			if (string.IsNullOrWhiteSpace(xml))
				return false;
			// FInd the keys into the device; this selects the specific key by index.
			const string matchHaspId = "(?:hasp id=\")(\\d+)";
			var idMatching = new Regex(matchHaspId);
			var matches = idMatching.Matches(xml);
			// Index 1 needs at least two matches; this stops an out-of-range access on the next
			// line.
			if (matches.Count < _usbKeyIndex + 1)
				return false;
			// Take the requested USB key.
			var haspId = matches[(int)_usbKeyIndex].Groups[1].Value;
			// set up the login XML.
			var wantedData = HaspFeature.Default;
			// Create the login XML
			var loginXml = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>" +
				$"    <hasp id=\"{haspId}\" /></haspscope>";
			// The default feature is used only to open a session on the chosen key.
			hasp = new Hasp(wantedData);
			// Log in.
			var status = hasp.Login(_vendorCode, loginXml);
			return HaspStatus.StatusOk == status;
		}

		/// <summary>
		/// Gets the information string.
		/// </summary>
		/// <returns>The USB-key information string.</returns>
		private string GetInfoString()
		{
			// The query XML.
			const string queryXml = @"<?xml version=""1.0"" encoding=""UTF-8"" ?><haspscope/>";
			// The format XML.
			const string formatXml = @"<?xml version=""1.0"" encoding=""UTF-8"" ?>" +
				@"<haspformat root=""hasp_info"">" +
				@"    <hasp>" +
				@"        <attribute name=""id"" />" +
				@"        <attribute name=""type"" />" +
				@"        <feature>" +
				@"            <attribute name=""id"" />" +
				@"        </feature>" +
				@"    </hasp>" +
				@"</haspformat>";
			var info = "";
			// Request the list of USB keys attached to the system.  Obviously a bit pointless if we can't log
			// into any of them!
			Hasp.GetInfo(queryXml, formatXml, _vendorCode, ref info);
			return info;
		}
	}
}
