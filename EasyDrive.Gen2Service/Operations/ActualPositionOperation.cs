/*
 * Reads or writes the ActualPosition register as one scaled 16-bit value through UInt16Operation.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations {
  public class ActualPositionOperation : UInt16Operation {
    public ActualPositionOperation(IRegisterDefinitions regDefs) : base(regDefs.ActualPosition) {
    }
  }
}
