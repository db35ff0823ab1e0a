/*
 * Sends the Gen1 reprogram-initialise request as a read-only operation.
 */
namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public class ReprogramInitialiseOperation : Gen1ReprogrammingReadOnlyOperation
    {
        protected override RequestId RequestId
        {
            get { return RequestId.ReprogramInitialize; }
        }
    }
}
