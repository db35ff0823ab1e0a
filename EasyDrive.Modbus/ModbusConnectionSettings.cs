/*
 * Holds the serial-link parameters, byte order and device address for one Modbus connection, and
 * formats them as a one-line summary. Property setters only store values and announce nothing. A
 * caller has to invoke RaiseSettingsChanged, which reports every property at once, so code that
 * changes several values can raise once afterwards. Clone gives a new object with the six stored
 * values and no subscribers attached.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using AlsaVel.Network;

namespace EasyDrive.Modbus
{
    public class ModbusConnectionSettings
    {
        /// <summary>
        /// Backing delegate for SettingsChanged. The explicit add and remove accessors combine
        /// handlers into it, and RaiseSettingsChanged invokes it directly.
        /// </summary>
        private PropertyChangedEventHandler _settingsChangedHandler;

        public event PropertyChangedEventHandler SettingsChanged
        {
            add { _settingsChangedHandler += value; }
            remove { _settingsChangedHandler -= value; }
        }

        private string _serialPort;

        public string SerialPort
        {
            get { return _serialPort; }
            set { _serialPort = value; }
        }

        private int _baudRate;

        public int BaudRate
        {
            get { return _baudRate; }
            set { _baudRate = value; }
        }

        private Parity _parity;

        public Parity Parity
        {
            get { return _parity; }
            set { _parity = value; }
        }

        private StopBits _stopBits;

        public StopBits StopBits
        {
            get { return _stopBits; }
            set { _stopBits = value; }
        }

         private Endian _byteOrder;
        
        public Endian ByteOrder
        {
            get { return _byteOrder; }
            set { _byteOrder = value; }
        }

        private ushort _address;

        public ushort Address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// Sends one PropertyChanged notification per property name, Description included because
        /// it is derived from the others. With no subscribers it does nothing.
        /// </summary>
        public void RaiseSettingsChanged()
        {
            if (_settingsChangedHandler != null)
            {
                _settingsChangedHandler(this, new PropertyChangedEventArgs("SerialPort"));
                _settingsChangedHandler(this, new PropertyChangedEventArgs("BaudRate"));
                _settingsChangedHandler(this, new PropertyChangedEventArgs("Parity"));
                _settingsChangedHandler(this, new PropertyChangedEventArgs("StopBits"));
                _settingsChangedHandler(this, new PropertyChangedEventArgs("ByteOrder"));
                _settingsChangedHandler(this, new PropertyChangedEventArgs("Address"));
                _settingsChangedHandler(this, new PropertyChangedEventArgs("Description"));
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object[])")]
        public string Description
        {
            get 
            {
                // Addresses 254 and 252 are left out of the summary along with their trailing
                // comma. Parity shows as its first letter and StopBits as its numeric value. For
                // example, COM3, address 5, 19200 baud, Even, StopBits.One and Endian.Big give
                // "COM3: 5, 19200, E, 1, BIG", while address 254 with the same values gives "COM3:
                // 19200, E, 1, BIG".
                bool addrNotUsed = Address == 254 || Address == 252;
                return String.Format("{0}: {1}{6} {2}, {3}, {4}, {5}",
                    SerialPort, addrNotUsed ? "" : Address.ToString(), BaudRate,
                    Parity.ToString()[0], (int)StopBits, ByteOrder.ToString().ToUpper(),
                    addrNotUsed ? "" : ",");
            }
        }

        public ModbusConnectionSettings Clone()
        {
            return new ModbusConnectionSettings
                       {
                           SerialPort = SerialPort,
                           BaudRate = BaudRate,
                           Parity = Parity,
                           StopBits = StopBits,
                           ByteOrder = ByteOrder,
                           Address = Address
                       };
        }
    }
}
