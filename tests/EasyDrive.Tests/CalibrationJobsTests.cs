using EasyDrive.Gen2Service.AnalogCalibration;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Services;
using Xunit;

namespace EasyDrive.Tests
{
    public class CalibrationJobsTests
    {
        [Fact]
        public void AnalogCalibrationStoresTheValvesCloseAndOpenValuesAndGen1WritesItsRegisters()
        {
            using (var line = new ValveLine(new ValveStandIn.Valve()))
            {
                var service = new AnalogCalibrationService(line.Operations);
                Assert.Equal(AnalogCalibrationNackCode.Ok, service.EnterCalibration());
                Assert.Equal(AnalogCalibrationNackCode.Ok, service.SetClose(4.1m));
                Assert.Equal(AnalogCalibrationNackCode.Ok, service.SetOpen(19.8m));
                Assert.Equal(AnalogCalibrationNackCode.Ok, service.SetDone());
                Assert.Equal(AnalogCalibrationNackCode.Ok, service.ExitCalibration());
                decimal close, open;
                Assert.True(line.Operations.GetOperation<AnalogClosePosition, decimal>().ExecuteRead(out close, 1000));
                Assert.True(line.Operations.GetOperation<AnalogOpenPosition, decimal>().ExecuteRead(out open, 1000));
                Assert.Equal((4.1m, 19.8m), (close, open));

                line.Valve[4] = 0;
                line.Valve[5] = 0;
                line.Operations.ConnectedValveGen = Gen.Gen1;
                Assert.True(line.Operations.GetOperation<WriteGen1AnalogCalCloseRegister, decimal>().ExecuteWrite(1m, 1000));
                Assert.True(line.Operations.GetOperation<WriteGen1AnalogCalOpenRegister, decimal>().ExecuteWrite(1m, 1000));
                Assert.Equal((1, 1), (line.Valve[4], line.Valve[5]));
            }
        }

        [Fact]
        public void RefusedCalibrationStepsComeBackAsTheirNackCodes()
        {
            using (var line = new ValveLine(new ValveStandIn.Valve()))
            {
                var service = new AnalogCalibrationService(line.Operations);
                Assert.Equal(AnalogCalibrationNackCode.IllegalModeChange, service.SetClose(4m));
                Assert.Equal(AnalogCalibrationNackCode.Ok, service.EnterCalibration());
                Assert.Equal(AnalogCalibrationNackCode.SetValueOutOfRange, service.SetClose(25m));
                Assert.Equal(AnalogCalibrationNackCode.Ok, service.SetClose(8m));
                Assert.Equal(AnalogCalibrationNackCode.CalSpanTooSmall, service.SetOpen(11.9m));
                Assert.Equal(AnalogCalibrationNackCode.IllegalModeChange, service.SetDone());
                Assert.Equal(AnalogCalibrationNackCode.Ok, service.SetCancel());
                Assert.Equal(AnalogCalibrationNackCode.IllegalModeChange, service.SetOpen(20m));
            }
        }
    }
}
