namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    /// <summary>
    /// The steps of the Gen1 reflash sequence. Every method returns false on failure.
    /// </summary>
    public interface IGen1ReprogrammingService
    {
        bool OpenCommunications(int millisecondsTimeout);

        bool GetSecuritySeed(out ushort seed, int millisecondsTimeout);

        bool WriteSecurityKey(ushort seed, int millisecondsTimeout);

        bool RequestReboot(int millisecondsTimeout);

        bool ReprogramInitialise(int millisecondsTimeout);

        bool AppReprogram(int millisecondsTimeout);

        bool AppErase(int millisecondsTimeout);

        bool AppImageSize(uint imageSize, int millisecondsTimeout);

        bool AppWrite(byte[] data, int millisecondsTimeout);

        bool AppCrc(uint appCrc, int millisecondsTimeout);

        /// <summary>
        /// TryAppVerify and TryLastError return a value through an out parameter as well as the
        /// success flag.
        /// </summary>
        bool TryAppVerify(out uint numberOfWords, int millisecondsTimeout);

        bool AppReprogrammingComplete(int millisecondsTimeout);

        bool TryLastError(out ushort error, int millisecondsTimeout);

        /// <summary>
        /// This is the only member that takes no timeout.
        /// </summary>
        bool ConnectedToGen1InBoot();
    }
}
