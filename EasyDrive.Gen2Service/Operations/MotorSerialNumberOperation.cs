/*
 * Reads or writes the MotorSerNum register pair as one 32-bit value through UInt32Operation.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations {
  public class MotorSerialNumberOperation : UInt32Operation {
    public MotorSerialNumberOperation(IRegisterDefinitions regDefs) : base(regDefs.MotorSerNum) {
    }
  }
}
