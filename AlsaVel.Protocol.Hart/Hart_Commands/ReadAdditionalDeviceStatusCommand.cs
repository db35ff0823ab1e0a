/*
 * Pairs the additional status request and response; with the base default, a polling address is
 * refused before sending.
 */
using AlsaVel.Protocol.Hart.Hart_Tables;
using AlsaVel.Protocol.Hart;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{ 
    internal class ReadAdditionalDeviceStatusCommand : HartBaseCommand<ReadAdditionalDeviceStatusRequest, ReadAdditionalDeviceStatusResponse>
    {
        public ReadAdditionalDeviceStatusCommand()
            : base(Command.ReadAdditionalDeviceStatus) { }
    }
}
