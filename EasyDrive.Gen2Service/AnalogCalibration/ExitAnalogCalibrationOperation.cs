/*
 * Read operation that sends the exit-calibration request over the connection opened by
 * OperationBase; success means the device acknowledged it.
 */
using EasyDrive.Gen2Service.Operations;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.AnalogCalibration
{
    public class ExitAnalogCalibrationOperation : OperationBase<AnalogCalibrationResponse>
    {
        protected override bool ReadImplementation(IConnection connection, out AnalogCalibrationResponse valueRead, int millisecondsTimeout)
        {
            valueRead = ModbusDataAccess.ExitCalibrationRequest(connection);
            return valueRead.ReceivedAck;
        }
    }
}
