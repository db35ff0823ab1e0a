/*
 * Binds UInt16Operation to the AnalogCalibrationMode register, so it is read or written as one
 * scaled 16-bit value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class AnalogCalibrateModeOperation : UInt16Operation {
    public AnalogCalibrateModeOperation(IRegisterDefinitions regDefs) : base(regDefs.AnalogCalibrationMode) {
    }
  }
}
