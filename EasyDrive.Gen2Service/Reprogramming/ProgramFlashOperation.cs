/*
 * Writes a firmware image chunk by chunk in list order, stopping at the first chunk that fails and
 * storing its zero-based index in FailedLine. Cancel may be called from another thread and is
 * checked under _cancelLock before each chunk.
 */
using System;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Reprogramming
{
  public class ProgramFlashOperation : OperationBase<FirmwareImage>, IProgramFlashOperation
  {
    readonly object _cancelLock = new object();
    bool _pause;
    bool _cancel;

    public int FailedLine { get; set; }

    public ProgramFlashOperation(IRegisterDefinitions unused)
    {
    }
    
    public event Action<double> ProgressUpdate;

    public void Cancel()
    {
      lock (_cancelLock)
      {
        _cancel = true;
      }
    }


    protected override bool WriteImplementation(IConnection connection, FirmwareImage image, int millisecondsTimeout)
    {
      var success = true;

      // This clears any earlier cancel, so a Cancel made before the write starts has no effect.
      ResetCancelPause();

      var count = image.ImageChunks.Count;
      for (var i = 0; i < count; i++)
      {
        lock (_cancelLock)
        {
          if (_cancel) return true;
        }
        if (ProgressUpdate != null) {
          // Progress is reported before each send: with 4 chunks the events carry 0, 25, 50 and
          // 75.
          var progress = ((double)i/count)*100.0;
          ProgressUpdate(progress);
        }
        success &= ModbusDataAccess.SendProgramChunk(image.ImageChunks[i], connection);
        if (!success) {
          FailedLine = i;
          break;
        }
      }
     return success;
    }
    
    void ResetCancelPause()
    {
      _pause = false; 
      _cancel = false;
    }

  }
}
