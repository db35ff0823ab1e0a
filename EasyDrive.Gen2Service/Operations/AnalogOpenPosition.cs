/*
 * Binds UInt16Operation to the Analog420OpenPosition register, so it is read or written as one
 * scaled value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class AnalogOpenPosition : UInt16Operation {
    public AnalogOpenPosition(IRegisterDefinitions regDefs)
      : base(regDefs.Analog420OpenPosition) {
    }
  }
}
