using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// The device returns the user defined message in response to command 12
    /// </summary>
    public class ReadMessageResponse : BaseHartResponse
    {
        /// <summary>
        /// Packed message with the same size as the write request.
        /// </summary>
        [DataField(1, Size = 24)]
        public PackedString Message;
    }
}
