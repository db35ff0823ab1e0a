/*
 * Writes a 16-bit security key as a one-word Gen1 request. That reply is not in the set allowed a
 * non-zero payload, so success needs a zero payload.
 */
using EasyDrive.Gen2Service.Operations;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public class SecurityKeyOperation : OperationBase<ushort>
    {
        protected override bool WriteImplementation(IConnection connection, ushort key, int millisecondsTimeout)
        {
            var response = ModbusDataAccess.SendGen1Request(connection, RequestId.SecurityKey, key,
                millisecondsTimeout);
            return response.Success;
        }
    }
}
