/*
 * Reads or writes the ValveSerNum register pair as one 32-bit value through UInt32Operation.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations {
  public class ValveSerialNumberOperation : UInt32Operation {
    public ValveSerialNumberOperation(IRegisterDefinitions regDefs) : base(regDefs.ValveSerNum) {
    }
  }
}
