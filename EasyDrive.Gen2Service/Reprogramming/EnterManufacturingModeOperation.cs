/*
 * Write operation that sends its byte array as the enter-manufacturing-mode payload; the timeout
 * argument is not passed on, so the extension's fixed 1000 ms applies.
 */
using EasyDrive.Gen2Service.Modes;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Reprogramming
{
  public class EnterManufacturingModeOperation : OperationBase<byte[]>
  {
    public EnterManufacturingModeOperation(IRegisterDefinitions unused)
    {

    }

    protected override bool WriteImplementation(IConnection connection, byte[] value, int millisecondsTimeout)
    {
      return
        ModbusDataAccess.EnterManufacturingMode(connection, value);
    }
  }
}
