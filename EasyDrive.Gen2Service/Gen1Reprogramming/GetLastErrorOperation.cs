/*
 * Reads the device's last error code with a Gen1 request that carries no words, casting the
 * payload to ushort and returning the response's success flag.
 */
namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    using AlsaVel.Network;

    public class GetLastErrorOperation : EasyDrive.Gen2Service.Operations.OperationBase<ushort>
    {
        protected override bool ReadImplementation(IConnection connection, out ushort error, int millisecondsTimeout)
        {
            var response = ModbusDataAccess.SendGen1RequestWithoutWords(connection, RequestId.GetLastError,
                millisecondsTimeout);
            error = (ushort)response.Payload;
            return response.Success;
        }
    }
}
