/*
 * Reply echoing the unit write. The variable byte is read as a DeviceVariable and the unit byte as
 * a Unit, both by plain casts.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class WriteDeviceVariableUnitsResponse : BaseHartResponse
    {
        [DataField(1)]
        private byte _deviceVariable;

        [DataField(2)]
        private byte _deviceVariableUnitCode;

        public DeviceVariable DeviceVariable
        {
            get { return (DeviceVariable)_deviceVariable; }
        }

        public Unit DeviceVariableUnitCode
        {
            get { return (Unit)_deviceVariableUnitCode; }
        }
    }
}
