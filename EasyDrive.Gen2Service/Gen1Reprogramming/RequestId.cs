namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    /// <summary>
    /// Gen1 reprogramming command bytes; the reply carries the command with the top bit set. The
    /// code does not give the device values: they follow declaration order from 1, in the order of
    /// the steps in Gen1ReprogrammingService.
    /// </summary>
    public enum RequestId
    {
        OpenCommunications = 1,
        SecuritySeed,
        SecurityKey,
        Reboot,
        ReprogramInitialize,
        AppReprogramRequest,
        AppErase,
        AppImageSize,
        AppWrite,
        AppCrc,
        AppVerify,
        AppReprogrammingComplete,
        GetLastError
    }
}
