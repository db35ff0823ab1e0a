// Stands in for the valve's register maps: the Gen2 controller's and the RPU's registers, holding
// the values of a unit in service, and the work each unit does when a register is written.
using System.Collections.Generic;

namespace ValveStandIn
{
    public partial class Valve
    {
        /// <summary>
        /// Controller registers the stand-in works on, named as the program's Gen2RegisterDefinitions
        /// name them.
        /// </summary>
        private static class Gen2Register
        {
            public const int ModbusPositionCommand = 40001;
            public const int ResetErrorCodes = 40003;
            public const int ActualPosition = 40010;
            public const int CommandedPosition = 40011;
            public const int DiagnosticFlags = 40012;
            public const int RunTime = 40014;
            public const int Movements = 40024;
            public const int SpanCalibrationCommand = 40043;
            public const int Address = 40074;
            public const int Endian = 40078;
            public const int DeviceTag = 40094;
            public const int ResetFactoryDefaults = 40148;
            public const int ResetStats = 40149;
            public const int SpanCounts = 40307;
            public const int LastCnt0 = 40310;
            public const int LastCnt100 = 40311;
        }

        /// <summary>
        /// RPU registers the stand-in works on, named as the program's RpuRegisterDefinitions name
        /// them.
        /// </summary>
        private static class RpuRegister
        {
            public const int RpuResetErrCodes = 44009;
            public const int RpuDiagnosticFaultFlags = 44010;
            public const int RpuTotalRunningTime = 44012;
            public const int RpuNumBackupOps = 44016;
            public const int RpuAddress = 44071;
            public const int RpuEndianess = 44075;
            public const int RpuDeviceTag = 44077;
            public const int RpuResetDefaults = 44148;
            public const int RpuResetStatistics = 44149;
        }

        /// <summary>
        /// Alert bits as the program's AlertStatuses numbers them.
        /// </summary>
        private const ushort SpanNotCalibrated = 1 << 5;
        private const ushort SystemCalibrated = 1 << 6;
        private const ushort SpanCalibrationFailure = 1 << 9;
        private const ushort ReturnedToDefaults = 1 << 15;
        /// <summary>
        /// The alerts the program marks Clearable: ReturnedToDefaults, SystemFault,
        /// AnalogCalibrationFailure and ShutdownWhileMoving (bits 15, 12, 10, 7).
        /// </summary>
        private const ushort ClearableAlerts = 0x9480;
        /// <summary>
        /// RpuAlertStatuses' bits: RpuOperatingNormally is bit 7; the clearable ones are
        /// RpuReturnedToDefaults, RpuSystemFault and RpuOverCurrentProtectionActive (bits 15, 12, 0).
        /// </summary>
        private const ushort RpuOperatingNormally = 1 << 7;
        private const ushort RpuReturnedToDefaults = 1 << 15;
        private const ushort RpuClearableAlerts = 0x9001;

        /// <summary>
        /// Endian.LittleEndian in the byte-order registers; any other value means big-endian.
        /// </summary>
        private const ushort LittleEndianCode = 1;

        /// <summary>
        /// Each unit's registers as inclusive ranges: every register the definitions name, and the
        /// blocks the program's export reads whole. A register not set below starts at 0.
        /// </summary>
        private static readonly int[,] ControllerMap = { { 40001, 40156 }, { 40300, 40331 }, { 41000, 41001 } };
        private static readonly int[,] RpuMap = { { 44001, 44149 }, { 44501, 44595 }, { 45000, 45001 } };

        /// <summary>
        /// Runs of 32-bit values (first register of the first and of the last value), two registers
        /// each: high word first in big-endian, low word first in little-endian.
        /// </summary>
        private static readonly int[,] ControllerWideValues = { { 40014, 40024 }, { 40041, 40041 }, { 40114, 40122 }, { 40132, 40136 }, { 40320, 40330 } };
        private static readonly int[,] RpuWideValues = { { 44012, 44016 }, { 44038, 44038 }, { 44111, 44113 }, { 44123, 44125 }, { 44501, 44519 }, { 44547, 44553 }, { 44582, 44584 } };

        /// <summary>
        /// The device tags: text, two bytes a register in the order they go on the line.
        /// </summary>
        private static readonly int[,] ControllerText = { { Gen2Register.DeviceTag, Gen2Register.DeviceTag + 19 } };
        private static readonly int[,] RpuText = { { RpuRegister.RpuDeviceTag, RpuRegister.RpuDeviceTag + 19 } };

        /// <summary>
        /// The configuration settings factory defaults restore; the communication settings stay, so
        /// the program keeps its line while it waits for the reset.
        /// </summary>
        private static readonly int[,] ControllerSettings = { { 40050, 40073 }, { 40079, 40113 } };
        private static readonly int[,] RpuSettings = { { 44040, 44070 }, { 44076, 44096 } };

        private Dictionary<int, ushort> _controllerDefaults;
        private Dictionary<int, ushort> _rpuDefaults;
        /// <summary>
        /// The byte order each unit's 32-bit values and text are laid out in now.
        /// </summary>
        private bool _laidOutLittleEndian;
        private bool _rpuLaidOutLittleEndian;

        partial void AddRegisterMaps()
        {
            var controller = _controllerRegisters;
            Fill(controller, ControllerMap);
            // Span calibrated; run time, open time, close time (minutes), close cycles, power
            // cycles, movements; analog input 4.00 mA, 24 V supply.
            Set(controller, Gen2Register.DiagnosticFlags, SystemCalibrated);
            SetWide(controller, Gen2Register.RunTime, 600, 240, 300, 25, 3, 50);
            Set(controller, 40026, 400, 24);
            // Modbus and dual contact timeouts 10 s, deadband and low travel cutoff 1.0 %, on/off
            // and 4-20 mA close and open positions 0 and 100.0 %, three retries; a D3 valve.
            Set(controller, 40051, 10, 10, 10, 10, 0, 1000, 0, 1000, 3);
            Set(controller, 40068, 1);
            // 19200 baud (code 6), even parity (0), one stop bit.
            Set(controller, 40075, 6, 0, 1);
            // Valve, motor serial numbers, motor revision "A", PCB serial number and revision "A";
            // flash 1.1.0.8, boot 1.0.0.1; PCB and motor tested 2 March 2015, completed 4 March
            // (seconds from 1 January 2000).
            SetWide(controller, 40114, 100001, 200001, 0x41000000, 300001, 0x41000000);
            Set(controller, 40124, 1, 1, 0, 8, 1, 0, 0, 1);
            SetWide(controller, 40132, 478569600, 478569600, 478742400);
            // Closed at count 100 of a 3000-count span between its end stops at 100 and 3100.
            Set(controller, 40306, 100, 3000);
            Set(controller, Gen2Register.LastCnt0, 100, 3100);
            SetWide(controller, 40320, 600, 240, 300, 25, 3, 50);
            // Product type 1 (Gen2 controller), run mode 0 (application).
            Set(controller, 41000, 1, 0);

            var rpu = _rpuRegisters;
            Fill(rpu, RpuMap);
            // Operating normally; running time, power cycles, backup operations; 24.0 V in.
            Set(rpu, RpuRegister.RpuDiagnosticFaultFlags, RpuOperatingNormally);
            SetWide(rpu, RpuRegister.RpuTotalRunningTime, 600, 3, 1);
            Set(rpu, 44018, 240);
            // Power loss detect 250, the program's default.
            Set(rpu, 44041, 250);
            Set(rpu, 44072, 6, 0, 1);
            // PCB serial number and revision "A", flash 1.0.0.20, boot 1.0.0.1, tested and
            // completed as the controller.
            SetWide(rpu, 44111, 400001, 0x41000000);
            Set(rpu, 44115, 1, 0, 0, 20, 1, 0, 0, 1);
            SetWide(rpu, 44123, 478569600, 478742400);
            // The non-resettable counters: running time, power cycles, full power cycles, movements.
            SetWide(rpu, 44547, 600, 3, 3, 1);
            // Product type 2 (RPU), run mode 0 (application).
            Set(rpu, 45000, 2, 0);

            _controllerDefaults = new Dictionary<int, ushort>(controller);
            _rpuDefaults = new Dictionary<int, ushort>(rpu);
            UnitSettingsChanged();
        }

        /// <summary>
        /// The address and byte-order registers show the units' settings. A change of byte order
        /// lays the 32-bit values out in the other word order and keeps the text's bytes.
        /// </summary>
        partial void UnitSettingsChanged()
        {
            lock (_registerLock)
            {
                if (_laidOutLittleEndian != _littleEndian)
                {
                    Relay(_controllerRegisters, ControllerWideValues, ControllerText);
                }
                if (_rpuLaidOutLittleEndian != _rpuLittleEndian)
                {
                    Relay(_rpuRegisters, RpuWideValues, RpuText);
                }
                _laidOutLittleEndian = _littleEndian;
                _rpuLaidOutLittleEndian = _rpuLittleEndian;
                _controllerRegisters[Gen2Register.Address] = SlaveAddress;
                _controllerRegisters[Gen2Register.Endian] = _littleEndian ? LittleEndianCode : (ushort) 0;
                _rpuRegisters[RpuRegister.RpuAddress] = RpuAddress;
                _rpuRegisters[RpuRegister.RpuEndianess] = _rpuLittleEndian ? LittleEndianCode : (ushort) 0;
            }
        }

        /// <summary>
        /// A position command moves the valve there at once; a write of 1 to a command register
        /// does its work and the register reads 0 again; new communication settings take effect
        /// after the reply.
        /// </summary>
        partial void RegistersWritten(int first, int quantity)
        {
            if (ForRpu)
            {
                if (Command(first, quantity, RpuRegister.RpuResetErrCodes))
                {
                    _registers[RpuRegister.RpuDiagnosticFaultFlags] &= unchecked((ushort) ~RpuClearableAlerts);
                }
                if (Command(first, quantity, RpuRegister.RpuResetDefaults))
                {
                    Restore(RpuSettings, _rpuDefaults);
                    _registers[RpuRegister.RpuDiagnosticFaultFlags] |= RpuReturnedToDefaults;
                }
                if (Command(first, quantity, RpuRegister.RpuResetStatistics))
                {
                    Zero(RpuRegister.RpuTotalRunningTime, RpuRegister.RpuNumBackupOps + 2);
                }
                if (first <= RpuRegister.RpuEndianess && first + quantity > RpuRegister.RpuAddress)
                {
                    _rpuLittleEndian = _registers[RpuRegister.RpuEndianess] == LittleEndianCode;
                    RpuAddress = (byte) _registers[RpuRegister.RpuAddress];
                }
                return;
            }
            if (Includes(first, quantity, Gen2Register.ModbusPositionCommand))
            {
                _registers[Gen2Register.ActualPosition] = _registers[Gen2Register.ModbusPositionCommand];
                _registers[Gen2Register.CommandedPosition] = _registers[Gen2Register.ModbusPositionCommand];
            }
            if (Command(first, quantity, Gen2Register.ResetErrorCodes))
            {
                _registers[Gen2Register.DiagnosticFlags] &= unchecked((ushort) ~ClearableAlerts);
            }
            if (Command(first, quantity, Gen2Register.SpanCalibrationCommand))
            {
                CalibrateSpan();
            }
            if (Command(first, quantity, Gen2Register.ResetFactoryDefaults))
            {
                Restore(ControllerSettings, _controllerDefaults);
                _registers[Gen2Register.DiagnosticFlags] |= ReturnedToDefaults;
            }
            if (Command(first, quantity, Gen2Register.ResetStats))
            {
                Zero(Gen2Register.RunTime, Gen2Register.Movements + 2);
            }
            if (first <= Gen2Register.Endian && first + quantity > Gen2Register.Address)
            {
                _littleEndian = _registers[Gen2Register.Endian] == LittleEndianCode;
                SlaveAddress = (byte) _registers[Gen2Register.Address];
            }
        }

        /// <summary>
        /// The valve runs to both end stops: the span is the count between them. With no travel
        /// the span calibration fails and the valve stays uncalibrated.
        /// </summary>
        private void CalibrateSpan()
        {
            var span = _registers[Gen2Register.LastCnt100] - _registers[Gen2Register.LastCnt0];
            var flags = _registers[Gen2Register.DiagnosticFlags] & ~(SpanNotCalibrated | SystemCalibrated | SpanCalibrationFailure);
            if (span > 0)
            {
                _registers[Gen2Register.SpanCounts] = (ushort) span;
                flags |= SystemCalibrated;
            }
            else
            {
                flags |= SpanNotCalibrated | SpanCalibrationFailure;
            }
            _registers[Gen2Register.DiagnosticFlags] = (ushort) flags;
        }

        /// <summary>
        /// True when this write put 1 into the command register; the register is cleared at once.
        /// </summary>
        private bool Command(int first, int quantity, int register)
        {
            if (!Includes(first, quantity, register) || _registers[register] != 1)
            {
                return false;
            }
            _registers[register] = 0;
            return true;
        }

        private static bool Includes(int first, int quantity, int register)
        {
            return register >= first && register < first + quantity;
        }

        private static bool InRanges(int[,] ranges, int register)
        {
            for (var range = 0; range < ranges.GetLength(0); range++)
            {
                if (register >= ranges[range, 0] && register <= ranges[range, 1])
                {
                    return true;
                }
            }
            return false;
        }

        private void Restore(int[,] ranges, Dictionary<int, ushort> defaults)
        {
            for (var range = 0; range < ranges.GetLength(0); range++)
            {
                for (var register = ranges[range, 0]; register <= ranges[range, 1]; register++)
                {
                    _registers[register] = defaults[register];
                }
            }
        }

        private void Zero(int first, int end)
        {
            for (var register = first; register < end; register++)
            {
                _registers[register] = 0;
            }
        }

        private static void Fill(Dictionary<int, ushort> store, int[,] ranges)
        {
            for (var range = 0; range < ranges.GetLength(0); range++)
            {
                for (var register = ranges[range, 0]; register <= ranges[range, 1]; register++)
                {
                    store[register] = 0;
                }
            }
        }

        private static void Set(Dictionary<int, ushort> store, int first, params ushort[] values)
        {
            for (var i = 0; i < values.Length; i++)
            {
                store[first + i] = values[i];
            }
        }

        /// <summary>
        /// Consecutive 32-bit values from first on, laid out big-endian (the byte order the
        /// stand-in starts in).
        /// </summary>
        private static void SetWide(Dictionary<int, ushort> store, int first, params uint[] values)
        {
            for (var i = 0; i < values.Length; i++)
            {
                store[first + 2 * i] = (ushort) (values[i] >> 16);
                store[first + 2 * i + 1] = (ushort) values[i];
            }
        }

        /// <summary>
        /// Swaps the two words of each 32-bit value and the two bytes of each text register.
        /// </summary>
        private static void Relay(Dictionary<int, ushort> store, int[,] wideValues, int[,] text)
        {
            for (var range = 0; range < wideValues.GetLength(0); range++)
            {
                for (var register = wideValues[range, 0]; register <= wideValues[range, 1] && store.ContainsKey(register); register += 2)
                {
                    var first = store[register];
                    store[register] = store[register + 1];
                    store[register + 1] = first;
                }
            }
            for (var range = 0; range < text.GetLength(0); range++)
            {
                for (var register = text[range, 0]; register <= text[range, 1] && store.ContainsKey(register); register++)
                {
                    store[register] = (ushort) ((store[register] << 8) | (store[register] >> 8));
                }
            }
        }
    }
}
