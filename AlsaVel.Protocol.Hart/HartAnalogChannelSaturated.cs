/*
 * Keeps the analog-channel-saturated flags as one unchanging byte, taken raw or folded together
 * from AnalogChannelSaturated values with bitwise OR. Each channel property ANDs that byte with
 * the matching flag's ByteValue and reports true when any shared bit is set.
 */
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    public class HartAnalogChannelSaturated
    {
        private readonly byte _analogChannelSaturated;

        public HartAnalogChannelSaturated(byte analogChannelSaturated)
        {
            _analogChannelSaturated = analogChannelSaturated;
        }
        /// <summary>
        /// Duplicate values are harmless because OR is idempotent, and an empty call yields 0; for
        /// example AnalogChannel1 and AnalogChannel3 together give the OR of their two bytes.
        /// </summary>
        public HartAnalogChannelSaturated(params AnalogChannelSaturated[] analogChannelSaturatedValues)
        {
              _analogChannelSaturated = analogChannelSaturatedValues.Aggregate((byte)0, (current, t) => (byte)(current | t.ByteValue()));
        }
        public HartAnalogChannelSaturated(AnalogChannelSaturated analogChannelSaturated)
        {
            _analogChannelSaturated = analogChannelSaturated.ByteValue();
        }

        public byte ByteValue()
        {
              return _analogChannelSaturated;
        }

        public bool HasAnalogChannelSaturated
        {
            get
            {
                // Nonzero test on the whole byte, not on the four named channels alone.
                return _analogChannelSaturated != (byte) 0;
            }
        }

        /// <summary>
        /// Checks only the bits of the AnalogChannel1 flag; the other channel getters follow the
        /// same pattern with their own flag.
        /// </summary>
        public bool AnalogChannel1
        {
            get
            {
                return (_analogChannelSaturated & AnalogChannelSaturated.AnalogChannel1.ByteValue()) != 0;
            }
        }

        public bool AnalogChannel2
        {
            get
            {
                return (_analogChannelSaturated & AnalogChannelSaturated.AnalogChannel2.ByteValue()) != 0;
            }
        }

        public bool AnalogChannel3
        {
            get
            {
                return (_analogChannelSaturated & AnalogChannelSaturated.AnalogChannel3.ByteValue()) != 0;
            }
        }

        public bool AnalogChannel4
        {
            get
            {
                return (_analogChannelSaturated & AnalogChannelSaturated.AnalogChannel4.ByteValue()) != 0;
            }
        }
    }
}
