/*
 * Reads or writes the ModbusPositionCommand register as one scaled value through UInt16Operation.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations {
  public class SetPositionOperation : UInt16Operation {
    public SetPositionOperation(IRegisterDefinitions regDefs) : base(regDefs.ModbusPositionCommand) {
    }
  }
}
