/*
 * Pairs a 32-bit address with a data block and can render both as one byte array, address first.
 */
namespace EasyDrive.Gen2Service.Gen1Reprogramming 
{
    using System;

    public class AddressDataPair
    {
        public uint Address { get; private set; }
        public byte[] Data { get; private set; }

        public byte[] AddressAndDataToSendToValve
        {
            get
            {
                // The address is written high byte first: 0x00012345 with data {0xAA} gives 0x00,
                // 0x01, 0x23, 0x45, 0xAA.
                var bytes = new byte[Data.Length+4]; //4 additional bytes for Address, since the Cmd only uses them for error checking
                bytes[0] = (byte) ((Address >> 24) & 0xFF);
                bytes[1] = (byte) ((Address >> 16) & 0xFF);
                bytes[2] = (byte)((Address >> 8) & 0xFF);
                bytes[3] = (byte) (Address & 0xFF);
                Array.Copy(Data, 0, bytes, 4, Data.Length);
                return bytes;
            }
        }

        public AddressDataPair(uint address, byte[] data)
        {
            this.Address = address;
            this.Data = data;
        }

        /// <summary>
        /// Orders by Address alone; obj must be an AddressDataPair or the cast throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            var incomingAddressDataPair = (AddressDataPair) obj;
            return Address.CompareTo(incomingAddressDataPair.Address);
        }
    }
}
