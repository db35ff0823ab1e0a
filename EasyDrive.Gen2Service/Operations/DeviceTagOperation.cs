/*
 * Reads and writes a device tag held as text in 20 consecutive 16-bit registers (40 bytes)
 * starting at the DeviceTag register index from the injected definitions. A read unpacks each
 * register high byte first, swaps bytes within each pair when the connection's Modbus conversions
 * are little-endian, decodes UTF-8 and stops at the first NUL. A write reverses these steps and
 * sends all 20 registers. Gen1 definitions skip the device and return a fixed name.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;
using System;
using System.Linq;
using System.Text;

namespace EasyDrive.Gen2Service.Operations
{
    public class DeviceTagOperation : OperationBase<string>
    {
        private readonly IRegisterDefinitions _regDefs;

        public DeviceTagOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        protected override bool ReadImplementation(IConnection connection, out string valueRead, int millisecondsTimeout)
        {
            valueRead = "";

            // Gen1 drive doesn't have a device tag, so skip to try and read it.
            if (_regDefs is Gen1RegisterDefinitions)
            {
                // The fixed name is returned as a success, so callers get a Gen1 tag without any
                // register traffic.
                valueRead = "easy-Drive Gen1";
                return true;
            }

            ushort[] registers;
            if (!ReadMultiple16BitRegisters(connection, _regDefs.DeviceTag.RegisterIndex, 20, out registers, millisecondsTimeout))
            {
                return false;
            }

            // Each register yields its high byte first, so register 0x4142 gives bytes 0x41, 0x42,
            // and 20 registers give 40 bytes.
            byte[] bytes = registers
                .SelectMany(reg => new byte[]
                                {
                                    (byte)(reg >> 8), 
                                    (byte)(reg & 0xFF)
                                })
                .ToArray();

            byte[] bytesProcessed = connection.ProtocolSettings is ModbusProtocolSettings && ((ModbusProtocolSettings)connection.ProtocolSettings).Conversions.IsLittleEndian
                                        ? SwapBytesWithinBytePairs(bytes)
                                        : bytes;

            string str = Encoding.UTF8.GetString(bytesProcessed);

            // Zero-filled trailing registers end the text at the first NUL; with no NUL, all 40
            // decoded bytes are kept.
            if (str.Contains('\0'))
            {
                str = str.Substring(0, str.IndexOf('\0'));
            }

            valueRead = str;
            return true;
        }

        private static byte[] SwapBytesWithinBytePairs(byte[] bytes)
        {
            // Odd lengths are padded to even: [A,B,C] becomes [B,A,0,C], and [A,B,C,D] becomes
            // [B,A,D,C].
            int byteCount = IsEven(bytes.Length) ? bytes.Length : bytes.Length + 1;

            var conv = new byte[byteCount];
            for(int i = 1; i < byteCount; i += 2)
            {
                conv[i] = bytes[i - 1];
                conv[i-1] = i >= bytes.Length ? (byte)0 : bytes[i];
            }

            return conv;
        }

        protected override bool WriteImplementation(IConnection connection, string valueToWrite, int millisecondsTimeout)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(valueToWrite.ToCharArray());
            // 40 bytes is what 20 registers hold, and padding an odd length of at most 39 still
            // stays within 40.
            bytes = bytes.Take(40).ToArray();
            byte[] conversions = connection.ProtocolSettings is ModbusProtocolSettings &&
                                    ((ModbusProtocolSettings) connection.ProtocolSettings).Conversions.IsLittleEndian
                                     ? SwapBytesWithinBytePairs(bytes)
                                     : bytes.ToArray();

            var shortArr = new ushort[20];
            for (int i = 0; i < conversions.Length; i++)
            {
                // Even indices fill the high byte and odd indices the low byte, so "AB" packs to
                // 0x4142; registers past the text stay zero.
                if (IsEven(i)) shortArr[i / 2] |= (ushort)(conversions[i] << 8);
                else shortArr[i / 2] |= conversions[i];
            }

            return WriteMultipleRegisters(connection, _regDefs.DeviceTag.RegisterIndex, shortArr, millisecondsTimeout);
        }

        private static bool IsEven(int number)
        {
            return number % 2 == 0;
        }
    }
}
