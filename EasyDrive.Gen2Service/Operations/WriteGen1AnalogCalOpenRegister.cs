/*
 * Binds UInt16Operation to the Analog420OpenPosition register, so it is read or written as one
 * scaled 16-bit value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class WriteGen1AnalogCalOpenRegister : UInt16Operation {
    public WriteGen1AnalogCalOpenRegister(IRegisterDefinitions regDefs)
      : base(regDefs.Analog420OpenPosition) {
    }
  }
}
