/*
 * Reply echoing the damping write: a variable code byte and the float damping value. The code byte
 * is exposed as a DeviceVariable enum.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class WriteDeviceVariableDampingValueResponse : BaseHartResponse
    {
        [DataField(1)]
        private byte _deviceVariable;

        [DataField(2)]
        public float DeviceVariableDampingValue;

        public DeviceVariable DeviceVariable
        {
            get { return (DeviceVariable)_deviceVariable; }
        }
    }
}
