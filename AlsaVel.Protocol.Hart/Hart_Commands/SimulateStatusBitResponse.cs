/*
 * Echo of the simulate status bit request. The two bytes it receives are read back as the index
 * and value code enums.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class SimulateStatusBitResponse : BaseHartResponse
    {
        [DataField(1)]
        private byte _simulatedBitIndex;

        [DataField(2)]
        private byte _simulatedValueCode;

        public CondensedStatusIndex CondensedStatusIndexes
        {
            // A plain enum cast with no range check; an unknown byte gives an unnamed value.
            get { return (CondensedStatusIndex)_simulatedBitIndex; }
        }

        public SimulatedValueCode SimulatedValueCode
        {
            get { return (SimulatedValueCode)_simulatedValueCode; }
        }
    }
}
