/*
 * Write device variable request: the variable code, command code and unit bytes, then the float
 * value and a status byte. The three code bytes are set through write-only enum setters.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class WriteDeviceVariableRequest : BaseRequest
    {
        [DataField(1)]
        private byte _deviceVariable;

        [DataField(2)]
        private byte _writeDeviceVariableCommandCode;

        [DataField(3)]
        private byte _unit;

        [DataField(4)]
        public float Value;

        /// <summary>
        /// No property sets this field, so it keeps the default byte value 0.
        /// </summary>
        [DataField(5)]
        private byte _deviceVariableStatus;

        public DeviceVariable DeviceVariable
        {
            set { _deviceVariable = value.ByteValue(); }
        }

        public WriteDeviceVariableCommandCode WriteDeviceVariableCommandCode
        {
            set { _writeDeviceVariableCommandCode = value.ByteValue(); }
        }

        public Unit Unit
        {
            set { _unit = value.ByteValue(); }
        }
    }
}
