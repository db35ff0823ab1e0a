/*
 * Binds UInt16Operation to the AnalogOnOffClosePosition register, so it is read or written as one
 * scaled 16-bit value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class AnalogOnOffClosePositionOperation : UInt16Operation {
    public AnalogOnOffClosePositionOperation(IRegisterDefinitions regDefs) : base(regDefs.AnalogOnOffClosePosition) {
    }
  }
}
