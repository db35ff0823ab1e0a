/*
 * Binds UInt16Operation to the AnalogCalibrationCommand register, so the command is read or
 * written as one scaled 16-bit value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class AnalogCalibrationCommandOperation : UInt16Operation {
    public AnalogCalibrationCommandOperation(IRegisterDefinitions regDefs) 
      : base(regDefs.AnalogCalibrationCommand) {
    }
  }
}
