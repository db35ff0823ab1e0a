/*
 * Reads and writes the close direction as one 16-bit register, looking up the register index in
 * the register definitions on every access.
 */
using AlsaVel.Network;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations
{
	public class CloseDirectionOperation : OperationBase<CloseDirection>
	{
		private readonly IRegisterDefinitions _regDefs;

		private ushort _registerIndex => _regDefs.CloseDirection.RegisterIndex;

		public CloseDirectionOperation(IRegisterDefinitions regDefs)
		{
			_regDefs = regDefs;
		}

		protected override bool ReadImplementation(IConnection connection, out CloseDirection valueRead, int millsecondsTimeout)
		{
			valueRead = CloseDirection.CW;

			ushort rawValue;
			var succeeded = Read16BitRegister(connection, _registerIndex, out rawValue, millsecondsTimeout);

			if (!succeeded)
				return false;

			// Only raw values 0 and 1 are accepted. Any other value, for example 2, fails and
			// reports (CloseDirection)0.
			succeeded &= rawValue == 0 || rawValue == 1;
			valueRead = (CloseDirection)(succeeded ? rawValue : 0);

			return succeeded;
		}

		protected override bool WriteImplementation(IConnection connection, CloseDirection valueToWrite, int millsecondsTimeout)
		{
			// The enum's numeric value is written as is.
			return Write16BitRegister(connection, _registerIndex, (ushort)valueToWrite, millsecondsTimeout);
		}
	}
}
