/*
 * Base class for Gen1 reprogramming operations that only read. Each subclass names a request ID,
 * and a read sends that request with no data words and returns the validated response.
 */
using EasyDrive.Gen2Service.Operations;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public abstract class Gen1ReprogrammingReadOnlyOperation : OperationBase<Gen1ReprogrammingResponse>
    {
        protected abstract RequestId RequestId
        {
            get;
        }

        protected override bool ReadImplementation(IConnection connection, out Gen1ReprogrammingResponse valueRead, int millisecondsTimeout)
        {
            valueRead = ModbusDataAccess.SendGen1RequestWithoutWords(connection, RequestId, millisecondsTimeout);
            return valueRead.Success;
        }
    }
}
