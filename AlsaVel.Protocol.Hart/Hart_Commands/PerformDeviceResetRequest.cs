/*
 * Request for the reset command; it declares no data fields.
 */
using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    public class PerformDeviceResetRequest : BaseRequest
    {
        //no parameters 
    }
}
