/*
 * Binds UInt16Operation to the Deadband register, so it is read or written as one scaled value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class DeadbandOperation : UInt16Operation {
    public DeadbandOperation(IRegisterDefinitions regDefs) : base(regDefs.Deadband) {
    }
  }
}
