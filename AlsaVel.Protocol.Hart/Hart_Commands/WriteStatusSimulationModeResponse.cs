/*
 * One-byte reply whose mode code is read back through a plain enum cast with no range check.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class WriteStatusSimulationModeResponse : BaseHartResponse
    {
        [DataField(1)]
        private byte _statusSimulationModeCode;

        public StatusSimulationModeCode StatusSimulationModeCodes
        {
            get { return (StatusSimulationModeCode)_statusSimulationModeCode; }
        }
    }
}
