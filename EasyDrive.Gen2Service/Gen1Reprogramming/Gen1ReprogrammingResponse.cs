/*
 * Holds the result of a Gen1 reprogramming exchange: a success flag, an error code and a numeric
 * payload.
 */
namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public class Gen1ReprogrammingResponse
    {
        public bool Success { get; private set; }
        public Gen1ReprogrammingErrorCode ErrorCode { get; private set; }
        public uint Payload { get; private set; }

        public Gen1ReprogrammingResponse(bool success, byte errorCodeByte)
        {
            Success = success;
            // A byte that does not match a defined code becomes UnknownResponseErrorCode. This
            // constructor never sets Payload, so it stays 0.
            ErrorCode = (System.Enum.IsDefined(typeof(Gen1ReprogrammingErrorCode), (ushort)errorCodeByte))
                        ? (Gen1ReprogrammingErrorCode) errorCodeByte
                        : Gen1ReprogrammingErrorCode.UnknownResponseErrorCode;
        }

        /// <summary>
        /// When no payload is given, the payload is the error code's own numeric value.
        /// </summary>
        public Gen1ReprogrammingResponse(bool success, Gen1ReprogrammingErrorCode errorCode) : this(success, errorCode, (uint)errorCode) { }

        public Gen1ReprogrammingResponse(bool success, Gen1ReprogrammingErrorCode errorCode, uint payload)
        {
            Success = success;
            ErrorCode = errorCode;
            Payload = payload;
        }
    }
}
