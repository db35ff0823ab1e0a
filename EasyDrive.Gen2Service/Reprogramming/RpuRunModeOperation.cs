/*
 * A read-only operation that reads the RPU run-mode register, located through the injected
 * register definitions, and maps its 16-bit value to an RpuRunMode.
 */
using EasyDrive.Gen2Service.Operations;
using AlsaVel.Network;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Reprogramming
{
    public class RpuRunModeOperation : OperationBase<RpuRunMode>
    {
        private readonly IRegisterDefinitions _regDefs;

        public RpuRunModeOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        protected override bool ReadImplementation(IConnection connection, out RpuRunMode runMode, int millisecondsTimeout)
        {
            // Unknown remains the result when the register read fails.
            runMode = RpuRunMode.Unknown;
            ushort regValue;
            var success = Read16BitRegister(connection, _regDefs.RpuRunMode.RegisterIndex, out regValue, millisecondsTimeout);
            if (success)
                runMode = regValue == 0 ? RpuRunMode.Application : RpuRunMode.Boot;
            return success;
        }
    }
}
