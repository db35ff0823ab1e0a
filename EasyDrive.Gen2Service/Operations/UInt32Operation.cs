/*
 * Serves as the base for operations on an unscaled 32-bit value that is held in two consecutive
 * 16-bit registers starting at one register index.
 */
using System;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
	public class UInt32Operation : OperationBase<UInt32> {
		private readonly UInt16 _registerToRead;

		public UInt32Operation(UInt16 registertoRead) {
			_registerToRead = registertoRead;
		}

		public UInt32Operation(RegisterDefinition registerDefinition) {
			_registerToRead = registerDefinition.RegisterIndex;
		}

		protected override bool ReadImplementation(IConnection connection, out UInt32 value, int millisecondsTimeout) {
			return Read32BitRegister(connection, _registerToRead, out value, millisecondsTimeout);
		}

		protected override bool WriteImplementation(IConnection connection, UInt32 value, int millisecondsTimeout) {
			var dataArray = new ushort[2];
			// The high word goes to the first register: for example, 0x00012345 is written as
			// [0x0001, 0x2345].
			dataArray[0] = (UInt16)((value      & 0xFFFF0000)>>16);
			dataArray[1] = (UInt16)( value      & 0x0000FFFF);
			return WriteMultipleRegisters(connection, _registerToRead, dataArray, millisecondsTimeout);
		}
	}
}
