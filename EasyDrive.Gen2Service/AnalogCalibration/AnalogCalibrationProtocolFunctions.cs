/*
 * Builds the calibration requests sent under custom Modbus function code 0x43 and turns each reply
 * into an AnalogCalibrationResponse. Each public method packs its data bytes high byte first and
 * picks a command byte. It hands both to CustomModbusCommandHelper.SendCommand and asks for one
 * data byte back, which ProcessResponse reads as the nack code.
 */
using EasyDrive.Modbus;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.AnalogCalibration
{
    public class AnalogCalibrationProtocolFunctions
    {
        private const byte CalibrationFunctionCode = 0x43;
        /// <summary>
        /// Command byte sent right after the function code; the enter and exit requests both use
        /// EnterCalibration and differ only in the identifier word.
        /// </summary>
        private enum CalibrationProtocolCommand
        {
            EnterCalibration = 0x01,
            SetCalibration = 0x02
        }

        public AnalogCalibrationResponse EnterCalibrationRequest(IConnection connection, int millisecondsTimeout)
        {
            ushort identifier = 1;
            byte identifierHiByte = (byte)(identifier >> 8);
            byte identifierLoByte = (byte)((identifier) & 0x00FF);
            byte[] dataBytes = { identifierHiByte, identifierLoByte };

            byte cmd = (byte)CalibrationProtocolCommand.EnterCalibration;

            var customCommandResponse = CustomModbusCommandHelper.SendCommand(connection, CalibrationFunctionCode, cmd, dataBytes, millisecondsTimeout, 1);
            return ProcessResponse(customCommandResponse);
        }

        public AnalogCalibrationResponse ExitCalibrationRequest(IConnection connection, int millisecondsTimeout)
        {
            // Same command and layout as EnterCalibrationRequest, where identifier 1 goes out as
            // 0x00, 0x01; here identifier 0 goes out as 0x00, 0x00.
            ushort identifier = 0;
            byte identifierHiByte = (byte)(identifier >> 8);
            byte identifierLoByte = (byte)((identifier) & 0x00FF);
            byte[] dataBytes = { identifierHiByte, identifierLoByte };

            byte cmd = (byte)CalibrationProtocolCommand.EnterCalibration;

            var customCommandResponse = CustomModbusCommandHelper.SendCommand(connection, CalibrationFunctionCode, cmd, dataBytes, millisecondsTimeout, 1);
            return ProcessResponse(customCommandResponse);
        }

        public AnalogCalibrationResponse SetCalibration(IConnection connection, int millisecondsTimeout, byte calibrateCommand, ushort valueToSet)
        {
            byte resvByte = 0x00;
            byte cmdByte = calibrateCommand;
            byte hiByte = (byte)(valueToSet>>8);
            byte lowByte = (byte)(valueToSet &0x00FF);
            // Four data bytes: a zero reserved byte, the calibration sub-command, then the value
            // high byte first; for example 123 (0x007B) gives 0x00, cmd, 0x00, 0x7B.
            byte[] dataBytes = { resvByte, cmdByte, hiByte, lowByte };

            byte cmd = (byte)CalibrationProtocolCommand.SetCalibration;

            var customCommandResponse = CustomModbusCommandHelper.SendCommand(connection, CalibrationFunctionCode, cmd, dataBytes, millisecondsTimeout, 1);
            return ProcessResponse(customCommandResponse);
        }

        

        private static AnalogCalibrationResponse ProcessResponse(CustomModbusCommandResponse customCommandResponse)
        {
            // A null or empty DataBytes, as left by a timeout or a mismatched reply, becomes a
            // failed response with nack code Unknown; otherwise the first data byte is taken as
            // the nack code whether or not the ack was received.
            if(customCommandResponse.DataBytes == null || customCommandResponse.DataBytes.Length == 0)
                return new AnalogCalibrationResponse(false, AnalogCalibrationNackCode.Unknown);
            else
                return new AnalogCalibrationResponse(customCommandResponse.ReceivedAck, customCommandResponse.DataBytes[0]);
        }
    } // End of AnalogCalProtocol
}
