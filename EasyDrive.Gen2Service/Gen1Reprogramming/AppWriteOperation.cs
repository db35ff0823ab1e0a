using EasyDrive.Gen2Service.Operations;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    /// <summary>
    /// Sends one program packet, a 4-byte address and its data, as ApplicationData.GetProgram
    /// yields it. Success requires a zero payload in the reply.
    /// </summary>
    public class AppWriteOperation : OperationBase<byte[]>
    {
        protected override bool WriteImplementation(IConnection connection, byte[] data, int millisecondsTimeout)
        {
            var response = ModbusDataAccess.SendGen1Request(connection, RequestId.AppWrite, data,
                millisecondsTimeout);
            return response.Success;
        }
    }
}
