/*
 * Binds UInt16Operation to the AnalogCalibrationSetValue register, so it is read or written as one
 * scaled 16-bit value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class AnalogCalibrationSetValueOperation : UInt16Operation {
    public AnalogCalibrationSetValueOperation(IRegisterDefinitions regDefs)
      : base(regDefs.AnalogCalibrationSetValue) {
    }
  }
}
