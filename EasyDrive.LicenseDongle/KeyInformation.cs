/*
 * Models a 48-byte key record holding creation time, application and vendor names, version,
 * expiration code and quantity. It uses the same CRC scheme as the log entry. Parsing verifies the
 * big-endian CRC over the data bytes and throws on a mismatch, and ToBinaryBlob appends the CRC
 * after the fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace EasyDrive.LicenseDongle {
  public class KeyInformation {
    /// <summary>
    /// 4 time + 16 app name + 2 vendor id + 14 vendor name + 4 version + 4 expiration + 2 quantity
    /// = 46 data bytes, plus 2 CRC bytes.
    /// </summary>
    public const int BinaryLength = 48;

    public DateTime TimeCreated { get; set; }


    public string ApplicationName { get; set; }
    public ushort VendorId { get; set; }
    public string VendorName { get; set; }

    public uint Version { get; set; }

    public uint ExpirationCode { get; set; }

    public ushort Quantity { get; set; }

    public int Address { get; set; }


    // Default constructor
    public KeyInformation() {
    }


    // Binary Data Constructor
    public KeyInformation(byte[] binaryData, int address) {
      // The length check comes first, so an array of the wrong size fails with ArgumentException
      // rather than partway through the reads.
      if (!(binaryData.Length == BinaryLength))
        throw new ArgumentException("Invalid binary data for key.");

      Address = address;

      using (var memoryStream = new MemoryStream(binaryData)) {
        using (var reader = new BinaryReader(memoryStream, Encoding.ASCII)) {
          TimeCreated = KeyHelpers.ReadTime(reader);
          ApplicationName = KeyHelpers.ReadString(reader, 16);
          VendorId = reader.ReadUInt16();
          VendorName = KeyHelpers.ReadString(reader, 14);
          Version = reader.ReadUInt32();
          ExpirationCode = reader.ReadUInt32();
          Quantity = reader.ReadUInt16();

          // Calculate the Crc
          byte[] protectedData = binaryData.Take(binaryData.Length - 2).ToArray();
          // Covers bytes 0 to 45, leaving out the CRC stored in bytes 46 and 47.
          ushort computedCrc = Crc.Calc(0, protectedData, (uint)protectedData.Length);

          // Read from stream, reverse endianness
          ushort readCrc = reader.ReadUInt16();
          // The byte swap turns the little-endian read into the big-endian value that was stored.
          readCrc = (ushort)((readCrc << 8) | (readCrc >> 8));

          if (!(computedCrc == readCrc))
            throw new InvalidDataException("Invalid Crc");
        }
      }
    }


    public byte[] ToBinaryBlob() {
      using (var memoryStream = new MemoryStream(BinaryLength)) {
        using (var writer = new BinaryWriter(memoryStream, Encoding.ASCII)) {

          uint secondsSince2000 = KeyHelpers.DateTimeToSecondsSince01Jan2000(TimeCreated);
          // Zero-pads the names to 16 and 14 bytes so the layout matches the offsets that the
          // binary constructor reads.
          byte[] appPad = new byte[16 - ApplicationName.Length];
          byte[] appNameBytes = System.Text.Encoding.ASCII.GetBytes(ApplicationName);
          byte[] vendorNameBytes = System.Text.Encoding.ASCII.GetBytes(VendorName);
          byte[] vendorNamePad = new byte[14 - VendorName.Length];

          writer.Write(secondsSince2000);
          writer.Write(appNameBytes);
          writer.Write(appPad);
          writer.Write(VendorId);
          writer.Write(vendorNameBytes);
          writer.Write(vendorNamePad);
          writer.Write(Version);
          writer.Write(ExpirationCode);
          writer.Write(Quantity);

          // Compute the crc
          byte[] data = memoryStream.ToArray();
          ushort crc = Crc.Calc(0, data, (uint)data.Length);

          // Flip the endianness
          crc = (ushort)((crc << 8) | (crc >> 8));
          // to write out in "Motorola" endian byte ordering
          writer.Write(crc);
        }

        return memoryStream.ToArray();
      }
    }
  }
}
