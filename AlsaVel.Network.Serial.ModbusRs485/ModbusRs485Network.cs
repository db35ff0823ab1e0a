using System.ComponentModel.Composition;
using AlsaVel.Protocol.Modbus;

namespace AlsaVel.Network.Serial.ModbusRs485
{
    /// <summary>
    /// Modbus RTU over RS-485 serial ports. Exported so ModbusProtocol finds it through MEF.
    /// </summary>
    [Export(typeof (IModbusNetwork))]
    public class ModbusRs485Network : IModbusNetwork
    {
        public const string ModbusRs485NetworkName = "Modbus RS-485";

        public string NetworkName
        {
            get { return ModbusRs485NetworkName; }
        }

        public IPorts GetPorts()
        {
            return new SerialPorts();
        }

        /// <summary>
        /// Opens the serial port of the address; a port another program holds throws
        /// UnauthorizedAccessException.
        /// </summary>
        public IConnection Connect(Address address, IProtocolSettings protocolSettings)
        {
            return new ModbusRs485Connection((ModbusRs485Address) address, (ModbusProtocolSettings) protocolSettings);
        }
    }
}
