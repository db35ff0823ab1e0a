/*
 * Decodes a licensing reply: a byte of total licenses, a byte with the entry count, then for each
 * entry a type byte and 52 license bytes; entries with VendorId 0xFFFF are dropped.
 */
using System.IO;
using System.Linq;
using EasyDrive.LicenseDongle;

namespace EasyDrive.Gen2Service.Licensing.Operations {
    public class LicensingResponse {
        public bool Success { get; set; }
        public byte TotalLicenses { get; set; }
        public EasyDriveLicense[] Licenses { get; set; }

        public LicensingResponse(byte[] data) {
            // Null input leaves Success false and Licenses null.
            if(data == null) {
                Success = false;
                return;
            }
            using(MemoryStream ms = new MemoryStream(data))
            using(BinaryReader reader = new BinaryReader(ms)) {
                TotalLicenses = reader.ReadByte();
                var availableLicenses = reader.ReadByte();
                var licenses = new EasyDriveLicense[availableLicenses];
                for(var i = 0; i < licenses.Length; i++) {
                    var type = reader.ReadByte();
                    var buffer = reader.ReadBytes(52);
                    licenses[i] = new EasyDriveLicense(buffer, i);
                }
                // Each license keeps its slot position i from before filtering.
                Licenses = licenses
                    .Where(license => license.VendorId != 0xFFFF)
                    .ToArray();
                Success = true;
            }
        }
    }
}
