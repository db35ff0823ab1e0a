/*
 * Reads and writes the RPU device tag, which is text held in 20 consecutive 16-bit registers (40
 * bytes) starting at the RpuDeviceTag register index from the injected definitions. A read unpacks
 * each register high byte first, swaps bytes within each pair when the connection's Modbus
 * conversions are little-endian, decodes UTF-8 and stops at the first NUL. A write truncates the
 * UTF-8 text to 40 bytes, applies the same swap and packs it back into all 20 registers.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;
using System;
using System.Linq;
using System.Text;

namespace EasyDrive.Gen2Service.Operations
{
    public class RpuDeviceTagOperation : OperationBase<string>
    {
        private readonly IRegisterDefinitions _regDefs;

        public RpuDeviceTagOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        protected override bool ReadImplementation(IConnection connection, out string valueRead, int millisecondsTimeout)
        {
            // Stays empty when the register read fails and false is returned.
            valueRead = "";

            ushort[] registers;
            if (!ReadMultiple16BitRegisters(connection, _regDefs.RpuDeviceTag.RegisterIndex, 20, out registers, millisecondsTimeout))
            {
                return false;
            }

            // Register 0x4142 becomes bytes 0x41, then 0x42.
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

            // Zero-filled trailing registers end the text at the first NUL.
            if (str.Contains('\0'))
            {
                str = str.Substring(0, str.IndexOf('\0'));
            }

            valueRead = str;
            return true;
        }

        private static byte[] SwapBytesWithinBytePairs(byte[] bytes)
        {
            // Odd input is padded with a zero: [A,B,C] gives [B,A,0,C].
            int byteCount = IsEven(bytes.Length) ? bytes.Length : bytes.Length + 1;

            var conv = new byte[byteCount];
            for (int i = 1; i < byteCount; i += 2)
            {
                conv[i] = bytes[i - 1];
                conv[i - 1] = i >= bytes.Length ? (byte)0 : bytes[i];
            }

            return conv;
        }

        protected override bool WriteImplementation(IConnection connection, string valueToWrite, int millisecondsTimeout)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(valueToWrite.ToCharArray());
            // Caps the text at the 40 bytes that 20 registers can hold; the swap's even-length
            // padding keeps it within 40.
            bytes = bytes.Take(40).ToArray();
            byte[] conversions = connection.ProtocolSettings is ModbusProtocolSettings &&
                                    ((ModbusProtocolSettings)connection.ProtocolSettings).Conversions.IsLittleEndian
                                     ? SwapBytesWithinBytePairs(bytes)
                                     : bytes.ToArray();

            var shortArr = new ushort[20];
            for (int i = 0; i < conversions.Length; i++)
            {
                // Even index goes to the high byte and odd index to the low byte; because all 20
                // registers are written, any unused ones are sent as zero.
                if (IsEven(i)) shortArr[i / 2] |= (ushort)(conversions[i] << 8);
                else shortArr[i / 2] |= conversions[i];
            }

            return WriteMultipleRegisters(connection, _regDefs.RpuDeviceTag.RegisterIndex, shortArr, millisecondsTimeout);
        }

        private static bool IsEven(int number)
        {
            return number % 2 == 0;
        }
    }
}
