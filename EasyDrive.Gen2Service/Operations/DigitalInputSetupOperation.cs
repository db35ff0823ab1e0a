/*
 * Binds UInt16Operation to the DioIntputSetup register, so it is read or written as one scaled
 * value.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations {
  public class DigitalInputSetupOperation : UInt16Operation {
    public DigitalInputSetupOperation(IRegisterDefinitions regDefs)
      : base(regDefs.DioIntputSetup) {
    }
  }
}
