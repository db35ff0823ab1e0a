/*
 * Reads the RPU boot revision as four consecutive registers, starting at the RPU boot major
 * revision register, and joins them with dots. It works like ReadBootVersionOperation but starts
 * from a different register.
 */
using System.Linq;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations
{
    public class RpuReadBootVersionOperation : OperationBase<string>
    {
        private readonly IRegisterDefinitions _regDefs;

        public RpuReadBootVersionOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        protected override bool ReadImplementation(IConnection connection, out string version, int millsecondsTimeout)
        {
            version = "";
            ushort[] dataRead;
            bool success = ReadMultiple16BitRegisters(connection, _regDefs.RpuBootMajorRev.RegisterIndex, 4, out dataRead, millsecondsTimeout);
            if (!success)
                return false;
            version = string.Join(".", dataRead);
            return true;
        }
    }
}
