/*
 * Reads register index 9 with scale factor 1 and ignores the register definitions passed in.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations
{
	public class ReadTestRegisterOperation : UInt16Operation
	{
        public ReadTestRegisterOperation(IRegisterDefinitions regDefs) : base(9, 1) { }
	}
}
