/*
 * Reads register index 40068 with scale factor 1 and ignores the register definitions passed in.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations {
  public class ReadGen2ValveTypeOperation : UInt16Operation {
    public ReadGen2ValveTypeOperation(IRegisterDefinitions regDefs) : base(40068,1) {
    }
  }
}
