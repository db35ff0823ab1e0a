/*
 * Sends the Gen1 application-erase request as a read-only operation.
 */
namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public class AppEraseOperation : Gen1ReprogrammingReadOnlyOperation
    {
        protected override RequestId RequestId
        {
            get { return RequestId.AppErase; }
        }
    }
}
