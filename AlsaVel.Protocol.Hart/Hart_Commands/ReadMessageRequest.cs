using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Read Message command requests the device return the user defined message
    /// </summary>
    public class ReadMessageRequest : BaseRequest
    {
        //no parameters for Read Message command
    }
}
