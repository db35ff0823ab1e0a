using System;
using System.Threading;
using EasyDrive.Gen2Service.Services;
using Xunit;

namespace EasyDrive.Tests
{
    public class PollingTests
    {
        /// <summary>Counts the passes; the first pass throws.</summary>
        private class Poll : PeriodicService
        {
            public int Passes;
            public Poll() : base(20) { }
            protected override void DoWork()
            {
                // Only the first pass throws. Reaching three passes shows the loop survives an
                // exception from DoWork.
                if (Interlocked.Increment(ref Passes) == 1) throw new InvalidOperationException("no reply");
            }
        }

        private class RpuPoll : RpuPeriodicService
        {
            public int Passes;
            public RpuPoll() : base(20) { }
            protected override void DoWork()
            {
                if (Interlocked.Increment(ref Passes) == 1) throw new InvalidOperationException("no reply");
            }
        }

        [Fact]
        public void PollingGoesOnAfterAFailedPass()
        {
            var poll = new Poll();
            var rpuPoll = new RpuPoll();
            poll.Start();
            rpuPoll.Start();

            // Volatile.Read sees counts raised on the polling threads. The wait is bounded, so a
            // loop that stopped fails the test instead of hanging it.
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref poll.Passes) >= 3 && Volatile.Read(ref rpuPoll.Passes) >= 3, 5000));
            poll.Dispose();
            rpuPoll.Dispose();
        }
    }
}
