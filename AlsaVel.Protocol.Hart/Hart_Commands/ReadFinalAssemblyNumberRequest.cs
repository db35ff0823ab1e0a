using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Transmits the final assembly number
    /// </summary>
    public class ReadFinalAssemblyNumberRequest : BaseRequest
    {
        // no parameters
    }
}
