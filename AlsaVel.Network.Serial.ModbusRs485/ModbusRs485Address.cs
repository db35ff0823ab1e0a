using System.IO.Ports;
using AlsaVel.Protocol.Modbus;

namespace AlsaVel.Network.Serial.ModbusRs485
{
    /// <summary>
    /// A device on a serial line: the port, its settings and the device's slave address.
    /// </summary>
    public class ModbusRs485Address : ModbusAddress
    {
        public string PortName { get; private set; }
        public int BaudRate { get; private set; }
        public Parity Parity { get; private set; }
        public StopBits StopBits { get; private set; }
        public byte SlaveAddress { get; private set; }

        public ModbusRs485Address(string portName, int baudRate, Parity parity, StopBits stopBits, byte slaveAddress)
            : base(ModbusRs485Network.ModbusRs485NetworkName)
        {
            PortName = portName;
            BaudRate = baudRate;
            Parity = parity;
            StopBits = stopBits;
            SlaveAddress = slaveAddress;
        }
    }
}
