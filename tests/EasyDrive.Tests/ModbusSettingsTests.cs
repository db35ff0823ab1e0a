using System.IO.Ports;
using AlsaVel.Network;
using AlsaVel.Network.Serial.ModbusRs485;
using AlsaVel.Protocol.Modbus;
using EasyDrive.Modbus;
using Xunit;

namespace EasyDrive.Tests
{
    public class ModbusSettingsTests
    {
        [Fact]
        public void SavedSettingsAreReadBackByANewServiceWithTheBroadcastAddressAsOne()
        {
            new ModbusSerialSettingsService().SaveConnectionSettings(new ModbusConnectionSettings
            {
                SerialPort = "ttyX", Address = 254, BaudRate = 9600, Parity = Parity.Odd,
                StopBits = StopBits.Two, ByteOrder = Endian.LittleEndian
            });

            var read = new ModbusSerialSettingsService().GetConnectionSettings();

            Assert.Equal("ttyX: 1, 9600, O, 2, LITTLEENDIAN", read.Description);
        }

        [Fact]
        public void ModbusProtocolFindsTheRs485NetworkThroughMef()
        {
            var protocol = new ModbusProtocol();

            Assert.IsType<ModbusRs485Network>(protocol.GetNetworkByName("Modbus RS-485"));
            Assert.Single(protocol.AvailableNetworks);
        }
    }
}
