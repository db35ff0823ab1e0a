/*
 * Reads and writes the RPU's serial Modbus settings as five consecutive registers, starting at the
 * RPU address register: address, baud code, parity code, stop bits and byte order. A write encodes
 * the settings and sends them in one block. Only after that write succeeds are the settings saved
 * through the settings service, which keeps the serial port it already stored. A read decodes the
 * same five registers into a new settings object. Baud and parity codes are converted both ways by
 * paired switch methods, and any value outside their tables throws ArgumentOutOfRangeException.
 */
using System;
using System.IO.Ports;
using EasyDrive.Gen2Service.Utils;
using EasyDrive.Modbus;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations
{
    public class RpuModbusConnectionSettingsOperation : OperationBase<ModbusConnectionSettings>
    {
        private readonly IRegisterDefinitions _regDefs;
        public RpuModbusConnectionSettingsOperation(IRegisterDefinitions regDefs, ModbusSerialSettingsService settingsService)
        {
            _regDefs = regDefs;
            SettingsService = settingsService;
        }

        protected override bool WriteImplementation(IConnection connection, ModbusConnectionSettings newSettings, int millisecondsTimeout)
        {
            bool success = false;
            ushort[] dataToWrite = GetGen2ConnectionData(newSettings);
            success = WriteMultipleRegisters(connection, _regDefs.RpuAddress.RegisterIndex, dataToWrite, millisecondsTimeout);
            if (success)
            {
                // The device registers hold no serial port, so the stored port is copied into
                // newSettings before saving. This overwrites the caller's own SerialPort value on
                // the object it passed in.
                newSettings.SerialPort = SettingsService.GetConnectionSettings().SerialPort;				
                SettingsService.SaveConnectionSettings(newSettings);
            }
            return success;
        }

        private ushort[] GetGen2ConnectionData(ModbusConnectionSettings newSettings)
        {
            // The order must match the layout that ReadImplementation reads back. Stop bits and
            // byte order are sent as raw enum values. Encoding runs before any write, so an
            // unsupported rate such as 115200 throws and nothing is sent.
            ushort[] dataToWrite = new ushort[]
                {
                    newSettings.Address,
                    EncodeBaudRate(newSettings.BaudRate),
                    EncodeParity(newSettings.Parity),
                    (ushort)newSettings.StopBits,
                    (ushort)newSettings.ByteOrder,
                };
            return dataToWrite;
        }

        protected override bool ReadImplementation(IConnection connection, out ModbusConnectionSettings settings,
                                                  int millisecondsTimeout)
        {
            settings = null;
            ushort[] dataRead;
            ushort numRegistersToRead = 5;
            bool success = ReadMultiple16BitRegisters(connection, _regDefs.RpuAddress.RegisterIndex, numRegistersToRead,
                                                      out dataRead, millisecondsTimeout);
            if (success)
            {
                // Indices 0 to 4 mirror the write order. Stop bits and byte order are cast
                // straight from the register values, while an unknown baud or parity code makes
                // the decode methods throw.
                settings = new ModbusConnectionSettings
                    {
                        Address = dataRead[0],
                        BaudRate = DecodeBaudRate(dataRead[1]),
                        Parity = DecodeParity(dataRead[2]),
                        StopBits = (StopBits) dataRead[3],
                        ByteOrder = (Endian) dataRead[4],
                    };
            }
            return success;
        }

        /// <summary>
        /// Baud rates map to small codes: 4800 gives 4, 9600 gives 5, 19200 gives 6 and 38400 gives
        /// 7. Any other rate throws.
        /// </summary>
        private ushort EncodeBaudRate(int baudRate)
        {
            switch (baudRate)
            {
                case 4800:
                    return 4;
                case 9600:
                    return 5;
                case 19200:
                    return 6;
                case 38400:
                    return 7;
            }
            throw new ArgumentOutOfRangeException("baudRate", baudRate, null);
        }

        /// <summary>
        /// This is the inverse of EncodeBaudRate, so for example code 6 gives 19200. Codes outside
        /// 4 to 7 throw.
        /// </summary>
        private ushort DecodeBaudRate(int baudRate)
        {
            switch (baudRate)
            {
                case 4:
                    return 4800;
                case 5:
                    return 9600;
                case 6:
                    return 19200;
                case 7:
                    return 38400;
            }
            throw new ArgumentOutOfRangeException("baudRate", baudRate, null);
        }

        /// <summary>
        /// The device codes run opposite to these three enum members: Even is 0, Odd is 1 and None
        /// is 2. Mark and Space throw.
        /// </summary>
        public ushort EncodeParity(Parity parity)
        {
            switch (parity)
            {
                case Parity.None:
                    return 2;
                case Parity.Odd:
                    return 1;
                case Parity.Even:
                    return 0;
            }
            throw new ArgumentOutOfRangeException("parity", parity, null);
        }

        /// <summary>
        /// This is the inverse of EncodeParity, so a read of 2 gives Parity.None.
        /// </summary>
        public Parity DecodeParity(int parity)
        {
            switch (parity)
            {
                case 2:
                    return Parity.None;
                case 1:
                    return Parity.Odd;
                case 0:
                    return Parity.Even;
            }
            throw new ArgumentOutOfRangeException("parity", parity, null);
        }

		/// <summary>
		/// The constructor sets this, and it is used both to read the current serial port and to
		/// save the settings after a successful write.
		/// </summary>
		public ModbusSerialSettingsService SettingsService { get; set; }
    }
}
