/*
 * Exports a fixed set of RPU register ranges as a list of value blocks, one per range in
 * declaration order, each keyed by its start register. ReadImplementation stores the connection
 * and timeout in fields first, because TryReadRegisters and its helpers take them from there. Each
 * range is read as 16-bit values, as 32-bit values or, for the range starting at 44077, as one
 * decoded device-tag string. The first range that fails logs a debug message and ends the whole
 * export with a null list and false.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;
using AlsaVel.Utils;
using System;
using System.Linq;
using System.Text;

namespace EasyDrive.Gen2Service.Operations
{
    public class RpuExportAllDataOperation : OperationBase<RegisterValueBlockList>
    {
        /// <summary>
        /// A range whose start equals this value is read as tag text instead of numbers;
        /// 44077–44096 spans 20 registers, the tag's size.
        /// </summary>
        private const int RpuDeviceTagStartRegister = 44077;

        /// <summary>
        /// Overwritten on every ReadImplementation call before any range is read; TryReadRegisters
        /// depends on both fields being set.
        /// </summary>
        private IConnection _connection;
        private int _millisecondsTimeout;
        private readonly IRegisterDefinitions _regDefs;
        public RpuExportAllDataOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        protected override bool ReadImplementation(IConnection connection, out RegisterValueBlockList registers, int millisecondsTimeout)
        {
            _connection = connection;
            _millisecondsTimeout = millisecondsTimeout;

            registers = new RegisterValueBlockList();

            // For a 32-bit range the end is the first register of its last value, so the range
            // covers one register past its end. For example, 44012–44016 reads three values over
            // 44012–44017, which is why the next range starts at 44018.
            var paramsToRead1 = new[]
                                    {
                                        new { StartRegister = 44001, EndRegister = 44011, Is32BitsWide = false },
                                        new { StartRegister = 44012, EndRegister = 44016, Is32BitsWide = true },
                                        new { StartRegister = 44018, EndRegister = 44037, Is32BitsWide = false },
                                        new { StartRegister = 44038, EndRegister = 44038, Is32BitsWide = true },
                                        new { StartRegister = 44040, EndRegister = 44076, Is32BitsWide = false },
                                        new { StartRegister = 44077, EndRegister = 44096, Is32BitsWide = false },
                                        new { StartRegister = 44097, EndRegister = 44110, Is32BitsWide = false },
                                        new { StartRegister = 44111, EndRegister = 44113, Is32BitsWide = true },
                                        new { StartRegister = 44115, EndRegister = 44122, Is32BitsWide = false },
                                        new { StartRegister = 44123, EndRegister = 44125, Is32BitsWide = true },
                                        new { StartRegister = 44127, EndRegister = 44149, Is32BitsWide = false }
                                    };
            foreach (var paramToRead in paramsToRead1)
            {
                string[] regValues;
                // All start and end values here are below 65536, so the ushort casts keep them
                // unchanged.
                bool readSuccess = TryReadRegisters((ushort)paramToRead.StartRegister, (ushort)paramToRead.EndRegister, paramToRead.Is32BitsWide, out regValues, paramToRead.StartRegister == RpuDeviceTagStartRegister);

                if (!readSuccess)
                {
                    Logger.Debug("Unable to read registers group starting at " + paramToRead.StartRegister);
                    // Blocks already read are dropped, so callers get null rather than a partial
                    // export.
                    registers = null;
                    return false;
                }

                registers.Add(new RegisterValueBlock(paramToRead.StartRegister, regValues));
            }

            // The same pattern holds here: 44501–44519 gives ten 32-bit values ending at 44520, so
            // the next range starts at 44521.
            var paramsToRead2 = new[]
                                    {
                                        new { StartRegister = 44501, EndRegister = 44519, Is32BitsWide = true },
                                        new { StartRegister = 44521, EndRegister = 44546, Is32BitsWide = false },
                                        new { StartRegister = 44547, EndRegister = 44553, Is32BitsWide = true },
                                        new { StartRegister = 44555, EndRegister = 44581, Is32BitsWide = false },
                                        new { StartRegister = 44582, EndRegister = 44584, Is32BitsWide = true },
                                        new { StartRegister = 44586, EndRegister = 44595, Is32BitsWide = false }
                                    };
            foreach (var paramToRead in paramsToRead2)
            {
                string[] regValues;
                bool readSuccess = TryReadRegisters((ushort)paramToRead.StartRegister, (ushort)paramToRead.EndRegister, paramToRead.Is32BitsWide, out regValues, paramToRead.StartRegister == RpuDeviceTagStartRegister);

                if (!readSuccess)
                {
                    Logger.Debug("Unable to read registers group starting at " + paramToRead.StartRegister);
                    registers = null;
                    return false;
                }

                registers.Add(new RegisterValueBlock(paramToRead.StartRegister, regValues));
            }

            var paramsToRead4 = new[]
                                    {
                                        new { StartRegister = 45000, EndRegister = 45001, Is32BitsWide = false }
                                    };
            // A single two-register 16-bit range, handled by the same loop body as the lists
            // above.
            foreach (var paramToRead in paramsToRead4)
            {
                string[] regValues;
                bool readSuccess = TryReadRegisters((ushort)paramToRead.StartRegister, (ushort)paramToRead.EndRegister, paramToRead.Is32BitsWide, out regValues, paramToRead.StartRegister == RpuDeviceTagStartRegister);

                if (!readSuccess)
                {
                    Logger.Debug("Unable to read registers group starting at " + paramToRead.StartRegister);
                    registers = null;
                    return false;
                }

                registers.Add(new RegisterValueBlock(paramToRead.StartRegister, regValues));
            }

            return true;
        }

        private bool TryReadRegisters(ushort start, ushort end, bool is32BitsWide, out string[] registers, bool isRpuTagRegister)
        {
            // The tag path ignores start and end and reads 20 registers from the RpuDeviceTag
            // index in the register definitions.
            if (isRpuTagRegister) return ReadDeviceTag(_connection, out registers, _millisecondsTimeout);
            // The number of 32-bit values is (end - start) / 2 + 1; for 44111–44113 that is 2,
            // covering 44111–44114.
            if (is32BitsWide) return ReadMultiple32BitRegisters(_connection, start, (ushort)(((end - start) / 2) + 1), out registers, _millisecondsTimeout);

            ushort [] readRegValues;
            // The 16-bit count is inclusive, so 44001–44011 is 11 registers.
            bool readSuccess = ReadMultiple16BitRegisters(_connection, start, (ushort)(end - start + 1), out readRegValues, _millisecondsTimeout);

            registers = null;

            // Each 16-bit value becomes its decimal string, so 300 becomes "300"; on failure the
            // array stays null.
            if (readSuccess) registers = readRegValues.Select(register => register.ToString()).ToArray();

            return readSuccess;

        }

        private bool ReadDeviceTag(IConnection connection, out string[] returnableRegisterValue, int millisecondsTimeout)
        {
            // The whole tag goes into one element, so its block holds one string instead of 20
            // values.
            returnableRegisterValue = new string[1];
            ushort[] registers;

            if (!ReadMultiple16BitRegisters(connection, _regDefs.RpuDeviceTag.RegisterIndex, 20, out registers, millisecondsTimeout))
            {
                return false;
            }

            // Each register gives its high byte first; with little-endian Modbus conversions, each
            // pair is then swapped before UTF-8 decoding.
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

            // Zero-filled registers end the tag at the first NUL; with no NUL, the full decoded
            // text is kept.
            if (str.Contains('\0'))
            {
                str = str.Substring(0, str.IndexOf('\0'));
            }

            returnableRegisterValue[0] = str;
            return true;
        }

        private static byte[] SwapBytesWithinBytePairs(byte[] bytes)
        {
            // Odd lengths are padded with a zero: [A,B,C] becomes [B,A,0,C], and [A,B,C,D] becomes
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

        private static bool IsEven(int number)
        {
            return number % 2 == 0;
        }
    }
}
