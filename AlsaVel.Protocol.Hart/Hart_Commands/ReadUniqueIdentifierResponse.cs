/*
 * Holds a device's identification reply: the fields tagged DataField(1) to DataField(16) keep the
 * raw values, and read-only properties turn them into enums, flag and status objects, or split a
 * packed byte. HartUniqueDeviceAddress combines the reply's device type and identifier into an
 * address object.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;
using AlsaVel.Protocol.Hart;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Transmits the unique identifier associated with the device
    /// </summary>
    public class ReadUniqueIdentifierResponse : BaseHartResponse
    {
        [DataField(1)]
        private byte _constant;

        /// <summary>
        /// Two-byte device type, exposed through the DeviceType cast.
        /// </summary>
        [DataField(2)]
        private ushort _deviceType;

        [DataField(3)]
        public byte MinimumRequestPreambles;

        [DataField(4)]
        public byte _version;

        [DataField(5)]
        public byte DeviceRevisionLevel;

        [DataField(6)]
        public byte SoftwareRevisionLevel;

        [DataField(7)]
        private byte _hardwareRevisionLevelAndPhysicalSignalingCode;

        /// <summary>
        /// The high five bits hold the hardware revision; for example 0x2B gives (0x28)&gt;&gt;3 =
        /// 5.
        /// </summary>
        private const byte HardwareRevisionLevelMask = 0xF8;
        /// <summary>
        /// Three, the width of the signaling-code mask below, so the shift drops exactly those
        /// bits.
        /// </summary>
        private const byte HardwareRevisionLevelShift = 3;

        /// <summary>
        /// The low three bits hold the signaling code; for example 0x2B gives 3.
        /// </summary>
        private const byte PhysicalSignalingCodeMask = 0x07;

        [DataField(8)]
        public byte _flags;

        /// <summary>
        /// Passed with DeviceType into HartUniqueDeviceAddress.
        /// </summary>
        [DataField(9)]
        public UInt24 DeviceIdentifier;

        [DataField(10)]
        public byte MinimumResponsePreambles;

        [DataField(11)]
        public byte MaximumDeviceVariables;

        [DataField(12)]
        public ushort ConfigurationChangeCounter;

        [DataField(13)]
        public byte _extendedDeviceStatus;

        [DataField(14)]
        public ushort _manufacturerIdentificationCode;

        [DataField(15)]
        public ushort _privateLabelDistributorCode;

        [DataField(16)]
        public byte _deviceProfileCode;

        public byte HardwareRevisionLevel
        {
            // Masks first and then shifts, so the signaling bits never leak in; 0xFF gives 0xF8>>3
            // = 31, the largest level.
            get { return (byte)((_hardwareRevisionLevelAndPhysicalSignalingCode & HardwareRevisionLevelMask)>>HardwareRevisionLevelShift); }
        }

        public PhysicalSignalingCode PhysicalSignalingCode
        {
            // No shift is needed because the bits are already lowest; the value is 0 to 7 and is
            // cast directly, so a code with no named member still yields a value.
            get { return (PhysicalSignalingCode)(_hardwareRevisionLevelAndPhysicalSignalingCode & PhysicalSignalingCodeMask); }
        }

        public HartFlag HartFlag
        {
            // A new HartFlag is built from the raw byte on every read; nothing is cached.
            get { return new HartFlag(_flags); }
        }

        public DeviceType DeviceType
        {
            // Casts the raw ushort directly, so a type with no named DeviceType member still
            // converts.
            get { return (DeviceType) _deviceType; }
        }

        public Version Version
        {
            get { return (Version) _version; }
        }

        public HartUniqueDeviceAddress HartUniqueDeviceAddress
        {
            // Always built as the primary master with the burst flag false, using the reply's type
            // and identifier.
            get { return new HartUniqueDeviceAddress(MasterAddress.PrimaryMaster, false, DeviceType, DeviceIdentifier); }
        }

        public HartExtendedDeviceStatus HartExtendedDeviceStatus
        {
            get { return new HartExtendedDeviceStatus(_extendedDeviceStatus); }
        }

        public DeviceProfileCode DeviceProfileCode
        {
            get { return (DeviceProfileCode) _deviceProfileCode; }
        }

        public ManufacturerIdentificationCode ManufacturerIdentificationCode
        {
            get { return (ManufacturerIdentificationCode) _manufacturerIdentificationCode; }
        }

        public ManufacturerIdentificationCode PrivateLabelDistributorCode
        {
            // The distributor code reuses the ManufacturerIdentificationCode enum.
            get { return (ManufacturerIdentificationCode)_privateLabelDistributorCode; }
        }
    }
}
