using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;
using Xunit;

namespace EasyDrive.Tests
{
    public class ModbusConnectionTests
    {
        [Theory]
        [InlineData(false, Endian.BigEndian)]
        [InlineData(true, Endian.LittleEndian)]
        public void ReadsOneAndSeveralRegistersInTheDevicesByteOrder(bool littleEndian, Endian byteOrder)
        {
            using (var line = new ValveLine(new ValveStandIn.Valve { LittleEndian = littleEndian }, byteOrder))
            using (var connection = line.ConnectionService.OpenRs485SerialConnection())
            {
                line.Valve[40010] = 0x1234;
                line.Valve[40011] = 7;

                Assert.Equal(new ushort[] { 0x1234 }, line.DataAccess.ReadRegister(connection, 40010, 1, 1000).RegisterValues);
                // A two-register read returns the values in address order, 40010 then 40011, in
                // either byte order.
                Assert.Equal(new ushort[] { 0x1234, 7 }, line.DataAccess.ReadRegister(connection, 40010, 2, 1000).RegisterValues);
            }
        }

        [Fact]
        public void WritesOneAndSeveralRegistersAndReadsThemBack()
        {
            using (var line = new ValveLine(new ValveStandIn.Valve(), Endian.LittleEndian))
            using (var connection = line.ConnectionService.OpenRs485SerialConnection())
            {
                line.Valve[40001] = 0;
                line.Valve[40002] = 0;
                line.Valve[40003] = 0;

                Assert.True(line.DataAccess.WriteRegister(connection, 40001, 500, 1000).WasSuccessful);
                Assert.True(line.DataAccess.WriteRegister(connection, 40002, new ushort[] { 0xABCD, 3 }, 1000).WasSuccessful);

                Assert.Equal(new ushort[] { 500, 0xABCD, 3 }, line.DataAccess.ReadRegister(connection, 40001, 3, 1000).RegisterValues);
                Assert.Equal(0xCDAB, line.Valve[40002]);
            }
        }

        [Fact]
        public void ExceptionReplySilenceAndBadCrcAreNotSuccess()
        {
            using (var line = new ValveLine(new ValveStandIn.Valve()))
            {
                line.Valve[40010] = 1;
                using (var connection = line.ConnectionService.OpenRs485SerialConnection())
                {
                    Assert.Equal(ModbusExceptionCode.IllegalDataAddress, line.DataAccess.ReadRegister(connection, 40200, 1, 1000).ModbusExceptionCode);
                    Assert.Equal(ModbusExceptionCode.IllegalDataAddress, line.DataAccess.WriteRegister(connection, 40200, 1, 1000).ModbusExceptionCode);

                    line.Valve.BadCrc = true;
                    var badCrc = line.DataAccess.ReadRegister(connection, 40010, 1, 500);
                    Assert.False(badCrc.WasSuccessful);
                    // A reply that fails its CRC check gives no values at all, not a partial
                    // result.
                    Assert.Null(badCrc.RegisterValues);
                }
                line.Connect(2);
                using (var connection = line.ConnectionService.OpenRs485SerialConnection())
                {
                    Assert.Equal(ModbusExceptionCode.CommunicationTimeout, line.DataAccess.ReadRegister(connection, 40010, 1, 300).ModbusExceptionCode);
                }
            }
        }
    }
}
