using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Reprogramming
{
    public class FirmwareImageBuilder
    {
        /// <summary>
        /// Tries to make a firmware application image out of a *.dli file located at
        /// <paramref name="filePath"/>.  The created image should be a reasonable
        /// facsimilie of the file's contents.
        /// </summary>
        /// <param name="filePath">Path to *.dli file.</param>
        /// <param name="image">When the method returns true, this parameter will be assigned
        /// a new applicaton image from the file.  When the method returns false, this parameter
        /// should be null.</param>
        /// <param name="failureMessage">When the method returns true, this parameter should
        /// should be assigned null.  When the method returns false, this parameter should
        /// be assigned a legible error message about what went wrong.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public static bool TryBuildImage(string filePath, out FirmwareImage image, out string failureMessage)
        {
            // Set first so every false return below leaves image null, as the contract above
            // states.
            image = null;

            string appDescription;
            string appVersionString;
            DateTime buildDate;

            if (TryParseHeader(filePath, out failureMessage, out appVersionString, out buildDate, out appDescription) == false)
            {
                return false;
            }

            // The whole file, header included, is read as text; ParseImage keeps only text
            // matching the chunk pattern.
            var body = File.ReadAllText(filePath);

            // The sequence is lazy: the regex runs only when it is enumerated, and again on each
            // new enumeration.
            var directives = ParseImage(body);

            image = new FirmwareImage(appDescription, appVersionString, buildDate, directives);
            return true;
        }

        private static bool TryParseHeader(string filePath, out string failMessage,
            out string versionString, out DateTime buildDate, out string description)
        {
            versionString = null;
            buildDate = default(DateTime);
            description = null;

            // Default for every early false return. Only the format-version and checksum checks
            // replace it, and success clears it.
            failMessage = Gen2ServiceResources.FirmwareImageBuilder_TryParseHeader_The_file_is_not_a_valid_firmware_file_;

            try
            {
                using (var filestream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    // Only numeric and byte reads follow, so the UTF-32 encoding does not affect
                    // them. BinaryReader reads multi-byte fields little-endian.
                    using (var reader = new BinaryReader(filestream, Encoding.UTF32))
                    {
                        var magicNumber = reader.ReadUInt32();
                        if (magicNumber != 0xC003CE0D)
                        {
                            return false;
                        }

                        var headerFormatVersion = reader.ReadUInt32();
                        // Versions 0 and 1 are accepted. Newer files get a message asking for a
                        // newer application instead of the generic one.
                        if (headerFormatVersion > 1)
                        {
                            failMessage = string.Format(
                                Gen2ServiceResources.FirmwareImageBuilder_TryParseHeader_This_DLI_file_is_version__0___but_this_application_can_only_use_version__1__or_older__Please_install_a_newer_version_of_this_application_,
                                headerFormatVersion, 1);
                            return false;
                        }

                        var headerLength = reader.ReadUInt32();
                        // 164 is the fixed layout: 16 bytes of four uint fields, 8 of version, 4
                        // date, 4 size, 2 checksum, 128 description and 2 reserved.
                        if (headerLength != 164)
                        {
                            return false;
                        }

                        var deviceId = reader.ReadUInt32();   //Target Product ID
                        // Drive files carry id 1. TryParseRpuHeader requires 2, so each method
                        // rejects the other's files.
                        if (deviceId != 1)
                        {
                            return false;
                        }

                        var versionMajor = reader.ReadUInt16();
                        var versionMinor = reader.ReadUInt16();
                        var versionMicro = reader.ReadUInt16();
                        var versionCustom = reader.ReadUInt16();

                        var versionParts = new[]
                        {
                            versionMajor,
                            versionMinor,
                            versionMicro,
                            versionCustom
                        };

                        versionString = string.Join(".", versionParts);

                        var buildDateSeconds = reader.ReadUInt32();
                        var buildDateOffset = new DateTime(2000, 1, 1);

                        // Seconds after the base date, so 86400 adds one day. The full uint range
                        // stays within DateTime, so this cannot overflow.
                        buildDate = buildDateOffset.AddSeconds(buildDateSeconds);

                        var appDataSize = reader.ReadUInt32();
                        var appDataChecksum = reader.ReadUInt16();

                        // Fixed 128-byte field cut at the first zero byte. Each byte becomes the
                        // char with the same numeric value, and an all-zero field gives an empty
                        // description.
                        char[] buildDescription = reader.ReadBytes(128).TakeWhile(b => b != 0).Select(_byte => (char)_byte).ToArray();

                        description = new string(buildDescription);

                        // The two reserved bytes are consumed so the CRC starts exactly at the end
                        // of the 164-byte header.
                        var reserved0 = reader.ReadByte();
                        var reserved1 = reader.ReadByte();

                        // Covers every byte from the end of the header to the end of the file, and
                        // must match the stored 16-bit checksum.
                        var checksum = CalculateCrc(reader);

                        if (checksum != appDataChecksum)
                        {
                            failMessage = Gen2ServiceResources.FirmwareImageBuilder_TryParseHeader_The_specified_DLI_file_is_corrupted_;
                            return false;
                        }

                        failMessage = null;
                    }
                }
            }
            catch
            {
                // Any exception ends here with the generic message, such as a missing file, denied
                // access or a file shorter than the header.
                return false;
            }

            return true;
        }


        /// <summary>
        /// Tries to make a firmware application image out of a *.rpu file located at
        /// <paramref name="filePath"/>.  The created image should be a reasonable
        /// facsimilie of the file's contents.
        /// </summary>
        /// <param name="filePath">Path to *.rpu file.</param>
        /// <param name="image">When the method returns true, this parameter will be assigned
        /// a new applicaton image from the file.  When the method returns false, this parameter
        /// should be null.</param>
        /// <param name="failureMessage">When the method returns true, this parameter should
        /// should be assigned null.  When the method returns false, this parameter should
        /// be assigned a legible error message about what went wrong.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public static bool TryBuildRpuImage(string filePath, out FirmwareImage image, out string failureMessage)
        {
            image = null;

            string appDescription;
            string appVersionString;
            DateTime buildDate;

            if (TryParseRpuHeader(filePath, out failureMessage, out appVersionString, out buildDate, out appDescription) == false)
            {
                return false;
            }

            var body = File.ReadAllText(filePath);

            var directives = ParseImage(body);

            image = new FirmwareImage(appDescription, appVersionString, buildDate, directives);
            return true;
        }

        /// <summary>
        /// Same layout and checks as TryParseHeader; only the required device id differs.
        /// </summary>
        private static bool TryParseRpuHeader(string filePath, out string failMessage,
            out string versionString, out DateTime buildDate, out string description)
        {
            versionString = null;
            buildDate = default(DateTime);
            description = null;

            failMessage = Gen2ServiceResources.FirmwareImageBuilder_TryParseHeader_The_file_is_not_a_valid_firmware_file_;

            try
            {
                using (var filestream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    using (var reader = new BinaryReader(filestream, Encoding.UTF32))
                    {
                        var magicNumber = reader.ReadUInt32();
                        if (magicNumber != 0xC003CE0D)
                        {
                            return false;
                        }

                        var headerFormatVersion = reader.ReadUInt32();
                        if (headerFormatVersion > 1)
                        {
                            failMessage = string.Format(
                                Gen2ServiceResources.FirmwareImageBuilder_TryParseHeader_This_DLI_file_is_version__0___but_this_application_can_only_use_version__1__or_older__Please_install_a_newer_version_of_this_application_,
                                headerFormatVersion, 1);
                            return false;
                        }

                        var headerLength = reader.ReadUInt32();
                        if (headerLength != 164)
                        {
                            return false;
                        }

                        var deviceId = reader.ReadUInt32();   //Target Product ID
                        // Companion device files carry id 2; id 1 files belong to TryParseHeader.
                        if (deviceId != 2)
                        {
                            return false;
                        }

                        var versionMajor = reader.ReadUInt16();
                        var versionMinor = reader.ReadUInt16();
                        var versionMicro = reader.ReadUInt16();
                        var versionCustom = reader.ReadUInt16();

                        var versionParts = new[]
                        {
                            versionMajor,
                            versionMinor,
                            versionMicro,
                            versionCustom
                        };

                        versionString = string.Join(".", versionParts);

                        var buildDateSeconds = reader.ReadUInt32();
                        var buildDateOffset = new DateTime(2000, 1, 1);

                        buildDate = buildDateOffset.AddSeconds(buildDateSeconds);

                        var appDataSize = reader.ReadUInt32();
                        var appDataChecksum = reader.ReadUInt16();

                        char[] buildDescription = reader.ReadBytes(128).TakeWhile(b => b != 0).Select(_byte => (char)_byte).ToArray();

                        description = new string(buildDescription);

                        var reserved0 = reader.ReadByte();
                        var reserved1 = reader.ReadByte();

                        var checksum = CalculateCrc(reader);

                        if (checksum != appDataChecksum)
                        {
                            failMessage = Gen2ServiceResources.FirmwareImageBuilder_TryParseHeader_The_specified_DLI_file_is_corrupted_;
                            return false;
                        }

                        failMessage = null;
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Reads from the reader's current position to the end of the stream, so the caller must
        /// have consumed exactly the header. EndOfStreamException marks the end and is not treated
        /// as an error.
        /// </summary>
        private static ushort CalculateCrc(BinaryReader reader)
        {
            List<byte> bytes = new List<byte>();

            try
            {
                while (true)
                    bytes.Add(reader.ReadByte());
            }
            catch (EndOfStreamException)
            {
            }

            var byteArray = bytes.ToArray();

            return Crc.Calc(0, byteArray, (uint)byteArray.Length);
        }


        /// <summary>
        /// Parses a firmware application image.
        /// </summary>
        /// <param name="fileContents">
        /// A string containing the contents of a firmware application image file.
        /// </param>
        /// <returns>
        /// An <see cref="IEnumerable{FirmwareImageDataChunk}"/> which will yield
        /// various pieces of data contained in the image.
        /// </returns>
        private static IEnumerable<FirmwareImageDataChunk> ParseImage(string fileContents)
        {
            // Each match is one chunk: 8 uppercase hex digits of address, 2 of length, hex data,
            // then one required whitespace character. Lowercase hex does not match, and neither
            // does a last line with nothing after it. Text between matches is skipped. For
            // example, "0800A000:02:1F2E" followed by a newline gives address 0x0800A000, length 2
            // and data 1F 2E.
            var regex = new Regex("(?<address>[0-9A-F]{8}):(?<length>[0-9A-F]{2}):(?<data>[0-9A-F]+)\\s");
            var match = regex.Match(fileContents);

            while (match.Success)
            {
                var parsedLine = ParseLine(match);
                yield return parsedLine;
                match = match.NextMatch();
            }
        }

        private static FirmwareImageDataChunk ParseLine(Match match)
        {
            var retVal = new FirmwareImageDataChunk();

            var addressString = match.Groups["address"].Value;
            // Eight hex digits always fit a uint and two always fit a byte, so neither conversion
            // can overflow.
            retVal.Address = Convert.ToUInt32(addressString, 16);

            var lengthString = match.Groups["length"].Value;
            retVal.Length = Convert.ToByte(lengthString, 16);

            var dataString = match.Groups["data"].Value;
            // Data is sized by the declared length, not by the hex text. Extra digits are ignored
            // and missing ones leave zero bytes, so length 03 with data 1F2E gives 1F 2E 00.
            var data = new byte[retVal.Length];

            // Stops at the first incomplete hex pair or once the declared length is filled, so an
            // odd trailing digit is dropped.
            for (var i = 0; i + 1 < dataString.Length && i / 2 < data.Length; i += 2)
            {
                var byteString = dataString.Substring(i, 2);
                var _byte = Convert.ToByte(byteString, 16);
                data[i / 2] = _byte;
            }

            retVal.Data = data;

            return retVal;
        }
    }
}
