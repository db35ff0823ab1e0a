/*
 * Request of one variable code byte followed by the damping value as a float.
 */
using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class WriteDeviceVariableDampingValueRequest : BaseRequest
    {
        [DataField(1)]
        private byte _deviceVariable;

        [DataField(2)]
        public float DeviceVariableDampingValue;

        /// <summary>
        /// Takes a Unit value but fills the device variable byte.
        /// </summary>
        public Unit DeviceVariable
        {
            set { _deviceVariable = value.ByteValue(); }
        }
    }
}
