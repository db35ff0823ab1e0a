/*
 * Sends the Gen1 reboot request as a read-only operation.
 */
namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public class RequestRebootOperation : Gen1ReprogrammingReadOnlyOperation
    {
        protected override RequestId RequestId
        {
            get { return RequestId.Reboot; }
        }
    }
}
