using System;
using System.IO;
using System.Text;

namespace EasyDrive.LicenseDongle {
  /// <summary>
  /// Field readers and writers shared by the key, licence and log blocks.
  /// </summary>
  public static class KeyHelpers {
    private static readonly DateTime Epoch2000 = new DateTime(2000, 1, 1);


    /// <summary>
    /// Reads a fixed-length ASCII field; the text ends at the first NUL, the rest is padding.
    /// </summary>
    public static string ReadString(BinaryReader reader, int length) {
      byte[] bytes = reader.ReadBytes(length);
      int end = Array.IndexOf(bytes, (byte)0);
      return Encoding.ASCII.GetString(bytes, 0, end < 0 ? bytes.Length : end);
    }


    /// <summary>
    /// Reads a time stored as a uint count of seconds since 2000-01-01.
    /// </summary>
    public static DateTime ReadTime(BinaryReader reader) {
      return Epoch2000.AddSeconds(reader.ReadUInt32());
    }


    public static uint DateTimeToSecondsSince01Jan2000(DateTime time) {
      return (uint)(time - Epoch2000).TotalSeconds;
    }
  }
}
