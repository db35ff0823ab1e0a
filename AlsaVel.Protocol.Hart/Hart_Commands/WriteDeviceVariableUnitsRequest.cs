/*
 * Two-byte request: the device variable and its new unit code. Both are set from Unit values
 * through write-only setters.
 */
using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class WriteDeviceVariableUnitsRequest : BaseRequest
    {
        [DataField(1)]
        private byte _deviceVariable;

        [DataField(2)]
        private byte _deviceVariableUnitCode;

        public Unit DeviceVariable
        {
            set { _deviceVariable = value.ByteValue(); }
        }

        public Unit DeviceVariableUnitCode
        {
            set { _deviceVariableUnitCode = value.ByteValue(); }
        }
    }
}
