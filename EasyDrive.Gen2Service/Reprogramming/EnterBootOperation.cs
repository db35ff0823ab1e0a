/*
 * Sends the enter-boot command as a write operation; the image and timeout arguments are ignored,
 * and the extension's fixed 1000 ms timeout applies.
 */
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Reprogramming
{
  public class EnterBootOperation : OperationBase<FirmwareImage>
  {
    public EnterBootOperation(IRegisterDefinitions unused)
    {

    }

    protected override bool WriteImplementation(IConnection connection, FirmwareImage valueToWrite, int millisecondsTimeout)
    {
      return ModbusDataAccess.EnterBoot(connection);
    }
  }
}
