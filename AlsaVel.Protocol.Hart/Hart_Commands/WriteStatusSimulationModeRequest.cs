/*
 * One-byte request holding the status simulation mode code, which is set through a write-only
 * setter.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class WriteStatusSimulationModeRequest : BaseRequest
    {
        [DataField(1)]
        private byte _statusSimulationModeCode;

        public StatusSimulationModeCode StatusSimulationModeCodes
        {
            set { _statusSimulationModeCode = value.ByteValue(); }
        }
    }
}
