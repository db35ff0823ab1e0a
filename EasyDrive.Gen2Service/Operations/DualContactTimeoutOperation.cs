/*
 * Binds UInt16Operation to the DualContactTimeout register, so it is read or written as one scaled
 * 16-bit value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class DualContactTimeoutOperation : UInt16Operation {
    public DualContactTimeoutOperation(IRegisterDefinitions regDefs) : base(regDefs.DualContactTimeout) {
    }
  }
}
