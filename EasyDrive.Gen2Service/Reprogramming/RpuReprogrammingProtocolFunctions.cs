/*
 * Builds the payloads for the reprogramming commands and sends each one through
 * CustomModbusCommandHelper.SendCommand under custom function code 0x44. A sub-code selects the
 * command: 0x15 enter boot, 0x16 exit boot, 0x17 erase flash and 0x18 send an image chunk. The
 * enter and exit commands send an empty payload. The erase command sends a fixed four-byte
 * payload. Every method passes its timeout through and returns the helper's response unchanged.
 */
using AlsaVel.Network;
using System;
using System.Linq;
using System.Text;

namespace EasyDrive.Gen2Service.Reprogramming
{
    public class RpuReprogrammingProtocolFunctions
    {
        private const int ReprogrammingFunctionCode = 0x44;

        public CustomModbusCommandResponse EnterBoot(IConnection connection, int millisecondsTimeout)
        {
            byte[] dataToSend = new byte[0];
            return CustomModbusCommandHelper.SendCommand(connection, ReprogrammingFunctionCode, 0x15, dataToSend, millisecondsTimeout);
        }

        public CustomModbusCommandResponse ExitBoot(IConnection connection, int millisecondsTimeout)
        {
            byte[] dataToSend = new byte[0];
            return CustomModbusCommandHelper.SendCommand(connection, ReprogrammingFunctionCode, 0x16, dataToSend, millisecondsTimeout);
        }

        public CustomModbusCommandResponse EraseFlash(IConnection connection, int millisecondsTimeout)
        {
            // 00011011 1010 1101 1011 0000 0000 0010
            // 1b AD B0 02
            byte[] dataToSend = new byte[] { 0x1b, 0xad, 0xb0, 0x02 };
            return CustomModbusCommandHelper.SendCommand(connection, ReprogrammingFunctionCode, 0x17, dataToSend, millisecondsTimeout);

        }

        public CustomModbusCommandResponse SendImageChunk(FirmwareImageDataChunk chunk, IConnection connection, int millisecondsTimeout)
        {
            // Payload layout: four address bytes, one length byte, then the chunk data.
            byte[] dataToSend = new byte[5 + chunk.Data.Length];
            byte[] addressBytes = BitConverter.GetBytes(chunk.Address);
            // BitConverter follows machine byte order, so on little-endian hosts the bytes are
            // reversed to send the most significant byte first.
            if (BitConverter.IsLittleEndian)
                addressBytes = addressBytes.Reverse().ToArray();

            // Only the first four bytes of the converted address are placed in the payload.
            Array.Copy(addressBytes, dataToSend, 4);
            dataToSend[4] = chunk.Length;
            // chunk.Length bytes are copied, so it must not exceed chunk.Data.Length; if it is
            // smaller, the trailing payload bytes stay zero.
            Array.Copy(chunk.Data, 0, dataToSend, 5, chunk.Length);

            return CustomModbusCommandHelper.SendCommand(connection, ReprogrammingFunctionCode, 0x18, dataToSend, millisecondsTimeout);
        }
    }
}
