/*
 * Parses a Motorola S-record text file line by line into an ApplicationData. Each S2 data record,
 * with its 24-bit address, becomes an address/data pair; S8 and S0 lines go through their own
 * parsers, and other record types are skipped. Any exception, such as a line not starting with
 * 'S', bad hex or a line too short, makes TrySRecToBinary return false with a null result.
 */
namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    using System.Globalization;
    using System.IO;

    public class SRec
    {
        private const char HeaderRecordType = '0';
        private const char DataRecordType = '2';
        private const char TerminationRecordType = '8';
        private const int MinAddress = 0x3F0000;
        private const int MaxAddress = 0x3F5FFF;

        private static void HeaderRecordParser(string line)
        {
        }

        /// <summary>
        /// An S2 line is "S2", two hex chars of count, six of address, the data and two of
        /// checksum; a 20-char line therefore holds 8 data chars, which is 4 bytes.
        /// </summary>
        private static AddressDataPair DataRecordParser(string line)
        {
            var byteCount = GetHexValue(line, 2, 2);
            var address = GetHexValue(line, 4, 6);
            // Removes the 12 chars of type, count, address and checksum.
            var dataLength = line.Length - 4 - 4 - 4;
            var data = GetHexValues(line, 10, dataLength);
            return new AddressDataPair(address, data);
        }

        /// <summary>
        /// Two hex chars make one byte, so an odd length drops its last char.
        /// </summary>
        private static byte[] GetHexValues(string line, int startIndex, int asciiLength)
        {
            var data = new byte[asciiLength / 2];
            for (var i = 0; i < (asciiLength / 2); i++)
                data[i] = (byte)GetHexValue(line, startIndex + (i * 2), 2);
            return data;
        }

        /// <summary>
        /// Substring throws when the range runs past the line and Parse throws on non-hex text;
        /// TrySRecToBinary catches both.
        /// </summary>
        private static uint GetHexValue(string line, int startIndex, int length)
        {
            var str = line.Substring(startIndex, length);
            var hexValue = uint.Parse(str, NumberStyles.HexNumber);
            return hexValue;
        }

        /// <summary>
        /// The S8 start address is the six hex chars after type and count.
        /// </summary>
        private static uint TerminationRecordParser(string line)
        {
            return GetHexValue(line, 4, 6);
        }

        public bool TrySRecToBinary(string fileName, out ApplicationData applicationData)
        {
            applicationData = new ApplicationData();
            try
            {
                using (var streamReader = new StreamReader(fileName))
                {
                    string line;
                    while ((line = streamReader.ReadLine()) != null)
                    {
                        // Blank lines are allowed anywhere and are skipped.
                        if (string.IsNullOrWhiteSpace(line))
                            continue;
                        var startChar = line[0];
                        if (startChar != 'S' || line.Length < 2)
                            throw new FileFormatException();

                        var recordType = line[1];
                        if (recordType == DataRecordType)
                            applicationData.AddPair(DataRecordParser(line));
                        else if (recordType == TerminationRecordType)
                        {
                            var startAddress = TerminationRecordParser(line);
                        }
                        else if (recordType == HeaderRecordType)
                            HeaderRecordParser(line);
                    }
                    return true;
                }
            }
            catch
            {
                // Pairs parsed before the failure are thrown away with the object.
                applicationData = null;
                return false;
            }
        }
    }
}
