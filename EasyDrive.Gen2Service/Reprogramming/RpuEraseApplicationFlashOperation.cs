/*
 * A write-only operation that asks the device to erase flash through
 * ModbusDataAccess.RpuEraseFlash, passing only the connection, and reports that call's result as
 * the write's success.
 */
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Modes;
using AlsaVel.Network;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Reprogramming
{
    public class RpuEraseApplicationFlashOperation : OperationBase<FirmwareImage>
    {
        public RpuEraseApplicationFlashOperation(IRegisterDefinitions unused) { }
        protected override bool WriteImplementation(IConnection connection, FirmwareImage valueToWrite, int millisecondsTimeout)
        {
            return ModbusDataAccess.RpuEraseFlash(connection);
        }
    }
}
