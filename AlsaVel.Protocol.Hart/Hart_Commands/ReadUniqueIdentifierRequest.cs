using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Transmits the unique identifier associated with the device
    /// </summary>
    public class ReadUniqueIdentifierRequest : BaseRequest
    {
        //no parameters for Read Unique Identifier command
    }
}
