using System.CodeDom.Compiler;
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    // Constructed Variable Type
    /// <summary>
    /// Flag
    /// </summary>
    public class HartFlag
    {
        /// <summary>
        /// Capability flags held in one byte; each property below tests one Flag mask.
        /// </summary>
        private readonly byte _flag;

        /// <summary>Null</summary>
        /// <param name="flag"></param>
        public HartFlag(byte flag)
        {
            // Kept as given, including bits with no named property.
            _flag = flag;
        }

        /// <summary>
        /// Instance to combine flag values.
        /// </summary>
        /// <param name="flagValues">List of flag values to combine.</param>
        public HartFlag(params Hart_Tables.Flag[] flagValues)
        {
            // ORs all flags together starting from zero; passing none gives 0 and HasFlag is
            // false.
            _flag = flagValues.Aggregate((byte)0, (current, t) => (byte)(current | t.ByteValue()));
        }

        /// <summary>
        /// Instance to assign single flag value.
        /// </summary>
        /// <param name="flag">Single flag value.</param>
        public HartFlag(Hart_Tables.Flag flag)
        {
            _flag = flag.ByteValue();
        }

        /// <summary>
        /// ByteValue
        /// </summary>
        /// <returns>Returns a Byte value of the Flag.</returns>
        public byte ByteValue()
        {
            return _flag;
        }

        /// <summary>
        /// HasFlag
        /// </summary>
        public bool HasFlag { get { return _flag != 0; } }
        /// <summary>
        /// C8PskInMultiDropOnly
        /// </summary>
        public bool C8PskInMultiDropOnly
        {
            get { return (_flag & Hart_Tables.Flag.C8PskInMultiDropOnly.ByteValue()) != 0; }
        }
        /// <summary>
        /// C8PskCapableFieldDevice
        /// </summary>
        public bool C8PskCapableFieldDevice
        {
            get { return (_flag & Hart_Tables.Flag.C8PskCapableFieldDevice.ByteValue()) != 0; }
        }
        /// <summary>
        /// Ieee80215424GHzDsssWithOqpskModulation
        /// </summary>
        public bool Ieee80215424GHzDsssWithOqpskModulation
        {
            // Each capability is tested on its own; any mix of them can be set.
            get { return (_flag & Hart_Tables.Flag.Ieee80215424GHzDsssWithOqpskModulation.ByteValue()) != 0; }
        }
        /// <summary>
        /// ProtocolBridgeDevice
        /// </summary>
        public bool ProtocolBridgeDevice
        {
            get { return (_flag & Hart_Tables.Flag.ProtocolBridgeDevice.ByteValue()) != 0; }
        }
        /// <summary>
        /// EepromControl
        /// </summary>
        public bool EepromControl
        {
            get { return (_flag & Hart_Tables.Flag.EepromControl.ByteValue()) != 0; }
        }
        /// <summary>
        /// MultiSensorFieldDevice
        /// </summary>
        public bool MultiSensorFieldDevice
        {
            // Tests only the MultiSensorFieldDevice bit.
            get { return (_flag & Hart_Tables.Flag.MultiSensorFieldDevice.ByteValue()) != 0; }
        }
    }
}
