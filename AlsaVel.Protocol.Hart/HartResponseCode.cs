/*
 * Interprets a response code byte whose bit 7 chooses between two readings. When bit 7 is clear,
 * the low seven bits form a ResponseCode; when it is set, the byte holds CommunicationStatus flags
 * instead. Getters for one reading throw GeneralHartException if the byte is in the other state,
 * so callers should check IsCommunicationError first.
 */
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    public class HartResponseCode
    {
        private const byte ResponseCodeMask = 0b01111111;
        private const byte CommunicationsErrorBit = 0b10000000;

        private readonly byte _responseCode;

        public HartResponseCode(byte responseCode)
        {
            _responseCode = responseCode;
        }
        /// <summary>
        /// The fold is seeded with the error bit, so even an empty list gives 0x80 and any instance
        /// built here reports a communication error.
        /// </summary>
        public HartResponseCode(params CommunicationStatus[] communicationStatuses)
        {
              _responseCode = communicationStatuses.Aggregate(CommunicationsErrorBit, (current, t) => (byte)(current | t.ByteValue()));
        }
        /// <summary>
        /// Stored unmasked, so a member whose byte has bit 7 set would read back as a communication
        /// error.
        /// </summary>
        public HartResponseCode(ResponseCode responseCode)
        {
            _responseCode = responseCode.ByteValue();
        }

        public byte ByteValue()
        {
              return _responseCode;
        }

        public bool IsCommunicationError
        {
            get
            {
                return (_responseCode & CommunicationsErrorBit) != 0;
            }
        }

        /// <summary>
        /// Example: byte 0x05 returns ResponseCode 5, while 0x85 throws before the mask is applied.
        /// </summary>
        public ResponseCode ResponseCode
        {
            get
            {
                if (IsCommunicationError)
                {
                    throw new GeneralHartException("ResponseCode isn't available if there was a communications error.");
                }
             	return (ResponseCode)(_responseCode & ResponseCodeMask);
            }
        }

        /// <summary>
        /// Guard shared by every communication-status getter below, run before the mask test.
        /// </summary>
        private void AssertCommunicationsError()
        {
            if (!IsCommunicationError)
            {
                throw new GeneralHartException("Communication status isn't available if the CommunicationsErrorBit isn't set.");
            }
        }

        public bool HadVerticalParityError
        {
            get
            {
                AssertCommunicationsError();
                // Like its siblings, true when any bit of the flag's byte is set alongside bit 7.
                return (_responseCode & CommunicationStatus.VerticalParityError.ByteValue()) != 0;
            }
        }

        public bool HadOverrunError
        {
            get
            {
                AssertCommunicationsError();
                return (_responseCode & CommunicationStatus.OverrunError.ByteValue()) != 0;
            }
        }

        public bool HadFramingError
        {
            get
            {
                AssertCommunicationsError();
                return (_responseCode & CommunicationStatus.FramingError.ByteValue()) != 0;
            }
        }

        public bool HadLongitudinalParityError
        {
            get
            {
                AssertCommunicationsError();
                return (_responseCode & CommunicationStatus.LongitudinalParityError.ByteValue()) != 0;
            }
        }

        public bool HadBufferOverflow
        {
            get
            {
                AssertCommunicationsError();
                return (_responseCode & CommunicationStatus.BufferOverflow.ByteValue()) != 0;
            }
        }
    }
}
