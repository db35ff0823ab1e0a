/*
 * Pairs the write device variable request and response; with the base default, only the unique
 * address is accepted.
 */
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    internal class WriteDeviceVariableCommand : HartBaseCommand<WriteDeviceVariableRequest, WriteDeviceVariableResponse>
    {
        public WriteDeviceVariableCommand()
            : base(Command.WriteDeviceVariable)
        {
        }
    }
}
