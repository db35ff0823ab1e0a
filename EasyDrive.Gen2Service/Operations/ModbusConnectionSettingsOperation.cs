/*
 * Reads and writes a valve's Modbus connection settings as one block of consecutive registers that
 * starts at the Address register. The block is three registers for Gen1 register definitions and
 * five for any others. The encode and decode helpers translate between the settings object and the
 * register codes. After a successful write, the settings are also saved through SettingsService,
 * with the serial port taken from what is already saved.
 */
using EasyDrive.Gen2Service.Utils;
using EasyDrive.Modbus;
using AlsaVel.Protocol.Modbus;
using System;
using Unity;
using System.IO.Ports;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations
{
	public class ModbusConnectionSettingsOperation : OperationBase<ModbusConnectionSettings>
	{
		private readonly IRegisterDefinitions _regDefs;
		public ModbusSerialSettingsService SettingsService { get; set; }

		public ModbusConnectionSettingsOperation(IRegisterDefinitions regDefs, ModbusSerialSettingsService settingsService)
		{
			_regDefs = regDefs;
			SettingsService = settingsService;
		}


		protected override bool WriteImplementation(IConnection connection, ModbusConnectionSettings newSettings, int millisecondsTimeout) {

      // The Gen1 block holds address, baud and parity, and other generations add stop bits and
      // byte order. An unsupported baud rate or parity throws here, before any register is
      // written.
      ushort[] regData = (_regDefs is Gen1RegisterDefinitions) ?  
        GetGen1ConnectionData(newSettings) : GetGen2ConnectionData(newSettings);

			bool success = WriteMultipleRegisters(connection, _regDefs.Address.RegisterIndex, regData, millisecondsTimeout);

      if (success) {

        // When we write the connection settings we don't want to overwrite
        // the value of the serial port, which is instead configured by the OS. 
        // I'm setting the port here because the ModbusConnectionSettings Applies
        // several other settings when you set the serial port and alternatly,
        // it doesn't apply when you set the other values
        newSettings.SerialPort = SettingsService.GetConnectionSettings().SerialPort;
        // Saving happens only after the device accepted the write, so a failed write leaves the
        // stored settings unchanged.
        SettingsService.SaveConnectionSettings(newSettings);
      }

			return success;
		}

    private ushort[] GetGen2ConnectionData(ModbusConnectionSettings newSettings) {
      // This register order must match what ReadImplementation unpacks: index 3 is stop bits and
      // index 4 is byte order, both sent as their raw enum values.
      var regData = new ushort[] { 
        // Address Register
				newSettings.Address,
        // Baud Register
				EncodeBaudRate(newSettings.BaudRate),
        // Parity Register
				EncodeParity(newSettings.Parity, false),
				// STOP BITS Register
				(ushort)newSettings.StopBits,
        // Addressing Scheme Register
        (ushort)newSettings.ByteOrder
      };

      return regData;
    }

    private ushort[] GetGen1ConnectionData(ModbusConnectionSettings newSettings) {
      var regData = new ushort[] { 
        // Address Register
				newSettings.Address,
        // Baud Register
				EncodeBaudRate(newSettings.BaudRate),
        // Parity Register
				EncodeParity(newSettings.Parity, true)
      };

      return regData;
    }

		protected override bool ReadImplementation(IConnection connection, out ModbusConnectionSettings settings, int millisecondsTimeout) {
			settings = null;
      ushort[] regData;
      bool isGen1 = _regDefs is Gen1RegisterDefinitions;
      // The count follows the write layout, with 3 registers for Gen1 and 5 otherwise.
      ushort registerCount =  (ushort)(isGen1 ? 3 : 5);
			bool success = ReadMultiple16BitRegisters(connection, _regDefs.Address.RegisterIndex, registerCount, 
        out regData, millisecondsTimeout);

			if (success) {
				// Gen1 devices have no stop-bit or byte-order registers, so those fields get fixed
				// values. The address keeps only the low byte of its register. An unknown baud or
				// parity code throws ArgumentOutOfRangeException instead of returning false.
				settings = new ModbusConnectionSettings {
					Address = (byte) regData[0],
					BaudRate = DecodeBaudRate(regData[1]),
					Parity = DecodeParity(regData[2], isGen1),
					StopBits = (isGen1) ? StopBits.One : (StopBits)regData[3],
					ByteOrder = (isGen1) ? Endian.BigEndianByte : (Endian)regData[4],
				};
			}

			return success;
		}

		private UInt16 EncodeBaudRate(int baudRate) {
			UInt16 encodedBaudRate;
			// Maps a baud rate to its register code: for example, 19200 becomes 6. Any other rate
			// throws, and DecodeBaudRate is the exact inverse.
			switch (baudRate) {
        // VDFS only accepts these baud rates
				case 4800: encodedBaudRate = 4; break;
				case 9600: encodedBaudRate = 5; break;
				case 19200: encodedBaudRate = 6; break;
				case 38400: encodedBaudRate = 7; break;
				default: throw new ArgumentOutOfRangeException("baudRate", baudRate, null);
			}
			return encodedBaudRate;
		}

		private UInt16 DecodeBaudRate(int baudRate) {
			UInt16 decodedBaudRate;
			switch (baudRate) {
				// VDFS only accepts these baud rates
				case 4: decodedBaudRate = 4800; break;
				case 5: decodedBaudRate = 9600; break;
				case 6: decodedBaudRate = 19200; break;
				case 7: decodedBaudRate = 38400; break;
				default: throw new ArgumentOutOfRangeException("baudRate", baudRate, null);
			}
			return decodedBaudRate;
		}

		public UInt16 EncodeParity(Parity parity, bool isGen1) {

		  // None is 2 on both generations, but Odd and Even swap codes: Odd is 0 on Gen1 and 1
		  // otherwise. Any other Parity value, such as Mark or Space, throws.
		  switch (parity) {
        case Parity.None: return 2;
        case Parity.Odd: return (UInt16)(isGen1 ? 0 : 1);
        case Parity.Even: return (UInt16)(isGen1 ? 1 : 0);
      }

			throw new ArgumentOutOfRangeException("parity", parity, null);
		}

    public Parity DecodeParity(int parity, bool isGen1) {

      // Inverse of EncodeParity: on Gen1, code 1 decodes to Even, and on other generations it
      // decodes to Odd.
      switch(parity) {
        case 2: return Parity.None;
        case 1: return (isGen1) ? Parity.Even : Parity.Odd;
        case 0: return (isGen1) ? Parity.Odd : Parity.Even;
      }

      throw new ArgumentOutOfRangeException("parity", parity, null);
    }
	}
}
