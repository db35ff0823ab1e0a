using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    /// <summary>
    ///  Representation of the Hart DELIMITER
    /// </summary>
    /// <remarks>
    ///        -bit 7: 0 = network address, 1 = unique address
    ///        -bit 6, 5: number of expansion bytes after command code
    ///        -bit 3, 4: phisycal layer type
    ///        -bit 0, 2: message type
    /// </remarks>
    public class HartDelimiter
    {
        /// <summary>
        /// Bit 7: address type.
        /// </summary>
        private const byte AddressTypeMask = 0b10000000;
        private const byte AddressTypeShift = 7;

        /// <summary>
        /// Bits 6 and 5: count of expansion bytes, 0 to 3.
        /// </summary>
        private const byte ExpansionBytesMask = 0b01100000;
        private const byte ExpansionBytesShift = 5;

        /// <summary>
        /// Bits 4 and 3: physical layer type.
        /// </summary>
        private const byte PhysicalLayerTypeMask = 0b00011000;
        private const byte PhysicalLayerTypeShift = 3;

        /// <summary>
        /// Bits 2 to 0: frame type.
        /// </summary>
        private const byte FrameTypeMask = 0b00000111;

        public readonly byte Delimiter;

        /// <summary>
        /// Construct from a delimiter byte value
        /// </summary>
        /// <param name="delimiter">The delimiter byte</param>
        public HartDelimiter(byte delimiter)
        {
            Delimiter = delimiter;
        }
        /// <summary>
        /// Create a delimiter value from it's component parts
        /// </summary>
        /// <param name="addressType">The AddressType</param>
        /// <param name="expansionBytes">The number of expansion bytes</param>
        /// <param name="physicalLayerType">The PhysicalLayerType</param>
        /// <param name="frameType">The FrameType</param>
        public HartDelimiter(AddressType addressType, byte expansionBytes, PhysicalLayerType physicalLayerType, FrameType frameType)
        {
            // Parts are shifted and OR-ed without masking, so an expansionBytes above 3 or an
            // out-of-range part spills into neighbouring fields. Example: address type 1, 0
            // expansion bytes, layer 0, frame 2 gives 0b10000010.
            Delimiter = (byte)((addressType.ByteValue()) << AddressTypeShift
                | (expansionBytes) << ExpansionBytesShift
                | (physicalLayerType.ByteValue()) << PhysicalLayerTypeShift
                | (frameType.ByteValue())
            );
        }

        /// <summary>
        /// Gets the address type
        /// </summary>
        public AddressType AddressType {
            get
            {
                // Masks before shifting so the other fields never leak into the result; the same
                // holds for each getter below.
                return (AddressType)((Delimiter & AddressTypeMask) >> AddressTypeShift);
            }
        }

        /// <summary>
        /// Gets the number of expansion bytes after the command code
        /// </summary>
        public byte ExpansionBytes
        {
            get
            {
                return (byte)((Delimiter & ExpansionBytesMask) >> ExpansionBytesShift);
            }
        }

        /// <summary>
        ///  Gets the physical layer type
        /// </summary>
        public PhysicalLayerType PhysicalLayerType
        {
            get
            {
                return (PhysicalLayerType)((Delimiter & PhysicalLayerTypeMask) >> PhysicalLayerTypeShift);
            }
        }

        /// <summary>
        /// Gets the frame type
        /// </summary>
        public FrameType FrameType {
            get
            {
                return (FrameType)(Delimiter & FrameTypeMask);
            }
        }
    }
}
