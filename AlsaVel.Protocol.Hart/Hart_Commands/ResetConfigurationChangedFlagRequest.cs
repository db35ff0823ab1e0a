using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Resets the configuration changed flag in the device status, if the configuration change counter matches the last configuration changed.
    /// </summary>
    public class ResetConfigurationChangedFlagRequest : BaseRequest
    {
        /// <summary>
        /// The counter must match the device's current value for the reset to take effect.
        /// </summary>
        [DataField(1)]
        public ushort ConfigurationChangeCounter;
    }
}
