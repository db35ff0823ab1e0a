/*
 * Reads a 32-bit number through the mode ReadNumber command; the value stays 0 when the command
 * fails.
 */
using EasyDrive.Gen2Service.Modes;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Reprogramming {
  public class GetNumberOperation : OperationBase<uint>
  {
    public GetNumberOperation(IRegisterDefinitions unused)
    {
    }

    protected override bool ReadImplementation(IConnection connection, out uint value, int millisecondsTimeout)
    {
      value = 0;
      var response = ModbusDataAccess.ReadNumber(connection);
      if (!response.WasSuccessful) return false;

      // The first four data bytes are joined most-significant first, so 00 00 01 02 gives 258.
      value = (uint)((response.DataBytes[0] << 24) | (response.DataBytes[1] << 16) | (response.DataBytes[2] << 8) | response.DataBytes[3]);
      return true;
    }
  }
}
