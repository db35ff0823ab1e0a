using EasyDrive.Gen2Service.Operations;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    /// <summary>
    /// Sends the image size as two big-endian words. Success requires a zero payload in the reply.
    /// </summary>
    public class AppImageSizeOperation : OperationBase<uint>
    {
        protected override bool WriteImplementation(IConnection connection, uint imageSize, int millisecondsTimeout)
        {
            var response = ModbusDataAccess.SendGen1Request(connection, RequestId.AppImageSize, imageSize,
                millisecondsTimeout);
            return response.Success;
        }
    }
}
