/*
 * Binds UInt16Operation to the NumberOfRetries register, so it is read or written as one scaled
 * value.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class NumberOfRetriesOperation : UInt16Operation {
    public NumberOfRetriesOperation(IRegisterDefinitions regDefs) : base(regDefs.NumberOfRetries) {
    }
  }
}
