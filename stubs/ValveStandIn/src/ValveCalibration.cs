// Stands in for the valve's 4-20 mA analog calibration: function 0x43 as the program frames it
// (AnalogCalibrationProtocolFunctions), with the calibration state kept in the device.
using System;

namespace ValveStandIn
{
    public partial class Valve
    {
        private const byte CalibrationFunctionCode = 0x43;
        private const byte CalibrationModeCommand = 0x01;
        private const byte CalibrationSetCommand = 0x02;
        /// <summary>
        /// Only 0x80 is an acknowledge in the code; any other ack byte is a refusal, so 0 is sent.
        /// </summary>
        private const byte CalibrationAck = 0x80;
        private const byte CalibrationNack = 0x00;

        // NACK codes and sub-commands as AnalogCalibrationNackCode and AnalogCalibrationCommand give them.
        private const byte CalNackOk = 0;
        private const byte CalNackInvalidCalibrateCommand = 1;
        private const byte CalNackIllegalModeChange = 2;
        private const byte CalNackSpanTooSmall = 5;
        private const byte CalNackSetValueOutOfRange = 6;
        private const byte CalNackInvalidModbusCommand = 7;
        private const byte CalSetClose = 1;
        private const byte CalSetOpen = 2;
        private const byte CalSetDone = 3;
        private const byte CalSetCancel = 4;

        /// <summary>
        /// Values are in tenths of a mA. The code does not give the input's range: it reads up to
        /// 24.0 mA; the open value must lie at least 4 mA above the close value, as the program's
        /// messages say.
        /// </summary>
        private const int CalibrationMaximum = 240;
        private const int CalibrationMinimumSpan = 40;

        /// <summary>
        /// Where done stores the calibration: Analog420ClosePosition and Analog420OpenPosition.
        /// </summary>
        private const int Analog420CloseRegister = 40057;
        private const int Analog420OpenRegister = 40058;

        private bool _calibrating;
        private int _calibrationClose = -1;
        private int _calibrationOpen = -1;

        partial void AddCalibrationFunctions()
        {
            _functions[CalibrationFunctionCode] = Calibrate;
        }

        /// <summary>
        /// Request fc, command, data; reply fc, command, ack, NACK code. Command 1 enters (data
        /// 0x0001) or exits (0x0000) calibration; command 2 carries a reserved byte, the sub-command
        /// and the value high byte first. Only the controller calibrates its analog input.
        /// </summary>
        private byte[] Calibrate(byte[] request)
        {
            if (ForRpu || request.Length < 2)
            {
                return ExceptionReply(request[0], IllegalFunction);
            }
            byte code;
            lock (_registerLock)
            {
                if (request[1] == CalibrationModeCommand && request.Length == 4)
                {
                    code = EnterOrExitCalibration((request[2] << 8) | request[3]);
                }
                else if (request[1] == CalibrationSetCommand && request.Length == 6)
                {
                    code = SetCalibration(request[3], (request[4] << 8) | request[5]);
                }
                else
                {
                    code = CalNackInvalidModbusCommand;
                }
            }
            return new[] { request[0], request[1], code == CalNackOk ? CalibrationAck : CalibrationNack, code };
        }

        /// <summary>
        /// Entering starts a new calibration; leaving drops values not yet done.
        /// </summary>
        private byte EnterOrExitCalibration(int enter)
        {
            if (enter > 1)
            {
                return CalNackInvalidModbusCommand;
            }
            _calibrating = enter == 1;
            _calibrationClose = -1;
            _calibrationOpen = -1;
            return CalNackOk;
        }

        private byte SetCalibration(byte command, int value)
        {
            if (command < CalSetClose || command > CalSetCancel)
            {
                return CalNackInvalidCalibrateCommand;
            }
            if (!_calibrating)
            {
                return CalNackIllegalModeChange;
            }
            switch (command)
            {
                case CalSetClose:
                case CalSetOpen:
                    if (value > CalibrationMaximum)
                    {
                        return CalNackSetValueOutOfRange;
                    }
                    if (command == CalSetClose)
                    {
                        _calibrationClose = value;
                        _calibrationOpen = -1;
                        return CalNackOk;
                    }
                    if (_calibrationClose < 0)
                    {
                        return CalNackIllegalModeChange;
                    }
                    if (value - _calibrationClose < CalibrationMinimumSpan)
                    {
                        return CalNackSpanTooSmall;
                    }
                    _calibrationOpen = value;
                    return CalNackOk;
                case CalSetDone:
                    if (_calibrationOpen < 0)
                    {
                        return CalNackIllegalModeChange;
                    }
                    _registers[Analog420CloseRegister] = (ushort) _calibrationClose;
                    _registers[Analog420OpenRegister] = (ushort) _calibrationOpen;
                    return CalNackOk;
                default:
                    // Cancel keeps the stored calibration and ends the calibration.
                    return EnterOrExitCalibration(0);
            }
        }
    }
}
