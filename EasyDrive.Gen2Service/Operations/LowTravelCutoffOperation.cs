/*
 * Binds UInt16Operation to the LowTravelCutoff register, so it is read or written as one scaled
 * value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class LowTravelCutoffOperation : UInt16Operation {
    public LowTravelCutoffOperation(IRegisterDefinitions regDefs) : base(regDefs.LowTravelCutoff) {
    }
  }
}
