/*
 * A write-only operation that hands the given byte array to
 * ModbusDataAccess.EnterConfigurationMode and reports that call's result as the write's success or
 * failure.
 */
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Modes;
using AlsaVel.Network;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Reprogramming
{
    public class RpuEnterConfigurationModeOperation : OperationBase<byte[]>
    {
        public RpuEnterConfigurationModeOperation(IRegisterDefinitions unused) { }
        protected override bool WriteImplementation(IConnection connection, byte[] value, int millisecondsTimeout)
        {
            return ModbusDataAccess.EnterConfigurationMode(connection, value);
        }
    }
}
