using System.Collections.Generic;

namespace AlsaVel.Network
{
    public interface INetwork
    {
        string NetworkName { get; }

        IPorts GetPorts();

        IConnection Connect(Address address, IProtocolSettings protocolSettings);
    }

    public interface IModbusNetwork : INetwork
    {
    }

    public interface IHartNetwork : INetwork
    {
    }

    /// <summary>
    /// The ports of a network; DiscoverPorts looks them up anew.
    /// </summary>
    public interface IPorts
    {
        IDictionary<string, Port> Ports { get; }

        IPorts DiscoverPorts();
    }
}
