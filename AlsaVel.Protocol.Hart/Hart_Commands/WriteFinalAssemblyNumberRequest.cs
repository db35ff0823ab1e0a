/*
 * Request carrying the new final assembly number as a UInt24.
 */
using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class WriteFinalAssemblyNumberRequest : BaseRequest
    {
        [DataField(1)]
        public UInt24 FinalAssemblyNumber;
    }
}
