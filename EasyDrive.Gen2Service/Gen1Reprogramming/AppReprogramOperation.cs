/*
 * Sends the Gen1 application-reprogram request as a read-only operation.
 */
namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public class AppReprogramOperation : Gen1ReprogrammingReadOnlyOperation
    {
        protected override RequestId RequestId
        {
            get { return RequestId.AppReprogramRequest; }
        }
    }
}
