/*
 * Pairs the damping value write request and response; with the base default, a polling address is
 * refused before sending.
 */
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{ 
    internal class WriteDeviceVariableDampingValueCommand : HartBaseCommand<WriteDeviceVariableDampingValueRequest, WriteDeviceVariableDampingValueResponse>
    {
        public WriteDeviceVariableDampingValueCommand()
            : base(Command.WriteDeviceVariableDampingValue) { }
    }
}
