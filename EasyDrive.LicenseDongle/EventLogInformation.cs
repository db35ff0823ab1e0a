/*
 * Models one 32-byte log entry that records a quantity change for an application, stored as bytes
 * that end in a CRC. Parsing rejects data whose CRC does not match, and ToBinaryBlob writes the
 * same fields and then appends the CRC. Address is kept only in memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace EasyDrive.LicenseDongle {
  public class EventLogInformation {
    /// <summary>
    /// 4 time + 4 action + 2 vendor + 16 name + 2 + 2 quantities = 30 data bytes, plus a 2-byte
    /// CRC.
    /// </summary>
    public const int BinaryLength = 32;

    public DateTime Timestamp { get; set; }
    public uint Action { get; set; }
    public ushort VendorId { get; set; }
    public string ApplicationName { get; set; }
    public ushort PreviousQuantity { get; set; }
    public ushort NewQuantity { get; set; }
    public int Address { get; set; }


    // Default constructor
    public EventLogInformation() {
    }


    // Binary Data Constructor
    public EventLogInformation(byte[] binaryData, int address) {
      if (!(binaryData.Length == BinaryLength))
        throw new ArgumentException("Invalid binary data for log entry.");

      Address = address;

      using (var memoryStream = new MemoryStream(binaryData)) {
        using (var reader = new BinaryReader(memoryStream, Encoding.ASCII)) {
          // ReadTime has to consume 4 bytes, matching the seconds count that ToBinaryBlob writes,
          // or every later field shifts.
          Timestamp = KeyHelpers.ReadTime(reader);

          Action = reader.ReadUInt32();
          VendorId = reader.ReadUInt16();
          ApplicationName = KeyHelpers.ReadString(reader, 16);
          PreviousQuantity = reader.ReadUInt16();
          NewQuantity = reader.ReadUInt16();

          // Calculate the Crc
          byte[] protectedData = binaryData.Take(binaryData.Length - 2).ToArray();
          // Covers the first 30 bytes, which is everything except the stored CRC.
          ushort computedCrc = Crc.Calc(0, protectedData, (uint)protectedData.Length);

          // Read from stream, reverse endianness
          ushort readCrc = reader.ReadUInt16();
          // The CRC is stored big-endian, but BinaryReader reads little-endian. For a CRC of
          // 0x1234 the bytes are 12 34, which read as 0x3412, and the swap restores 0x1234.
          readCrc = (ushort)((readCrc << 8) | (readCrc >> 8));

          // A mismatch throws, so the constructor never completes on corrupt data.
          if (!(readCrc == computedCrc))
            throw new InvalidDataException();
        }
      }
    }


    // General Purpose Constructor
    public EventLogInformation(DateTime timestamp, uint action, ushort vendorId, string applicationName, ushort previousQuantity, ushort newQuantity, int address) {
      Timestamp = timestamp;
      Action = action;
      VendorId = vendorId;
      ApplicationName = applicationName;
      PreviousQuantity = previousQuantity;
      NewQuantity = newQuantity;
      Address = address;
    }


    public byte[] ToBinaryBlob() {
      using (var memoryStream = new MemoryStream(BinaryLength)) {
        using (var writer = new BinaryWriter(memoryStream, Encoding.ASCII)) {
          uint secondsSince2000 = KeyHelpers.DateTimeToSecondsSince01Jan2000(Timestamp);
          byte[] pad = new byte[16 - ApplicationName.Length];
          byte[] nameBytes = System.Text.Encoding.ASCII.GetBytes(ApplicationName);

          writer.Write(secondsSince2000);
          writer.Write(Action);
          writer.Write(VendorId);
          writer.Write(nameBytes);
          writer.Write(pad);
          writer.Write(PreviousQuantity);
          writer.Write(NewQuantity);

          // Compute the crc
          byte[] data = memoryStream.ToArray();
          // Taken before the CRC is written, so it spans exactly the 30 data bytes that the reader
          // checks.
          ushort crc = Crc.Calc(0, data, (uint)data.Length);

          // Flip the endianness
          crc = (ushort)((crc << 8) | (crc >> 8));
          // to write out in "Motorola" endian byte ordering
          writer.Write(crc);
        }

        // ToArray still works after the disposed writer has closed the stream, and it returns all
        // 32 bytes.
        return memoryStream.ToArray();
      }
    }
  }
}
