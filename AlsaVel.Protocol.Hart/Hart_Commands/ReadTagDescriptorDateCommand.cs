/*
 * Pairs the tag, descriptor and date request and response; with the base default, only the unique
 * address is accepted.
 */
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    internal class ReadTagDescriptorDateCommand : HartBaseCommand<ReadTagDescriptorDateRequest, ReadTagDescriptorDateResponse>
    {
        public ReadTagDescriptorDateCommand()
            : base(Command.ReadTagDescriptorDate)
        {
        }
    }
}
