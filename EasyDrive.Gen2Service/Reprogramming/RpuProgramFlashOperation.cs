/*
 * Writes a firmware image to the device chunk by chunk through
 * ModbusDataAccess.RpuSendProgramChunk, raising ProgressUpdate before each chunk and stopping at
 * the first chunk that fails, whose index goes into FailedLine. Cancel can be called from another
 * thread; it sets a flag under _cancelLock, and the loop checks that flag before each chunk. Each
 * write clears the flag first, so a Cancel issued before the write starts has no effect.
 */
using System;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Modes;
using AlsaVel.Network;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Reprogramming
{
    public class RpuProgramFlashOperation : OperationBase<FirmwareImage>, IProgramFlashOperation
    {
        private bool _pause;
        private bool _cancel;
        private readonly object _cancelLock = new object();
        public RpuProgramFlashOperation(IRegisterDefinitions unused) { }

        public event Action<double> ProgressUpdate;
        /// <summary>
        /// Set only when a chunk fails; a write that succeeds leaves any earlier value in place.
        /// </summary>
        public int FailedLine { get; set; }

        public void Cancel()
        {
            lock (_cancelLock)
            {
                _cancel = true;
            }
        }

        protected override bool WriteImplementation(IConnection connection, FirmwareImage image, int millisecondsTimeout)
        {
            bool valueWritten = true;
            ResetCancelPause();
            var count = image.ImageChunks.Count;
            for (int i = 0; i < count; i++)
            {
                lock (_cancelLock)
                {
                    // A cancelled write returns true, so callers cannot tell it apart from a
                    // finished write by the result alone.
                    if (_cancel)
                        return true;
                }
                if (ProgressUpdate != null)
                {
                    // Progress is computed before chunk i is sent, so with 4 chunks the reported
                    // values are 0, 25, 50 and 75, and 100 is never reported here.
                    var percentageComplete = (double)i / count * 100;
                    ProgressUpdate(percentageComplete);
                }
                valueWritten = valueWritten && ModbusDataAccess.RpuSendProgramChunk(image.ImageChunks[i], connection);
                if (!valueWritten)
                {
                    FailedLine = i; // store the erroneously written chunk
                    break;          // break to cancel further chunk writes
                }
            }
            // With zero chunks the loop never runs and the write reports success.
            return valueWritten;
        }

        private void ResetCancelPause()
        {
            _pause = false;
            _cancel = false;
        }
    }
}
