/*
 * Response base that adds the HART response code and field device status.
 */
using AlsaVel.Network;

namespace AlsaVel.Protocol.Hart
{
    public class BaseHartResponse : BaseResponse
    {
        public HartResponseCode HartResponseCode;

        public HartFieldDeviceStatus HartFieldDeviceStatus;
    }
}
