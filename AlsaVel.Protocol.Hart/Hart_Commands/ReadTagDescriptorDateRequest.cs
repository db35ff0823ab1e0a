using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Transmits date, descriptor, and tag to the host
    /// </summary>
    public class ReadTagDescriptorDateRequest : BaseRequest
    {
        //no parameters for Read Tag, Descriptor, Date command
    }
}
