/*
 * Pairs the message write request and response; with the base default, only the unique address is
 * accepted.
 */
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    internal class WriteMessageCommand : HartBaseCommand<WriteMessageRequest, WriteMessageResponse>
    {
        public WriteMessageCommand()
            : base(Command.WriteMessage)
        {
        }
    }
}
