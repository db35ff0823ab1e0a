/*
 * Binds UInt16Operation to the RpuAddress register, so the RPU address is read as one scaled
 * 16-bit value.
 */
using AlsaVel.Network;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations
{
  public class ReadRpuAddressFromBroadcastOperation : UInt16Operation
	{
    public ReadRpuAddressFromBroadcastOperation(IRegisterDefinitions regDefs)
      : base(regDefs.RpuAddress) 
		{
    }
  }
}
