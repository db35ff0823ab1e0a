/*
 * Reads or writes the Address register as one scaled 16-bit value through UInt16Operation.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations
{
	public class ReadAddressOperation : UInt16Operation
	{
		public ReadAddressOperation(IRegisterDefinitions regDefs) : base(regDefs.Address)
		{

		}
	}
}
