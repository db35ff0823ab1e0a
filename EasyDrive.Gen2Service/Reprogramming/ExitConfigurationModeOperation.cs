/*
 * Write operation that sends the exit-configuration-mode command with an empty payload; the
 * written value and timeout are ignored, and the result is whether the device accepted it.
 */
using EasyDrive.Gen2Service.Modes;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Reprogramming
{
  public class ExitConfigurationModeOperation : OperationBase<object>
  {
    public ExitConfigurationModeOperation(IRegisterDefinitions unused)
    {

    }

    protected override bool WriteImplementation(IConnection connection, object unused, int millisecondsTimeout)
    {
      return
        ModbusDataAccess.ExitConfigurationMode(connection, null);
    }
  }
}
