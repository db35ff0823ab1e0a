/*
 * Reads four consecutive 16-bit registers, starting at the boot major register, and returns them
 * as one dotted version string. If the read fails, it returns false and the version is an empty
 * string.
 */
using System.Linq;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations
{
    public class ReadBootVersionOperation : OperationBase<string>
    {
        private readonly IRegisterDefinitions _regDefs;

        public ReadBootVersionOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }
        protected override bool ReadImplementation(IConnection connection, out string version, int millsecondsTimeout)
        {
            version = "";
            ushort[] dataRead;
            bool success = ReadMultiple16BitRegisters(connection, _regDefs.BootMajor.RegisterIndex, 4, out dataRead, millsecondsTimeout);
            if (!success)
                return false;
            version = string.Join(".", dataRead);
            return true;
        }
    }
}
