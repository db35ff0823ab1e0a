/*
 * Holds one byte of analog-channel-fixed flags, either taken raw or built by OR-ing
 * AnalogChannelFixed values, and answers per-channel questions by masking it with each flag's
 * ByteValue. The byte never changes after construction, so ByteValue returns exactly what was
 * stored or combined.
 */
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    public class HartAnalogChannelFixed
    {
        private readonly byte _analogChannelFixed;

        public HartAnalogChannelFixed(byte analogChannelFixed)
        {
            _analogChannelFixed = analogChannelFixed;
        }
        /// <summary>
        /// With no arguments the fold starts and ends at 0; a call with a single value binds to the
        /// non-params constructor below instead, because C# prefers the normal form over the
        /// expanded params form.
        /// </summary>
        public HartAnalogChannelFixed(params AnalogChannelFixed[] analogChannelFixedValues)
        {
              _analogChannelFixed = analogChannelFixedValues.Aggregate((byte)0, (current, t) => (byte)(current | t.ByteValue()));
        }
        public HartAnalogChannelFixed(AnalogChannelFixed analogChannelFixed)
        {
            _analogChannelFixed = analogChannelFixed.ByteValue();
        }

        public byte ByteValue()
        {
              return _analogChannelFixed;
        }

        /// <summary>
        /// False only when the byte is 0, so a raw byte with bits outside the four channel flags
        /// still counts.
        /// </summary>
        public bool HasAnalogChannelFixed
        {
            get
            {
                return _analogChannelFixed != (byte) 0;
            }
        }

        public bool AnalogChannel1
        {
            get
            {
                return (_analogChannelFixed & AnalogChannelFixed.AnalogChannel1.ByteValue()) != 0;
            }
        }

        public bool AnalogChannel2
        {
            get
            {
                return (_analogChannelFixed & AnalogChannelFixed.AnalogChannel2.ByteValue()) != 0;
            }
        }

        public bool AnalogChannel3
        {
            get
            {
                return (_analogChannelFixed & AnalogChannelFixed.AnalogChannel3.ByteValue()) != 0;
            }
        }

        public bool AnalogChannel4
        {
            get
            {
                return (_analogChannelFixed & AnalogChannelFixed.AnalogChannel4.ByteValue()) != 0;
            }
        }
    }
}
