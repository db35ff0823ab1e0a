/*
 * Binds UInt16Operation to the ModbusTimeout register, so it is read or written as one scaled
 * value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class ModbusTimeoutOperation : UInt16Operation {
    public ModbusTimeoutOperation(IRegisterDefinitions regDefs) : base(regDefs.ModbusTimeout) {
    }
  }
}
