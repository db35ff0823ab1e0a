/*
 * Reads or writes the RpuAddress register as one scaled 16-bit value through UInt16Operation.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations {
  public class ReadRpuAddressOperation : UInt16Operation {
    public ReadRpuAddressOperation(IRegisterDefinitions regDefs)
      : base(regDefs.RpuAddress) {
    }
  }
}
