/*
 * Binds UInt16Operation to the RpuProductType register, so it is read as one scaled value.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations {
  public class ReadRpuProductTypeOperation : UInt16Operation {
    public ReadRpuProductTypeOperation(IRegisterDefinitions regDefs)
      : base(regDefs.RpuProductType) {
    }
  }
}
