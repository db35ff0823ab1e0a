/*
 * Binds UInt16Operation to the Address register, so the device address is read as one scaled
 * 16-bit value.
 */
using AlsaVel.Network;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations
{
	public class ReadAddressFromBroadcastOperation : UInt16Operation
	{
		public ReadAddressFromBroadcastOperation(IRegisterDefinitions regDefs) : base(regDefs.Address)
		{
            
		}
	}
}
