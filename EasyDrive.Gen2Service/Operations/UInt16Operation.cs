/*
 * Serves as the base for single-register operations: it reads or writes one 16-bit register and
 * converts between the raw register value and a decimal real-world value using a scale factor. The
 * register index and the factor come either from a RegisterDefinition or directly from the caller,
 * with a default factor of 1.
 */
using System;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
	public class UInt16Operation : OperationBase<decimal> {
		private readonly UInt16 _register;
		private readonly decimal _registerToRealWorldScaleFactor = 1;

		public UInt16Operation(UInt16 registertoRead, decimal registerToRealWorldScaleFactor = 1 ) {
			_register = registertoRead;
			_registerToRealWorldScaleFactor = registerToRealWorldScaleFactor;
		}

		public UInt16Operation(RegisterDefinition registerDefinition) {
			_register = registerDefinition.RegisterIndex;
			_registerToRealWorldScaleFactor = registerDefinition.RegisterToRealWorldScaleFactor;
		}

		protected override bool ReadImplementation(IConnection connection, out decimal value, int millisecondsTimeout) {
			value = 0;

			UInt16 readValue;
			// A failed read is retried once, and false is returned only after two failures in a
			// row, with value left at 0.
			if (!Read16BitRegister(connection, _register, out readValue, millisecondsTimeout)) {
				if (!Read16BitRegister(connection, _register, out readValue, millisecondsTimeout)) {
					return false;
				}
			}
			// A raw value of 455 with a scale factor of 0.1 gives 45.5.
			value = readValue * _registerToRealWorldScaleFactor;
			return true;
		}

		protected override bool WriteImplementation(IConnection connection, decimal value, int millisecondsTimeout) {
			// Inverse of the read scaling: 45.5 / 0.1 gives 455. The cast to UInt16 drops any
			// fraction and throws OverflowException for results outside 0 to 65535, and a zero
			// scale factor throws DivideByZeroException.
			UInt16 registerValue = (UInt16)(value / _registerToRealWorldScaleFactor);
			return Write16BitRegister(connection, _register, registerValue, millisecondsTimeout);
		}
	}
}
