using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Transmits the final assembly number
    /// </summary>
    public class ReadFinalAssemblyNumberResponse : BaseHartResponse
    {
        /// <summary>
        /// Three-byte assembly number read back from the device.
        /// </summary>
        [DataField(1)]
        public UInt24 FinalAssemblyNumber;
    }
}
