using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Resets the configuration changed flag in the device status, if the configuration change counter matches the last configuration changed.
    /// </summary>
    public class ResetConfigurationChangedFlagResponse : BaseHartResponse
    {
        /// <summary>
        /// The device echoes the counter back.
        /// </summary>
        [DataField(1)]
        public ushort ConfigurationChangeCounter;
    }
}
