using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// The actuator's factory-defaults reset: the RPU's operation on the actuator's register.
    /// </summary>
    public class ResetFactoryDefaultsOperation : RpuResetFactoryDefaultsOperation
    {
        public ResetFactoryDefaultsOperation(IRegisterDefinitions regDefs) : base(regDefs)
        {
        }

        protected override RegisterDefinition ResetRegister
        {
            get { return _regDefs.ResetFactoryDefaults; }
        }
    }
}
