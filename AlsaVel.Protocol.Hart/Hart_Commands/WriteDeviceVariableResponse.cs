/*
 * Reply with the same five-field layout as the write device variable request. Read-only casts
 * expose its code bytes as enums.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class WriteDeviceVariableResponse : BaseHartResponse
    {
        [DataField(1)]
        private byte _deviceVariable;

        [DataField(2)]
        private byte _writeDeviceVariableCommandCode;

        [DataField(3)]
        private byte _unit;

        [DataField(4)]
        public float Value;

        [DataField(5)]
        private byte _deviceVariableStatus;

        public DeviceVariable DeviceVariable
        {
            get { return (DeviceVariable)_deviceVariable; }
        }

        public WriteDeviceVariableCommandCode WriteDeviceVariableCommandCode
        {
            get { return (WriteDeviceVariableCommandCode)_writeDeviceVariableCommandCode; }
        }

        /// <summary>
        /// A plain cast with no range check; an undefined unit byte still yields a Unit value.
        /// </summary>
        public Unit Unit
        {
            get { return (Unit)_unit; }
        }
    }
}
