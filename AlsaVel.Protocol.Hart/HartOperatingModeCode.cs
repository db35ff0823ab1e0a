/*
 * Stores one operating mode code byte, taken raw or as the bitwise OR of OperatingModeCode values,
 * and exposes it through ByteValue and a nonzero check; no individual mode is decoded here.
 */
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    public class HartOperatingModeCode
    {
        private readonly byte _operatingModeCode;
        public HartOperatingModeCode(byte operatingModeCode)
        {
            _operatingModeCode = operatingModeCode;
        }
        public HartOperatingModeCode(params OperatingModeCode[] operatingModeCodeValues)
        {
              _operatingModeCode = operatingModeCodeValues.Aggregate((byte)0, (current, t) => (byte)(current | t.ByteValue()));
        }
        public HartOperatingModeCode(OperatingModeCode operatingModeCode)
        {
            _operatingModeCode = operatingModeCode.ByteValue();
        }

        public byte ByteValue()
        {
              return _operatingModeCode;
        }

        /// <summary>
        /// True for any nonzero byte; a code of 0, including the result of an empty params call,
        /// reads as absent.
        /// </summary>
        public bool HasHartOperatingModeCode
        {
            get
            {
                return _operatingModeCode != (byte) 0;
            }
        }
    }
}
