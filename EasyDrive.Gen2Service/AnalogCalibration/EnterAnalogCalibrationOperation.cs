/*
 * Read operation that sends the enter-calibration request over the connection opened by
 * OperationBase and reports success as the device's acknowledgement.
 */
using EasyDrive.Gen2Service.Operations;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.AnalogCalibration
{
    public class EnterAnalogCalibrationOperation: OperationBase<AnalogCalibrationResponse>
    {
        protected override bool ReadImplementation(IConnection connection, out AnalogCalibrationResponse valueRead, int millisecondsTimeout)
        {
            valueRead = ModbusDataAccess.EnterCalibrationRequest(connection);
            return valueRead.ReceivedAck;
        }
    }
}
