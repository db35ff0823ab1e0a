/*
 * Reset reply holding only the response code and device status.
 */
using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class PerformDeviceResetResponse : BaseHartResponse
    {
        //no parameters 
    }
}
