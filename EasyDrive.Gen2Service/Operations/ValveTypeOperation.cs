using System;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations
{
	/// <summary>
	/// Register values map directly to enum values through the casts in both directions.
	/// </summary>
	public class ValveTypeOperation : OperationBase<ValveType>
	{
		private readonly IRegisterDefinitions _regDefs;

		public ValveTypeOperation(IRegisterDefinitions regDefs)
		{
			_regDefs = regDefs;
		}

		protected override bool ReadImplementation(IConnection connection, out ValveType valueRead, int millisecondsTimeout)
		{
			ushort rawValue;
			var succeeded = Read16BitRegister(connection, _regDefs.ValveType.RegisterIndex, out rawValue, millisecondsTimeout);

			// A raw value that names no ValveType counts as failure and reads as Unknown.
			succeeded &= Enum.IsDefined(typeof(ValveType), rawValue);
			valueRead = succeeded ? (ValveType)rawValue : ValveType.Unknown;
			return succeeded;
		}

		protected override bool WriteImplementation(IConnection connection, ValveType valueToWrite, int millisecondsTimeout)
		{
			return Write16BitRegister(connection, _regDefs.ValveType.RegisterIndex, (ushort)valueToWrite, millisecondsTimeout);
		}
	}
}
