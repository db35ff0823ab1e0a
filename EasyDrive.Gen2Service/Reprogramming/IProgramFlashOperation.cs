using System;
using EasyDrive.Gen2Service.Operations;

namespace EasyDrive.Gen2Service.Reprogramming
{
    /// <summary>
    /// Writes a firmware image chunk by chunk, reporting progress in percent and the index of the
    /// chunk that failed.
    /// </summary>
    public interface IProgramFlashOperation : IOperationWithReturn<FirmwareImage>
    {
        event Action<double> ProgressUpdate;

        int FailedLine { get; }

        void Cancel();
    }
}
