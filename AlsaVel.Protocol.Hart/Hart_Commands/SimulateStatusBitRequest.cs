/*
 * Two-byte request: the condensed status index followed by the simulated value code. Both are
 * stored as bytes by write-only setters.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class SimulateStatusBitRequest : BaseRequest
    {
        [DataField(1)]
        private byte _simulatedBitIndex;

        [DataField(2)]
        private byte _simulatedValueCode;

        public CondensedStatusIndex CondensedStatusIndexes
        {
            // Converts through ByteValue when assigned, which throws OverflowException for values
            // above 255.
            set { _simulatedBitIndex = value.ByteValue(); }
        }

        public SimulatedValueCode SimulatedValueCode
        {
            set { _simulatedValueCode = value.ByteValue(); }
        }
    }
}
