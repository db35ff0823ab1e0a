/*
 * Request carrying the message as a 24-byte packed string.
 */
using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class WriteMessageRequest : BaseRequest
    {
        [DataField(1, Size = 24)]
        public PackedString Message;
    }
}
