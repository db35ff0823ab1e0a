/*
 * Reply carrying the properties of one device variable, laid out in DataField order. These are the
 * variable code, a transducer serial number, four floats (upper and lower transducer limits,
 * damping, minimum span), the classification and family codes, an unsigned acquisition period and
 * a property code. The code bytes are exposed as enums through read-only casts.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Transmits device variable transducer serial number, limits, minimum span, and classification code of the specified device variable
    /// </summary>
    public class ReadDeviceVariableUnitsResponse : BaseHartResponse
    {
        [DataField(1)]
        private byte _deviceVariable;

        /// <summary>
        /// Parsed as a UInt24 value, between the variable code byte and the units byte.
        /// </summary>
        [DataField(2)]
        public UInt24 DeviceVariableTransducerSnInt24;

        [DataField(3)]
        private byte _classificationUnits;

        /// <summary>
        /// These four floats are read in the order upper limit, lower limit, damping, minimum span;
        /// swapping their DataField numbers would swap the values.
        /// </summary>
        [DataField(4)]
        public float UpperTransducerLimit;

        [DataField(5)]
        public float LowerTransducerLimit;

        [DataField(6)]
        public float DampingValue;

        [DataField(7)]
        public float MinimumSpan;

        [DataField(8)]
        private byte _deviceVariableClassificationCode;

        [DataField(9)]
        private byte _deviceVariableFamilyCode;

        [DataField(10)]
        public uint AcquisitionPeriod;

        [DataField(11)]
        private byte _deviceVariablePropertyCode;

        /// <summary>
        /// A plain enum cast does no range check, so a code byte with no named member still yields
        /// an enum value, unnamed.
        /// </summary>
        public DeviceVariable DeviceVariable
        {
            get { return (DeviceVariable)_deviceVariable; }
        }

        public DeviceVariableClassificationCode DeviceVariableClassficationCode
        {
            get { return (DeviceVariableClassificationCode)_deviceVariableClassificationCode; }
        }

        public DeviceVariableFamilyCode DeviceVariableFamilyCode
        {
            get { return (DeviceVariableFamilyCode)_deviceVariableFamilyCode; }
        }

        public DeviceVariablePropertyCode DeviceVariablePropertyCode
        {
            get { return (DeviceVariablePropertyCode)_deviceVariablePropertyCode; }
        }
    }
}
