using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Transmits device variable transducer serial number, limits, minimum span, and classification code of the specified device variable
    /// </summary>
    public class ReadDeviceVariableUnitsRequest : BaseRequest
    {
        /// <summary>
        /// The single data byte names the variable to query.
        /// </summary>
        [DataField(1)]
        private byte _deviceVariable;

        public Unit DeviceVariable
        {
            set { _deviceVariable = value.ByteValue(); }
        }
    }
}
