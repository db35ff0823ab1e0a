using System.IO.Ports;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;
using EasyDrive.Modbus;
using Xunit;

namespace EasyDrive.Tests
{
    public class ModbusConnectionTests
    {
        private readonly ModbusDataAccess _dataAccess = new ModbusDataAccess();

        private static ModbusSerialConnectionService ConnectTo(ValveStandIn.Valve valve, ushort address, Endian byteOrder)
        {
            var settingsService = new ModbusSerialSettingsService();
            settingsService.SaveConnectionSettings(new ModbusConnectionSettings
            {
                SerialPort = valve.PortName, Address = address, BaudRate = 19200, Parity = Parity.Even,
                StopBits = StopBits.One, ByteOrder = byteOrder
            });
            return new ModbusSerialConnectionService(settingsService);
        }

        [Theory]
        [InlineData(false, Endian.BigEndian)]
        [InlineData(true, Endian.LittleEndian)]
        public void ReadsOneAndSeveralRegistersInTheDevicesByteOrder(bool littleEndian, Endian byteOrder)
        {
            using (var valve = new ValveStandIn.Valve { LittleEndian = littleEndian })
            using (var service = ConnectTo(valve, 1, byteOrder))
            using (var connection = service.OpenRs485SerialConnection())
            {
                valve[40010] = 0x1234;
                valve[40011] = 7;

                Assert.Equal(new ushort[] { 0x1234 }, _dataAccess.ReadRegister(connection, 40010, 1, 1000).RegisterValues);
                Assert.Equal(new ushort[] { 0x1234, 7 }, _dataAccess.ReadRegister(connection, 40010, 2, 1000).RegisterValues);
            }
        }

        [Fact]
        public void WritesOneAndSeveralRegistersAndReadsThemBack()
        {
            using (var valve = new ValveStandIn.Valve())
            using (var service = ConnectTo(valve, 1, Endian.LittleEndian))
            using (var connection = service.OpenRs485SerialConnection())
            {
                valve[40001] = 0;
                valve[40002] = 0;
                valve[40003] = 0;

                Assert.True(_dataAccess.WriteRegister(connection, 40001, 500, 1000).WasSuccessful);
                Assert.True(_dataAccess.WriteRegister(connection, 40002, new ushort[] { 0xABCD, 3 }, 1000).WasSuccessful);

                Assert.Equal(new ushort[] { 500, 0xABCD, 3 }, _dataAccess.ReadRegister(connection, 40001, 3, 1000).RegisterValues);
                Assert.Equal(0xCDAB, valve[40002]);
            }
        }

        [Fact]
        public void ExceptionReplySilenceAndBadCrcAreNotSuccess()
        {
            using (var valve = new ValveStandIn.Valve())
            {
                valve[40010] = 1;
                using (var service = ConnectTo(valve, 1, Endian.BigEndian))
                using (var connection = service.OpenRs485SerialConnection())
                {
                    Assert.Equal(ModbusExceptionCode.IllegalDataAddress, _dataAccess.ReadRegister(connection, 40020, 1, 1000).ModbusExceptionCode);
                    Assert.Equal(ModbusExceptionCode.IllegalDataAddress, _dataAccess.WriteRegister(connection, 40020, 1, 1000).ModbusExceptionCode);

                    valve.BadCrc = true;
                    var badCrc = _dataAccess.ReadRegister(connection, 40010, 1, 500);
                    Assert.False(badCrc.WasSuccessful);
                    Assert.Null(badCrc.RegisterValues);
                }
                using (var service = ConnectTo(valve, 2, Endian.BigEndian))
                using (var connection = service.OpenRs485SerialConnection())
                {
                    Assert.Equal(ModbusExceptionCode.CommunicationTimeout, _dataAccess.ReadRegister(connection, 40010, 1, 300).ModbusExceptionCode);
                }
            }
        }
    }
}
