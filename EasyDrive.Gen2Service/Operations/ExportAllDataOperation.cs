/*
 * Reads a fixed list of holding-register ranges from a device and stores each range as a block of
 * string values, keyed by its start register. ReadImplementation goes through the ranges in order
 * and hands each one to TryReadRegisters. That method sends it to a 16-bit read, a 32-bit read,
 * or, for the range starting at 40094, the device-tag read. The first failed range throws away all
 * blocks read so far. ReadImplementation stores the connection and timeout in fields first, so the
 * helpers that read those fields must only run after it.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;
using AlsaVel.Utils;
using System;
using System.Linq;
using System.Text;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// Produces a RegisterValueBlockList with one block per range. The blocks are in the same order
    /// as the range table.
    /// </summary>
    public class ExportAllDataOperation : OperationBase<RegisterValueBlockList>
    {
        /// <summary>
        /// Set on every ReadImplementation call. TryReadRegisters uses it for all reads.
        /// </summary>
        private IConnection _connection;
        private int _millisecondsTimeout;
        private readonly IRegisterDefinitions _regDefs;

        public ExportAllDataOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        protected override bool ReadImplementation(IConnection connection, out RegisterValueBlockList registers, int millisecondsTimeout)
        {
            _connection = connection;
            _millisecondsTimeout = millisecondsTimeout;
            registers = new RegisterValueBlockList();

            // Each range includes both its start and end register. Registers that fall between
            // ranges, such as 40025 and 40042, are never read.
            var blockReadRanges = new[]
            {
                new { StartRegister = 40001, EndRegister = 40013, Is32BitsWide = false },
                new { StartRegister = 40014, EndRegister = 40024, Is32BitsWide = true },
                new { StartRegister = 40026, EndRegister = 40040, Is32BitsWide = false },
                new { StartRegister = 40041, EndRegister = 40041, Is32BitsWide = true },
                new { StartRegister = 40043, EndRegister = 40093, Is32BitsWide = false },
                new { StartRegister = 40094, EndRegister = 40113, Is32BitsWide = false },
                new { StartRegister = 40114, EndRegister = 40122, Is32BitsWide = true },
                new { StartRegister = 40124, EndRegister = 40131, Is32BitsWide = false },
                new { StartRegister = 40132, EndRegister = 40136, Is32BitsWide = true },
                new { StartRegister = 40138, EndRegister = 40156, Is32BitsWide = false },
                new { StartRegister = 40300, EndRegister = 40319, Is32BitsWide = false },
                new { StartRegister = 40320, EndRegister = 40330, Is32BitsWide = true },
                new { StartRegister = 41000, EndRegister = 41001, Is32BitsWide = false },
            };

            foreach (var blockRange in blockReadRanges)
            {
                string[] returnableRegisterValue;

                // The range starting at 40094 is not read over its listed span. It is replaced by
                // the device tag, so its block holds a single string.
                bool succeeded = TryReadRegisters((ushort)blockRange.StartRegister, (ushort)blockRange.EndRegister, blockRange.Is32BitsWide, out returnableRegisterValue, blockRange.StartRegister == 40094);

                if (!succeeded)
                {
                    Logger.Debug("Unable to read registers group starting at " + blockRange.StartRegister);
                    // A partial result is never returned. On failure the out value is null rather
                    // than the blocks read so far.
                    registers = null;
                    return false;
                }

                registers.Add(new RegisterValueBlock(blockRange.StartRegister, returnableRegisterValue));
            }

            return true;
        }

        private bool TryReadRegisters(ushort start, ushort end, bool is32BitsWide, out string[] registers, bool isDeviceTagRegister)
        {
            if (isDeviceTagRegister)
            {
                //registers returns as out variable
                return ReadDeviceTag(_connection, out registers, _millisecondsTimeout);
            }

            if (is32BitsWide)
            {
                // In a 32-bit range each value takes two registers, so the value count is (end -
                // start) / 2 + 1. For example, 40014..40024 gives 10 / 2 + 1 = 6 values, and
                // 40041..40041 gives 1.
                return ReadMultiple32BitRegisters(_connection, start, (ushort)((end - start) / 2 + 1), out registers, _millisecondsTimeout);
            }
            else
            {
                ushort[] registersVal;
                // The count includes both ends, so 40001..40013 reads 13 registers. Each value is
                // then turned into its decimal string.
                var returnVal = ReadMultiple16BitRegisters(_connection, start, (ushort)(end - start + 1), out registersVal, _millisecondsTimeout);
                registers = null;
                if (returnVal)
                    registers = registersVal.Select(register => register.ToString()).ToArray();

                return returnVal;

            }
        }

        private bool ReadDeviceTag(IConnection connection, out string[] returnableRegisterValue, int millisecondsTimeout)
        {
            returnableRegisterValue = new string[1];
            // With Gen1 definitions the device is not read at all. A fixed label is returned as
            // the tag instead.
            if (_regDefs is Gen1RegisterDefinitions)
            {
                returnableRegisterValue[0] = "easy-Drive Gen1";
                return true;
            }
            ushort[] registers;
            // The tag takes 20 registers, which is 40 bytes of text.
            if (!ReadMultiple16BitRegisters(connection, _regDefs.DeviceTag.RegisterIndex, 20, out registers, millisecondsTimeout))
                return false;

            // Each register is split with its high byte first.
            byte[] bytes = registers.SelectMany(reg => new[] { (byte)((reg >> 8) & 0xFF), (byte)((reg & 0xFF)) }).ToArray();
            var protocol = connection.ProtocolSettings;
            // The bytes in each pair are swapped back only when the settings are Modbus with
            // little-endian conversions. Other settings, or a missing Conversions, leave the bytes
            // as they are.
            var convertedBytes = (protocol as ModbusProtocolSettings)?.Conversions.IsLittleEndian == true ? SwapBytesWithinBytePairs(bytes) : bytes;
            var deviceTag = Encoding.UTF8.GetString(convertedBytes);
            // Text is cut at the first NUL, which drops the zero padding after a shorter tag.
            if (deviceTag.Contains(char.MinValue))
                deviceTag = deviceTag.Substring(0, deviceTag.IndexOf(char.MinValue));

            returnableRegisterValue[0] = deviceTag;
            
            return true;
        }

        /// <summary>
        /// Swaps each adjacent byte pair. An odd-length input gets a zero pad, so {A,B,C} becomes
        /// {B,A,0,C}.
        /// </summary>
        private static byte[] SwapBytesWithinBytePairs(byte[] bytes)
        {
            int resultLen = IsEven(bytes.Length) ? bytes.Length : bytes.Length + 1;
            var result = new byte[resultLen];
            for (int i = 1; i < resultLen; i += 2)
            {
                result[i] = bytes[i - 1];
                result[i - 1] = i >= bytes.Length ? (byte)0x00 : bytes[i];
            }

            return result;
        }

        private static bool IsEven(int number)
        {
            return number % 2 == 0;
        }
    }
}
