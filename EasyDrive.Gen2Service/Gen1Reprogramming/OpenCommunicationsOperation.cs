/*
 * Sends the Gen1 open-communications request as a read-only operation.
 */
namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public class OpenCommunicationsOperation : Gen1ReprogrammingReadOnlyOperation
    {
        protected override RequestId RequestId
        {
            get { return RequestId.OpenCommunications; }
        }
    }
}
