using EasyDrive.Gen2Service.Operations;
using Xunit;

namespace EasyDrive.Tests
{
    public class OperationTests
    {
        [Fact]
        public void ActualPositionOperationReadsThePositionFromTheValve()
        {
            using (var line = new ValveLine(new ValveStandIn.Valve()))
            {
                line.Valve[40010] = 523;

                decimal position;
                Assert.True(line.Operations.GetOperation<ActualPositionOperation, decimal>().ExecuteRead(out position, 1000));
                Assert.Equal(52.3m, position);
            }
        }
    }
}
