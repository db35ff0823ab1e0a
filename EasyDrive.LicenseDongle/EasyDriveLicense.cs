/*
 * Holds one license record and converts it to and from a fixed 52-byte layout. Records come either
 * from parsed bytes through the binary constructor or from CreateHardwareLicense. ToBinaryBlob
 * writes fields in the order the constructor reads them, and CopyLicense depends on that round
 * trip. Index and MinutesRemaining are never part of the blob.
 */
using System;
using System.IO;
using System.Text;

namespace EasyDrive.LicenseDongle {
  public class EasyDriveLicense {
    /// <summary>
    /// Sum of the field widths: 16 + 2 + 14 + 4 + 4 + 2 + 4 + 4 + 2 = 52.
    /// </summary>
    public const int BinarySize = 52;

    private const ushort SoftwareLicenseType = 1;
    private const ushort HardwareLicenseType = 2;

    public string ApplicationName { get; set; }
    public ushort VendorId { get; set; }
    public string VendorName { get; set; }
    public uint Version { get; set; }
    public uint ExpirationCode { get; private set; }
    public ushort Quantity { get; set; }
    public uint DeviceSerialNumber { get; set; }
    public uint UniqueKey { get; private set; }
    public ushort LicenseType { get; private set; }
    public bool IsSoftwareLicense { get { return LicenseType == SoftwareLicenseType; } }
    public bool IsHardwareLicense { get { return LicenseType == HardwareLicenseType; } }
    public uint MinutesRemaining { get; set; }
    public int Index { get; set; }


    // Default constructor
    private EasyDriveLicense() {
    }


    /// <summary>
    /// ExpirationCode and UniqueKey are not assigned here, so they stay 0 on the returned object.
    /// </summary>
    public static EasyDriveLicense CreateHardwareLicense(string applicationName, ushort vendorId, string vendorName, uint version, ushort quantity, uint deviceSerialNumber, int index) {
      return new EasyDriveLicense {
        LicenseType = HardwareLicenseType,
        ApplicationName = applicationName,
        VendorId = vendorId,
        VendorName = vendorName,
        Version = version,
        Quantity = quantity,
        DeviceSerialNumber = deviceSerialNumber,
        Index = index
      };
    }


    // Binary Data Constructor
    public EasyDriveLicense(byte[] binaryData, int index) {
      // Only the exact 52-byte length is accepted, because each read below depends on its field
      // sitting at a fixed offset.
      if (!(binaryData.Length == BinarySize))
        throw new ArgumentException("Invalid binary data for key.");

      using (var memoryStream = new MemoryStream(binaryData)) {
        using (var reader = new BinaryReader(memoryStream, Encoding.ASCII)) {
          // The text fields have fixed widths of 16 and 14 bytes, so the numeric fields after them
          // land at fixed offsets.
          ApplicationName = KeyHelpers.ReadString(reader, 16);
          VendorId = reader.ReadUInt16();
          VendorName = KeyHelpers.ReadString(reader, 14);
          Version = reader.ReadUInt32();
          ExpirationCode = reader.ReadUInt32();
          Quantity = reader.ReadUInt16();
          DeviceSerialNumber = reader.ReadUInt32();
          UniqueKey = reader.ReadUInt32();
          LicenseType = reader.ReadUInt16();
        }
      }

      Index = index;
    }


    /// <summary>
    /// Goes through the blob so that the privately set ExpirationCode, UniqueKey and LicenseType
    /// carry over. Only Quantity is replaced, and Index becomes 0.
    /// </summary>
    public EasyDriveLicense CopyLicense(ushort quantity) {
      return new EasyDriveLicense(ToBinaryBlob(), 0) { Quantity = quantity };
    }


    public byte[] ToBinaryBlob() {
      using (var memoryStream = new MemoryStream(BinarySize)) {
        using (var writer = new BinaryWriter(memoryStream, Encoding.ASCII)) {
          // Names are zero-padded to their fixed widths; for example, a 10-character application
          // name gets 6 pad bytes, so the field still takes 16.
          byte[] appPad = new byte[16 - ApplicationName.Length];
          byte[] appNameBytes = System.Text.Encoding.ASCII.GetBytes(ApplicationName);
          byte[] vendorNameBytes = System.Text.Encoding.ASCII.GetBytes(VendorName);
          byte[] vendorNamePad = new byte[14 - VendorName.Length];

          writer.Write(appNameBytes);
          writer.Write(appPad);
          // The write order mirrors the binary constructor's read order, so any change to the
          // layout has to be made in both places.
          writer.Write(VendorId);
          writer.Write(vendorNameBytes);
          writer.Write(vendorNamePad);
          writer.Write(Version);
          writer.Write(ExpirationCode);
          writer.Write(Quantity);
          writer.Write(DeviceSerialNumber);
          writer.Write(UniqueKey);
          writer.Write(LicenseType);
        }

        return memoryStream.ToArray();
      }
    }
  }
}
