using System.Collections.Generic;

namespace AlsaVel.Network
{
    /// <summary>
    /// A protocol names itself and lists the networks that can be reached through it.
    /// </summary>
    public interface IProtocol
    {
        string ProtocolName { get; }

        string Description { get; }

        IEnumerable<INetwork> AvailableNetworks { get; }

        INetwork GetNetworkByName(string networkName);
    }

    public interface IProtocolSettings
    {
    }
}
