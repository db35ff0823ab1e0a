using System;
using System.IO;
using System.Linq;
using EasyDrive.LicenseDongle;
using Xunit;

namespace EasyDrive.Tests
{
    /// <summary>
    /// Covers the dongle calls with no dongle attached and the binary layout of the dongle memory
    /// image.
    /// </summary>
    public class LicenseDongleTests
    {
        private static readonly DateTime Time = new DateTime(2024, 5, 6, 7, 8, 9);

        private static KeyInformation Key(string name, ushort quantity) => new KeyInformation {
            TimeCreated = Time, ApplicationName = name, VendorId = 7, VendorName = "VendorNameOf14",
            Version = 0x01020304, ExpirationCode = 0xA0B0C0D0, Quantity = quantity };

        /// <summary>
        /// Log entry whose new quantity is the previous one plus one.
        /// </summary>
        private static EventLogInformation Entry(ushort previous) =>
            new EventLogInformation(Time, (uint)LogAction.Transfer, 7, "ApplicationName1", previous, (ushort)(previous + 1), 0);

        [Fact]
        public void WithoutADongleEveryCallIsRefusedAndNothingChanges()
        {
            var license = EasyDriveLicense.CreateHardwareLicense("Positioning", 7, "Vendor", 1, 3, 0, 0);
            foreach (var usbKey in new[] { LicenseUsbKey.Usb1, LicenseUsbKey.Usb2 })
            {
                // No dongle is attached here. For both USB slots each call returns false and
                // leaves its out value null.
                Assert.False(LicenseDongle.LicenseDongle.TryReadSerialNumber(out var serial, usbKey));
                Assert.Null(serial);
                Assert.False(LicenseDongle.LicenseDongle.TryReadLicensesFromDongle(out var licenses, usbKey));
                Assert.Null(licenses);
                Assert.False(LicenseDongle.LicenseDongle.ChangeLicenseQuantityOnDongle(license, 1, usbKey));
                // A refused quantity change leaves the license object untouched.
                Assert.Equal(3, license.Quantity);
            }
        }

        [Fact]
        public void MemoryMapParsesAnImageAndRejectsBadCrcs()
        {
            var map = new MemoryMap { SerialNumber = "SN-0042", Revision = 3, EventLogIndex = 19 };
            for (var i = 0; i < map.Keys.Length; i++) map.Keys[i] = Key("App" + i, (ushort)i);
            for (var i = 0; i < map.Log.Length; i++) map.Log[i] = Entry((ushort)i);
            var image = map.ToBinaryBlob();
            // The event log index sits in the four bytes at offset 1020, just before the log
            // blocks.
            Assert.Equal(19u, BitConverter.ToUInt32(image, 1020));

            var read = new MemoryMap(image);
            Assert.Equal(("SN-0042", 3u, 19u), (read.SerialNumber, read.Revision, read.EventLogIndex));
            // Key i starts at 128 + 64 × i, so key 7 is at 576. Log entry i starts at 1024 + 64 ×
            // i, so entry 19 is at 2240.
            Assert.Equal(Enumerable.Range(0, 8).Select(i => ("App" + i, (ushort)i, 128 + 64 * i)),
                read.Keys.Select(k => (k.ApplicationName, k.Quantity, k.Address)));
            Assert.Equal(Enumerable.Range(0, 20).Select(i => ((ushort)i, 1024 + 64 * i)),
                read.Log.Select(e => (e.PreviousQuantity, e.Address)));

            // An empty (all-zero) image is a valid, blank dongle.
            Assert.Equal("", new MemoryMap(new byte[MemoryMap.MemoryMapSize]).Keys[0].ApplicationName);
            // One flipped bit in the last key block (byte 616) and one in the last log block (byte
            // 2245) each break a CRC, so both ends of the layout are checked.
            foreach (var address in new[] { 128 + 64 * 7 + 40, 1024 + 64 * 19 + 5 })
            {
                var bad = (byte[])image.Clone();
                bad[address] ^= 1;
                Assert.Throws<InvalidDataException>(() => new MemoryMap(bad));
            }
        }

        [Fact]
        public void KeyAndLogBlocksSurviveTheirBinaryForm()
        {
            // Address 192 is the second key slot (128 + 64). The address comes from the
            // constructor argument, and quantity 65535 checks the full ushort range.
            var key = new KeyInformation(Key("ApplicationName1", 65535).ToBinaryBlob(), 192);
            Assert.Equal((Time, "ApplicationName1", (ushort)7, "VendorNameOf14", 0x01020304u, 0xA0B0C0D0u, (ushort)65535, 192),
                (key.TimeCreated, key.ApplicationName, key.VendorId, key.VendorName, key.Version, key.ExpirationCode, key.Quantity, key.Address));

            var entry = new EventLogInformation(Entry(4).ToBinaryBlob(), 1088);
            Assert.Equal((Time, (uint)LogAction.Transfer, (ushort)7, "ApplicationName1", (ushort)4, (ushort)5, 1088),
                (entry.Timestamp, entry.Action, entry.VendorId, entry.ApplicationName, entry.PreviousQuantity, entry.NewQuantity, entry.Address));
        }

        [Fact]
        public void LicenseSurvivesItsBinaryFormAndReportsItsType()
        {
            // The index comes from the constructor argument, so 4 is read back, not the 1 given
            // here.
            var block = EasyDriveLicense.CreateHardwareLicense("Positioning", 7, "Vendor", 2, 5, 123456, 1).ToBinaryBlob();
            var license = new EasyDriveLicense(block, 4);
            Assert.Equal(("Positioning", (ushort)7, "Vendor", 2u, (ushort)5, 123456u, 4),
                (license.ApplicationName, license.VendorId, license.VendorName, license.Version, license.Quantity, license.DeviceSerialNumber, license.Index));
            Assert.True(license.IsHardwareLicense && !license.IsSoftwareLicense);

            // Byte 50 of the block holds the license type. A value of 1 reads as software, and 3
            // reads as neither type.
            block[50] = 1;
            license = new EasyDriveLicense(block, 4);
            Assert.True(license.IsSoftwareLicense && !license.IsHardwareLicense);
            block[50] = 3;
            license = new EasyDriveLicense(block, 4);
            Assert.False(license.IsSoftwareLicense || license.IsHardwareLicense);
        }
    }
}
