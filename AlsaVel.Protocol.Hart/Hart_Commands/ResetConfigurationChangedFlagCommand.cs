/*
 * Pairs the configuration-changed-flag reset request and response; with the base default, a
 * polling address is refused before sending.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    internal class ResetConfigurationChangedFlagCommand : HartBaseCommand<ResetConfigurationChangedFlagRequest, ResetConfigurationChangedFlagResponse>
    {
        public ResetConfigurationChangedFlagCommand()
            : base(Command.ResetConfigurationChangedFlag)
        {
        }
    }
}
