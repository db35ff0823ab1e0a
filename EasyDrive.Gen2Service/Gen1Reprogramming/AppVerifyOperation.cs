namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    /// <summary>
    /// Request id for verifying the written application. The reply payload is data.
    /// </summary>
    public class AppVerifyOperation : Gen1ReprogrammingReadOnlyOperation
    {
        protected override RequestId RequestId
        {
            get { return RequestId.AppVerify; }
        }
    }
}
