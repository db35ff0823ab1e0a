/*
 * Reply echoing the final assembly number as a UInt24.
 */
using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class WriteFinalAssemblyNumberResponse : BaseHartResponse
    {
        [DataField(1)]
        public UInt24 FinalAssemblyNumber;
    }
}
