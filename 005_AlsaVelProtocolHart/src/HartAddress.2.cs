using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart
{
    /// <summary>
    /// HART specific address
    /// </summary>
    public abstract class HartAddress : Address
    {
        /// <summary>
        /// Initializes a new instance of the HartAddress class.
        /// </summary>
        /// <param name="networkName">The name of the network to use to communicate with the device.</param>
        protected HartAddress(string networkName)
            : base(HartProtocol.HartProtocolName, networkName)
        {
        }
    }
}
