/*
 * Loads, saves and resets the Modbus connection settings, keeping one shared
 * ModbusConnectionSettings instance in step with the ModbusSettings.Default store.
 * GetConnectionSettings fills that instance from the store on first use and replaces out-of-range
 * enum values with defaults. SaveConnectionSettings writes the store first, then updates the
 * shared instance and raises its notification. All three methods share one lock, and
 * ResetFactoryDefaults re-enters it through the other two.
 */
using System;
using AlsaVel.Utils;
using AlsaVel.Network;

namespace EasyDrive.Modbus
{
    public class ModbusSerialSettingsService
    {
        private readonly object _lockObject = new object();
        private ModbusConnectionSettings _connectionSettings;

        public void SaveConnectionSettings(ModbusConnectionSettings settingsToSave)
        {
            lock (_lockObject)
            {
                // settingsToSave must not be null. Its enum values are stored as integers, which
                // GetConnectionSettings checks against the enum types when it reads them back.
                ModbusSettings.Default.Address = settingsToSave.Address;
                ModbusSettings.Default.BaudRate= settingsToSave.BaudRate;
                ModbusSettings.Default.ByteOrder = (int)settingsToSave.ByteOrder;
                ModbusSettings.Default.Parity = (int)settingsToSave.Parity;
                ModbusSettings.Default.SerialPort = settingsToSave.SerialPort;
                ModbusSettings.Default.StopBits = (int)settingsToSave.StopBits;
               
                ModbusSettings.Default.Save();

                // With nothing cached, the passed object itself becomes the shared instance, so
                // later edits the caller makes to it also change the shared settings.
                if (_connectionSettings == null)
                    _connectionSettings = settingsToSave;

                else if (!ReferenceEquals(settingsToSave, _connectionSettings))
                {
                    // A different object is copied field by field into the shared instance rather
                    // than replacing it, so handlers already attached to SettingsChanged stay
                    // attached.
                    _connectionSettings.Address = settingsToSave.Address;
                    _connectionSettings.BaudRate = settingsToSave.BaudRate;
                    _connectionSettings.StopBits = settingsToSave.StopBits;
                    _connectionSettings.Parity = settingsToSave.Parity;
                    _connectionSettings.ByteOrder = settingsToSave.ByteOrder;
                    _connectionSettings.SerialPort = settingsToSave.SerialPort;
                }

                _connectionSettings.RaiseSettingsChanged();
            }
        }

        public virtual ModbusConnectionSettings GetConnectionSettings()
        {
            lock (_lockObject)
            {
                if (_connectionSettings == null)
                {
                    _connectionSettings = new ModbusConnectionSettings();

                    // Compared against a fresh instance, whose values are 0, null and 0, before
                    // the 254 remap below, so a stored address of 254 still counts as a
                    // difference.
                    var raiseSettingsChanged = _connectionSettings.Address != ModbusSettings.Default.Address ||
                                               _connectionSettings.SerialPort != ModbusSettings.Default.SerialPort ||
                                               _connectionSettings.BaudRate != ModbusSettings.Default.BaudRate;


                    //For broadcasting, which is the default hence 252/254, return 1
                    if (ModbusSettings.Default.Address == 254)
                        ModbusSettings.Default.Address = 1;

                    // The remap changes only the in-memory store value here, and a later
                    // SaveConnectionSettings persists it. A stored 252 is kept as is.
                    _connectionSettings.Address = ModbusSettings.Default.Address;
                    _connectionSettings.SerialPort = ModbusSettings.Default.SerialPort;
                    _connectionSettings.BaudRate = ModbusSettings.Default.BaudRate;
                    
                    var originalStopBits = _connectionSettings.StopBits;
                    // Out-of-range values fall back to defaults: a stored StopBits of 2 becomes
                    // Two, while 7 is not defined and becomes One. Parity likewise falls back to
                    // Even and byte order to Big.
                    if (Enum.IsDefined(typeof(System.IO.Ports.StopBits), ModbusSettings.Default.StopBits))
                        _connectionSettings.StopBits = (System.IO.Ports.StopBits)ModbusSettings.Default.StopBits;
                    else
                        _connectionSettings.StopBits = System.IO.Ports.StopBits.One;

                    // An event is raised when any of the stored values differs from the defaults.
                    raiseSettingsChanged = raiseSettingsChanged || originalStopBits != _connectionSettings.StopBits;

                    var originalByteOrder = _connectionSettings.ByteOrder;
                    if (Enum.IsDefined(typeof(Endian), ModbusSettings.Default.ByteOrder))
                        _connectionSettings.ByteOrder = (Endian)ModbusSettings.Default.ByteOrder;
                    else
                        _connectionSettings.ByteOrder = Endian.Big;

                    raiseSettingsChanged = raiseSettingsChanged || originalByteOrder != _connectionSettings.ByteOrder;

                    var originalParity = _connectionSettings.Parity;
                    if (Enum.IsDefined(typeof(System.IO.Ports.Parity), ModbusSettings.Default.Parity))
                        _connectionSettings.Parity = (System.IO.Ports.Parity)ModbusSettings.Default.Parity;
                    else
                        _connectionSettings.Parity = System.IO.Ports.Parity.Even;

                    raiseSettingsChanged = raiseSettingsChanged || originalParity != _connectionSettings.Parity;
                    if (raiseSettingsChanged)
                        _connectionSettings.RaiseSettingsChanged();
                   
                }
                return _connectionSettings;
            }
        }

        public void ResetFactoryDefaults()
        {
            // GetConnectionSettings reloads only when nothing is cached, so the reset defaults are
            // loaded into a fresh instance and then copied into the shared one, if there is one.
            lock (_lockObject)
            {
                ModbusSettings.Default.Reset();
                var connectionSettings = _connectionSettings;
                _connectionSettings = null;
                // The lock is re-entrant for the same thread, so the nested GetConnectionSettings
                // and SaveConnectionSettings calls take it again without blocking.
                var defaults = this.GetConnectionSettings();
                // If nothing was cached before the reset, the freshly loaded instance simply
                // becomes the shared one and the store is not saved.
                if (connectionSettings == null) return;
                _connectionSettings = connectionSettings;
                // Copies the reset values into the original shared instance, persists them and
                // raises its notification. Because GetConnectionSettings remaps 254 to 1, a reset
                // store holding 254 is saved back as 1.
                SaveConnectionSettings(defaults);
            }
        }
    }
}
