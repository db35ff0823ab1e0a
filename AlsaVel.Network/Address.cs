namespace AlsaVel.Network
{
    /// <summary>
    /// Where a device is reached: the protocol and the network it is on.
    /// </summary>
    public abstract class Address
    {
        public string ProtocolName { get; private set; }

        public string NetworkName { get; private set; }

        protected Address(string protocolName, string networkName)
        {
            ProtocolName = protocolName;
            NetworkName = networkName;
        }
    }
}
