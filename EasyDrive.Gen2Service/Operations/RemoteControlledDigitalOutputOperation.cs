/*
 * Binds UInt16Operation to the DigitalOutput register, so it is read or written as one scaled
 * 16-bit value.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations
{
	public class RemoteControlledDigitalOutputOperation : UInt16Operation
	{
		public RemoteControlledDigitalOutputOperation(IRegisterDefinitions regDefs) : base(regDefs.DigitalOutput)
		{
			
		}
	}
}
