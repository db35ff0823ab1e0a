using System.IO.Ports;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.ViewModels;
using EasyDrive.Modbus;
using Xunit;

namespace EasyDrive.Tests
{
    public class OperationTests
    {
        [Fact]
        public void ActualPositionOperationReadsThePositionFromTheValve()
        {
            using (var valve = new ValveStandIn.Valve())
            {
                valve[40010] = 523;
                var settingsService = new ModbusSerialSettingsService();
                settingsService.SaveConnectionSettings(new ModbusConnectionSettings
                {
                    SerialPort = valve.PortName, Address = 1, BaudRate = 19200, Parity = Parity.Even,
                    StopBits = StopBits.One, ByteOrder = Endian.BigEndian
                });
                using (var connectionService = new ModbusSerialConnectionService(settingsService))
                {
                    var factory = new OperationFactory(new ModbusDataAccess(), connectionService,
                        new UserMessageService(new UserMessageViewModel())) { ConnectedValveGen = Gen.Gen2 };

                    decimal position;
                    Assert.True(factory.GetOperation<ActualPositionOperation, decimal>().ExecuteRead(out position, 1000));
                    Assert.Equal(52.3m, position);
                }
            }
        }
    }
}
