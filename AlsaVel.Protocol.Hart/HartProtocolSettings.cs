using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart
{
    /// <summary>
    /// Hart protocol settings object.
    /// </summary>
    public class HartProtocolSettings : IProtocolSettings
    {
    }
}
