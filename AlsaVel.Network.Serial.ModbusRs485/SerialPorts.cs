using System.Collections.Generic;
using System.IO.Ports;

namespace AlsaVel.Network.Serial.ModbusRs485
{
    /// <summary>
    /// The serial ports the system names; none is opened to find them.
    /// </summary>
    public class SerialPorts : IPorts
    {
        public IDictionary<string, Port> Ports { get; private set; }

        public SerialPorts()
        {
            Ports = new Dictionary<string, Port>();
        }

        public IPorts DiscoverPorts()
        {
            var ports = new Dictionary<string, Port>();
            foreach (var portName in SerialPort.GetPortNames())
            {
                ports[portName] = new Port(portName);
            }
            Ports = ports;
            return this;
        }
    }
}
