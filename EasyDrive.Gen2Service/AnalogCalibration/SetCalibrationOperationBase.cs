/*
 * Turns a decimal calibration value into a device write for one of four calibration commands. Each
 * public subclass fixes its AnalogCalibrationCommand and calls the protected ExecuteWrite. That
 * method copies this object's three service properties into a private OperationBase-derived
 * operation, which supplies the shared lock and connection handling. A SetCalibrationResult
 * carries the command and value in and the device response back out, and the response's nack code
 * is returned.
 */
using EasyDrive.Gen2Service.Operations;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.AnalogCalibration
{
    public abstract class SetCalibrationOperationBase : IOperationWithDifferentReturnType<decimal, AnalogCalibrationNackCode>
    {
        /// <summary>
        /// These three are handed to a new inner operation on every write, so whatever is set here
        /// is what that operation uses.
        /// </summary>
        public ModbusDataAccess ModbusDataAccess { get; set; }
        public EasyDrive.Gen2Service.Services.UserMessageService UserMessageService { get; set; }
        public EasyDrive.Modbus.ModbusSerialConnectionService ConnectionService { get; set; }

        public abstract bool ExecuteWrite(decimal valueToWrite, out AnalogCalibrationNackCode nackCode, int millisecondsTimeout);
        
        #region Inner types

        /// <summary>
        /// Nested operation so the write runs inside OperationBase.ExecuteWrite, which opens the
        /// connection and turns any exception into a false result.
        /// </summary>
        private class SetAnalogCalValueOperation : OperationBase<SetCalibrationResult>
        {
            protected override bool WriteImplementation(IConnection connection, SetCalibrationResult setCalibrationResult, int millisecondsTimeout)
            {
                // Scales to tenths: 12.3 becomes 123, and 12.34 also becomes 123 because the
                // decimal-to-ushort cast drops the fraction; a result outside 0 to 65535 throws
                // OverflowException, which ExecuteWrite catches and reports as false.
                ushort valueToSet = (ushort)(setCalibrationResult.ValueToWrite / 0.1M);
                var response = ModbusDataAccess.SetCalibration(connection, (byte)setCalibrationResult.Command, valueToSet);
                // Stored on the shared result object because WriteImplementation can return only a
                // bool.
                setCalibrationResult.Response = response;
                return response.ReceivedAck;
            }

            public SetAnalogCalValueOperation(ModbusDataAccess modbusDataAccess, EasyDrive.Gen2Service.Services.UserMessageService userMessageService, EasyDrive.Modbus.ModbusSerialConnectionService modbusSerialConnectionService)
            {
                ModbusDataAccess = modbusDataAccess;
                UserMessageService = userMessageService;
                ConnectionService = modbusSerialConnectionService;
            }
        }

        /// <summary>
        /// Carries the command and value into the write and the device response back out; Response
        /// stays null if the write throws before a reply is stored.
        /// </summary>
        private class SetCalibrationResult
        {
            public AnalogCalibrationResponse Response { get; set; }
            public AnalogCalibrationCommand Command { get; private set; }
            public decimal ValueToWrite { get; private set; }

            public SetCalibrationResult(AnalogCalibrationCommand command, decimal valueToWrite)
            {
                Command = command;
                ValueToWrite = valueToWrite;
            }
        }

        #endregion
        
        protected bool ExecuteWrite(AnalogCalibrationCommand command, decimal valueToWrite, out AnalogCalibrationNackCode nackCode, int millisecondsTimeout)
        {
            var op = new SetAnalogCalValueOperation(ModbusDataAccess, UserMessageService, ConnectionService);
            var setCalibrationRes = new SetCalibrationResult(command, valueToWrite);
            var wasSuccessfullyWritten = op.ExecuteWrite(setCalibrationRes, millisecondsTimeout);
            // A null Response gives Unknown; otherwise the device's nack code is passed out even
            // when the ack was received.
            nackCode = setCalibrationRes.Response != null ? setCalibrationRes.Response.NackCode : AnalogCalibrationNackCode.Unknown;
            return wasSuccessfullyWritten;
        }
    }

    public class SetCloseCalibrationOperation : SetCalibrationOperationBase
    {
        public override bool ExecuteWrite(decimal valueToWrite, out AnalogCalibrationNackCode nackCode, int millisecondsTimeout)
        {
            return ExecuteWrite(AnalogCalibrationCommand.SetClose, valueToWrite, out nackCode, millisecondsTimeout);
        }
    }

    public class SetOpenCalibrationOperation : SetCalibrationOperationBase
    {
        public override bool ExecuteWrite(decimal valueToWrite, out AnalogCalibrationNackCode nackCode, int millisecondsTimeout)
        {
            return ExecuteWrite(AnalogCalibrationCommand.SetOpen, valueToWrite, out nackCode, millisecondsTimeout);
        }
    }

    public class SetDoneCalibrationOperation : SetCalibrationOperationBase
    {
        /// <summary>
        /// Done and cancel still send the value they receive; AnalogCalibrationService passes 0.
        /// </summary>
        public override bool ExecuteWrite(decimal unused, out AnalogCalibrationNackCode nackCode, int millisecondsTimeout)
        {
            return ExecuteWrite(AnalogCalibrationCommand.Done, unused, out nackCode, millisecondsTimeout);
        }
    }

    public class SetCancelCalibrationOperation : SetCalibrationOperationBase
    {
        public override bool ExecuteWrite(decimal unused, out AnalogCalibrationNackCode nackCode, int millisecondsTimeout)
        {
            return ExecuteWrite(AnalogCalibrationCommand.Cancel, unused, out nackCode, millisecondsTimeout);
        }
    }
}
