using EasyDrive.Gen2Service.Operations;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    /// <summary>
    /// Asks whether reprogramming is complete. The device reports it with a zero payload, so the
    /// value read is the reply's success.
    /// </summary>
    public class AppReprogrammingCompleteOperation : OperationBase<bool>
    {
        protected override bool ReadImplementation(IConnection connection, out bool complete, int millisecondsTimeout)
        {
            var response = ModbusDataAccess.SendGen1RequestWithoutWords(connection, RequestId.AppReprogrammingComplete,
                millisecondsTimeout);
            complete = response.Success;
            return response.Success;
        }
    }
}
