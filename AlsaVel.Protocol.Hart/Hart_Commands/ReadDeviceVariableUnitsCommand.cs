/*
 * Pairs the device variable units request and response; with the base default, only the unique
 * address is accepted.
 */
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    internal class ReadDeviceVariableUnitsCommand : HartBaseCommand<ReadDeviceVariableUnitsRequest, ReadDeviceVariableUnitsResponse>
    {
        public ReadDeviceVariableUnitsCommand()
            : base(Command.ReadDeviceVariableUnits) { }
    }
}
