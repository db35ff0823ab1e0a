using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// The actuator's statistics reset: the RPU's operation on the actuator's register.
    /// </summary>
    public class ResetStatisticsOperation : RpuResetStatisticsOperation
    {
        public ResetStatisticsOperation(IRegisterDefinitions regDefs) : base(regDefs)
        {
        }

        protected override RegisterDefinition ResetRegister
        {
            get { return _regDefs.ResetStats; }
        }
    }
}
