/*
 * Binds UInt16Operation to the Analog420ClosePosition register, so it is read or written as one
 * scaled 16-bit value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class AnalogClosePosition : UInt16Operation {
    public AnalogClosePosition(IRegisterDefinitions regDefs)
      : base(regDefs.Analog420ClosePosition) {
    }
  }
}
