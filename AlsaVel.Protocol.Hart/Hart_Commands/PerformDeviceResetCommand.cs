/*
 * Sends the device reset command; passing false lets a polling address be used, not only the
 * unique address.
 */
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    internal class PerformDeviceResetCommand : HartBaseCommand<PerformDeviceResetRequest, PerformDeviceResetResponse>
    {
        public PerformDeviceResetCommand()
            : base(Command.PerformDeviceReset, false)
        {
        }
    }
}
