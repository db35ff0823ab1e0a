/*
 * Binds UInt16Operation to the RpuPowerLossDetectTmo register as one scaled 16-bit value.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations
{
	public class LossDetectOperation : UInt16Operation
	{
        public LossDetectOperation(IRegisterDefinitions regDefs) : base(regDefs.RpuPowerLossDetectTmo) { }
	}
}
