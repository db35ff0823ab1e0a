using EasyDrive.Gen2ModeService;
using EasyDrive.Gen2Service.Reprogramming;
using Xunit;

namespace EasyDrive.Tests
{
    /// <summary>
    /// Configuration and manufacturing mode. The key is the one RpuUpdateFirmwareViewModel's
    /// EnterConfigMode makes its digest with (16 zero bytes); that view model touches WPF types, so
    /// the test runs its operations in its order.
    /// </summary>
    public class ModeJobsTests
    {
        static readonly byte[] Key = new byte[16];

        [Fact]
        public void RpuEntersConfigurationModeWithTheDigestOfItsNumberAndLeavesIt()
        {
            using (var line = new ValveLine(new ValveStandIn.Valve { RpuAddress = 1 }))
            {
                var ops = line.RpuOperations;
                uint number;
                Assert.True(ops.GetOperation<RpuGetNumberOperation, uint>().ExecuteRead(out number, 9000));
                Assert.True(ops.GetOperation<RpuEnterConfigurationModeOperation, byte[]>().ExecuteWrite(ModeService.GetDigest(number, Key), 9000));
                Assert.True(ops.GetOperation<RpuExitConfigurationModeOperation, object>().ExecuteWrite(null, 9000));
            }
        }
    }
}
