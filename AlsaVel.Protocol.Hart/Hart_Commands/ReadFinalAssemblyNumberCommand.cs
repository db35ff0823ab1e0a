/*
 * Pairs the final assembly number request and response; with the base default, a polling address
 * is refused.
 */
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    internal class ReadFinalAssemblyNumberCommand : HartBaseCommand<ReadFinalAssemblyNumberRequest,ReadFinalAssemblyNumberResponse>
    {
        public ReadFinalAssemblyNumberCommand()
            : base(Command.ReadFinalAssemblyNumber)
        {
        }
    }
}
