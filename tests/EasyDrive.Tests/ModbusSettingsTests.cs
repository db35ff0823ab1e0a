using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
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
            // A second service reads the settings back, so a save must outlast the instance that
            // made it.
            new ModbusSerialSettingsService().SaveConnectionSettings(new ModbusConnectionSettings
            {
                SerialPort = "ttyX", Address = 254, BaudRate = 9600, Parity = Parity.Odd,
                StopBits = StopBits.Two, ByteOrder = Endian.LittleEndian
            });

            var read = new ModbusSerialSettingsService().GetConnectionSettings();

            // The saved address 254 comes back as 1. The description lists port, address, baud,
            // parity letter, stop bits and the upper-cased byte order.
            Assert.Equal("ttyX: 1, 9600, O, 2, LITTLEENDIAN", read.Description);
        }

        [Fact]
        public void FactoryDefaultsReachTheSharedSettingsAndTheirSubscribers()
        {
            var service = new ModbusSerialSettingsService();
            service.SaveConnectionSettings(new ModbusConnectionSettings
            {
                SerialPort = "ttyX", Address = 7, BaudRate = 9600, Parity = Parity.Odd,
                StopBits = StopBits.Two, ByteOrder = Endian.LittleEndian
            });
            var shared = service.GetConnectionSettings();
            var changed = 0;
            shared.SettingsChanged += (sender, e) => changed++;

            service.ResetFactoryDefaults();

            // The reset must change the shared settings object in place. Replacing it would cut
            // off the SettingsChanged subscribers.
            Assert.Same(shared, service.GetConnectionSettings());
            // The factory defaults are an empty port, address 1, 19200 baud, even parity, one stop
            // bit and big-endian.
            Assert.Equal(": 1, 19200, E, 1, BIG", shared.Description);
            Assert.NotEqual(0, changed);
        }

        /// <summary>A network whose first port scan fails and whose later scans find one port.</summary>
        private class FailingOnceNetwork : INetwork, IPorts
        {
            private int _scans;
            public string NetworkName { get { return "failing once"; } }
            public IPorts GetPorts() { return this; }
            public IConnection Connect(Address address, IProtocolSettings protocolSettings) { return null; }
            public IDictionary<string, Port> Ports { get; } = new Dictionary<string, Port> { { "ttyZ", new Port("ttyZ") } };
            public IPorts DiscoverPorts()
            {
                // Only the first scan throws, and every later scan returns the one port.
                if (_scans++ == 0) throw new InvalidOperationException("driver busy");
                return this;
            }
        }

        [Fact]
        public void PortPollingGoesOnAfterAScanFails()
        {
            using (var service = new ModbusSerialConnectionService(new ModbusSerialSettingsService()))
            {
                service.Network = new FailingOnceNetwork();
                // Ports are polled in the background, so the test waits for the port with a
                // ten-second limit instead of sleeping a fixed time.
                var until = DateTime.UtcNow.AddSeconds(10);
                while (!service.AvailableSerialPorts.Contains(new Port("ttyZ")) && DateTime.UtcNow < until)
                    Thread.Sleep(100);

                Assert.Contains(new Port("ttyZ"), service.AvailableSerialPorts);
            }
        }

        [Fact]
        public void ModbusProtocolFindsTheRs485NetworkThroughMef()
        {
            var protocol = new ModbusProtocol();

            // The network is found by its name, and it is the only one offered.
            Assert.IsType<ModbusRs485Network>(protocol.GetNetworkByName("Modbus RS-485"));
            Assert.Single(protocol.AvailableNetworks);
        }
    }
}
