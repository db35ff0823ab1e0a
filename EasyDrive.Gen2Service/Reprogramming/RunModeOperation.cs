/*
 * Reads the run-mode register and maps it to RunMode; the extension methods test the result for
 * boot.
 */
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Utils;
using EasyDrive.Gen2Service.Reprogramming;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Reprogramming
{
  public class RunModeOperation : OperationBase<RunMode>
  {
    readonly IRegisterDefinitions _regDefs;

    public RunModeOperation(IRegisterDefinitions regDefs)
    {
      _regDefs = regDefs;
    }

    protected override bool ReadImplementation(IConnection connection, out RunMode runMode, int millisecondsTimeout)
    {
      runMode = RunMode.Unknown;
      ushort regValue;
      var success = Read16BitRegister(connection, _regDefs.RunMode.RegisterIndex, out regValue, millisecondsTimeout);
      if (success)
      {
        // 0 means Application and any other value means Boot; a failed read leaves Unknown.
        runMode = regValue == 0 ? RunMode.Application : RunMode.Boot;
      }
      return success;
    }
  }

  public static class RunModeExtensions
  {
    public static bool IsBoot(this RunMode mode)
    {
      return mode == RunMode.Boot;
    }

    /// <summary>
    /// Returns true for Unknown as well as for Application.
    /// </summary>
    public static bool IsNotBoot(this RunMode mode)
    {
      return !mode.IsBoot();
    }
  }
}
