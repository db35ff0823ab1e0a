using EasyDrive.Gen2Service.Operations;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    /// <summary>
    /// Sends the application CRC as two big-endian words. Success requires a zero payload in the
    /// reply.
    /// </summary>
    public class AppCrcOperation : OperationBase<uint>
    {
        protected override bool WriteImplementation(IConnection connection, uint appCrc, int millisecondsTimeout)
        {
            var response = ModbusDataAccess.SendGen1Request(connection, RequestId.AppCrc, appCrc,
                millisecondsTimeout);
            return response.Success;
        }
    }
}
