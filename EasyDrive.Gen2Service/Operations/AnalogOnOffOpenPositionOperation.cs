/*
 * Binds UInt16Operation to the AnalogOnOffOpenPosition register, so it is read or written as one
 * scaled 16-bit value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class AnalogOnOffOpenPositionOperation : UInt16Operation {
    public AnalogOnOffOpenPositionOperation(IRegisterDefinitions regDefs) : base(regDefs.AnalogOnOffOpenPosition) {
    }
  }
}
