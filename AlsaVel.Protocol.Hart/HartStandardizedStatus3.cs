/*
 * Carries the standardized status 3 byte and answers four named flag questions about it. The byte
 * is either supplied directly or built by ORing StandardizedStatus3 values, stays unchanged
 * afterwards, and each flag getter ANDs it with the matching member's ByteValue.
 */
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    public class HartStandardizedStatus3
    {
        private readonly byte _standardizedStatus3;
        public HartStandardizedStatus3(byte standardizedStatus3)
        {
            _standardizedStatus3 = standardizedStatus3;
        }
        /// <summary>
        /// Starts from 0, so no arguments means no flags; a single argument resolves to the
        /// single-value constructor rather than this one.
        /// </summary>
        public HartStandardizedStatus3(params StandardizedStatus3[] standardizedStatus3Values)
        {
            _standardizedStatus3 = standardizedStatus3Values.Aggregate((byte)0, (current, t) => (byte)(current | t.ByteValue()));
        }
        public HartStandardizedStatus3(StandardizedStatus3 standardizedStatus3)
        {
            _standardizedStatus3 = standardizedStatus3.ByteValue();
        }
        public byte ByteValue()
        {
            return _standardizedStatus3;
        }
        /// <summary>
        /// Nonzero test over all eight bits, broader than the four flags exposed below.
        /// </summary>
        public bool HasStandardizedStatus3
        {
            get
            {
                return _standardizedStatus3 != (byte)0;
            }
        }
        public bool CapacityDenied
        {
            get
            {
                return (_standardizedStatus3 & StandardizedStatus3.CapacityDenied.ByteValue()) != 0;
            }
        }
        public bool BandwidthAllocationPending
        {
            get
            {
                return (_standardizedStatus3 & StandardizedStatus3.BandwidthAllocationPending.ByteValue()) != 0;
            }
        }
        public bool BlockTransferPending
        {
            get
            {
                return (_standardizedStatus3 & StandardizedStatus3.BlockTransferPending.ByteValue()) != 0;
            }
        }
        /// <summary>
        /// Like the three getters above, true when the stored byte and the RadioFailure member's
        /// byte share a bit.
        /// </summary>
        public bool RadioFailure
        {
            get
            {
                return (_standardizedStatus3 & StandardizedStatus3.RadioFailure.ByteValue()) != 0;
            }
        }
    }
}
