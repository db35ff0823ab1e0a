/*
 * Collects program bytes keyed by word address and turns them into a flash image, a CRC and
 * address-prefixed packets for transfer. Pairs are kept sorted by address, so every getter sees
 * them in ascending order, and all pairs should be added through AddPair before any getter is
 * used. AllBytesInProgram lays the pairs into one contiguous image with 0xFF in the gaps, and
 * GetProgram and GetCrc both work from that image. Data and GetDataToSend instead join the pair
 * data end to end with no gaps. Each address counts a 16-bit word, so one address step covers two
 * bytes.
 */
namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ApplicationData
    {
        /// <summary>
        /// Keyed by start address so pairs come out sorted however they were added.
        /// </summary>
        private readonly SortedList<uint, AddressDataPair> _addressDataPairs = new SortedList<uint, AddressDataPair>();

        public ApplicationData()
        {
        }

        /// <summary>
        /// Builds a new list on every call, in ascending address order.
        /// </summary>
        public List<AddressDataPair> AddressDataPairs
        {
            get { return _addressDataPairs.Select(pair => pair.Value).ToList(); }
        }

        /// <summary>
        /// Joins all pair data in address order without filling gaps, so bytes after a gap follow
        /// straight on.
        /// </summary>
        public byte[] Data
        {
            get { return AddressDataPairs.SelectMany(pair => pair.Data).ToArray(); }
        }

        /// <summary>
        /// Cuts the gap-filled image into packets of a 4-byte big-endian address and up to 128 data
        /// bytes; a 300-byte image at 0x3F0000 gives 128, 128 and 44 data bytes at 0x3F0000,
        /// 0x3F0040 and 0x3F0080.
        /// </summary>
        public IEnumerable<byte[]> GetProgram()
        {
            var pairs = AddressDataPairs;
            var addr = pairs.FirstOrDefault().Address;
            var data = AllBytesInProgram();
            var i = 0;
            var extendedAddress = addr;
            while (i < data.Length)
            {
                var amountToSend = data.Length - i;
                var maxNumberOfDataChars = 128;
                if (amountToSend > maxNumberOfDataChars)
                    amountToSend = maxNumberOfDataChars;
                var packetLen = amountToSend + 4;

                var bytes = new byte[packetLen];
                bytes[0] = (byte)((extendedAddress >> 24) & 0xFF);
                bytes[1] = (byte)((extendedAddress >> 16) & 0xFF);
                bytes[2] = (byte)((extendedAddress >> 8) & 0xFF);
                bytes[3] = (byte)(extendedAddress & 0xFF);
                Array.Copy(data, i, bytes, 4, amountToSend);
                // Addresses count words, so 128 bytes move the address on by 64.
                extendedAddress += (uint)amountToSend / 2;
                i += amountToSend;
                yield return bytes;
            }
        }

        /// <summary>
        /// Copies each pair to (address - first address) * 2 in an image preset to 0xFF, so gaps
        /// between pairs stay 0xFF.
        /// </summary>
        public byte[] AllBytesInProgram()
        {
            var pairs = AddressDataPairs;
            var firstAddr = pairs.FirstOrDefault().Address;
            // Last throws on an empty list, so at least one pair must have been added.
            var lastAddr = pairs.Last().Address;
            // Spans first to last address at two bytes per address, plus six trailing bytes, and at
            // least to the end of the last pair's data. For example, first 0x3F0000 and last
            // 0x3F0001 with two words give (1 + 1) * 2 + 6 = 10 bytes.
            var len = Math.Max((lastAddr - firstAddr + 1) * 2 + 6, (lastAddr - firstAddr) * 2 + (uint) pairs.Last().Data.Length);
            var programData = new byte[len];
            for (var i = 0; i < programData.Length; i++)
            {
                programData[i] = 0xFF;
            }
            foreach (var pair in pairs)
            {
                // Pairs are copied in ascending order, so where two overlap the higher-addressed
                // pair's bytes win.
                var index = (pair.Address - firstAddr) * 2;
                Array.Copy(pair.Data, 0, programData, index, pair.Data.Length);
            }
            return programData;
        }

        /// <summary>
        /// Reads the image as big-endian 16-bit words and runs an MSB-first CRC-32 with polynomial
        /// 0x04C11DB7, start value 0xFFFFFFFF and no final inversion.
        /// </summary>
        public uint GetCrc()
        {
            var programData = AllBytesInProgram();
            var words = new ushort[programData.Length / 2];
            for (var i = 0; i < programData.Length; i += 2)
            {
                words[i / 2] = (ushort)((programData[i] << 8) | programData[i + 1]);
            }

            uint remainders = 0xFFFFFFFF;
            const uint polynomial = 0x04C11DB7;
            foreach (var value in words)
            {
                // Each word goes into the top half, and the 16 shifts below then clock it through
                // the register.
                remainders ^= (uint)(value << 16);
                for (var j = 16; j > 0; j--)
                {
                    if ((remainders & 0x80000000) == 0x80000000)
                    {
                        remainders = (remainders << 1) ^ polynomial;
                    }
                    else
                    {
                        remainders <<= 1;
                    }
                }
            }
            return remainders;
        }

        /// <summary>
        /// Sends Data without gap fill as fixed 132-byte packets; 200 bytes give one full packet
        /// and then 72 data bytes followed by 56 bytes of 0xFF.
        /// </summary>
        public IEnumerable<byte[]> GetDataToSend()
        {
            var pairs = AddressDataPairs;
            var address = pairs.FirstOrDefault().Address;
            var data = Data;
            uint counter = 0;
            while (counter < data.Length)
            {
                var offset = 0;
                var len = 132;
                var bytes = new byte[len];
                bytes[offset++] = (byte)((address >> 24) & 0xFF);
                bytes[offset++] = (byte)((address >> 16) & 0xFF);
                bytes[offset++] = (byte)((address >> 8) & 0xFF);
                bytes[offset++] = (byte)(address & 0xFF);
                const uint maxNumberOfDataChars = 128;
                var amountToSend = (uint)(data.Length - counter);
                if (amountToSend > maxNumberOfDataChars)
                    amountToSend = maxNumberOfDataChars;
                else
                {
                    // Padding is only needed for the last, short packet, since a full packet's 128
                    // data bytes overwrite everything after the address.
                    for (var i = offset; i < bytes.Length; i++)
                        bytes[i] = 0xFF;
                }
                Array.Copy(data, counter, bytes, offset, amountToSend);
                // Assumes the bytes are contiguous from the first address, as Data holds no gaps.
                address += amountToSend / 2;
                counter += amountToSend;
                yield return bytes;
            }

        }

        /// <summary>
        /// Adding a second pair at the same address throws, since the sorted list allows no
        /// duplicate keys.
        /// </summary>
        public void AddPair(AddressDataPair pair)
        {
            _addressDataPairs.Add(pair.Address, pair);
        }
    }
}
