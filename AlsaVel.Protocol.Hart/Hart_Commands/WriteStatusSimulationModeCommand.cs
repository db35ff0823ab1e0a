/*
 * Uses the expanded-command constructor, so the frame carries the expansion flag and a two-byte
 * command number.
 */
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{ 
    internal class WriteStatusSimulationModeCommand : HartBaseCommand<WriteStatusSimulationModeRequest, WriteStatusSimulationModeResponse>
    {
        public WriteStatusSimulationModeCommand()
            : base(ExpandedCommand.WriteStatusSimulationMode) { }
    }
}
