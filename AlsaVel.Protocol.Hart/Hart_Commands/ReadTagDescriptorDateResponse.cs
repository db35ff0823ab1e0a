/*
 * The tag and descriptor are packed strings of 6 and 12 bytes. They are followed by the day, month
 * and year as raw single bytes.
 */
using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Transmits date, descriptor, and tag to the host
    /// </summary>
    public class ReadTagDescriptorDateResponse : BaseHartResponse
    {
        [DataField(1, Size = 6)]
        public PackedString Tag;

        [DataField(2, Size = 12)]
        public PackedString Descriptor;

        [DataField(3)]
        public byte DateCodeDay;

        [DataField(4)]
        public byte DateCodeMonth;

        /// <summary>
        /// Kept as the received byte; no conversion or offset is applied here.
        /// </summary>
        [DataField(5)]
        public byte DateCodeYear;
    }
}
