/*
 * A write-only operation that calls ModbusDataAccess.ExitManufacturingMode on the connection and
 * reports its result as the write's success.
 */
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Modes;
using AlsaVel.Network;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Reprogramming
{
    public class RpuExitManufacturingModeOperation : OperationBase<object>
    {
        public RpuExitManufacturingModeOperation(IRegisterDefinitions unused) { }
        protected override bool WriteImplementation(IConnection connection, object unused, int millisecondsTimeout)
        {
            // null is passed in place of whatever value the write was given.
            return ModbusDataAccess.ExitManufacturingMode(connection, null);
        }
    }
}
