/*
 * Binds UInt16Operation to the DioOutputSetup register, so it is read or written as one scaled
 * value.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations {
  public class DigitalOutputSetupOperation : UInt16Operation {
    public DigitalOutputSetupOperation(IRegisterDefinitions regDefs)
      : base(regDefs.DioOutputSetup) {
    }
  }
}
