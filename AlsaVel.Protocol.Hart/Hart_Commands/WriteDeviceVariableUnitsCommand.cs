/*
 * Binds the Write Device Variable Units request and response types to
 * Command.WriteDeviceVariableUnits; the class adds nothing beyond its constructor.
 */
using System.CodeDom.Compiler;
using AlsaVel.Protocol.Hart;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    //------ Command 53: Write Device Variable Units ---------------------------
    internal class WriteDeviceVariableUnitsCommand :
        HartBaseCommand<WriteDeviceVariableUnitsRequest, WriteDeviceVariableUnitsResponse>
    {
        #region Constructors

        public WriteDeviceVariableUnitsCommand()
            : base(Command.WriteDeviceVariableUnits, true)
        { }

        #endregion
    }
}
