using System;
using System.IO.Ports;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.ViewModels;
using EasyDrive.Modbus;

namespace EasyDrive.Tests
{
    /// <summary>
    /// The program's Modbus classes, joined as App.cs joins them, on the line of a valve stand-in.
    /// </summary>
    sealed class ValveLine : IDisposable
    {
        public readonly ValveStandIn.Valve Valve;
        public readonly ModbusSerialSettingsService SettingsService = new ModbusSerialSettingsService();
        public readonly ModbusSerialConnectionService ConnectionService;
        public readonly ModbusDataAccess DataAccess = new ModbusDataAccess();
        public readonly UserMessageService UserMessageService = new UserMessageService(new UserMessageViewModel());
        public readonly OperationFactory Operations;
        public readonly RpuOperationFactory RpuOperations;

        public ValveLine(ValveStandIn.Valve valve, Endian byteOrder = Endian.BigEndian)
        {
            Valve = valve;
            // The settings are saved before the connection service is built, so it starts with
            // settings that already point at the valve.
            Connect(valve.SlaveAddress, byteOrder);
            ConnectionService = new ModbusSerialConnectionService(SettingsService);
            Operations = new OperationFactory(DataAccess, ConnectionService, UserMessageService) { ConnectedValveGen = Gen.Gen2 };
            RpuOperations = new RpuOperationFactory(DataAccess, ConnectionService, UserMessageService);
        }

        /// <summary>
        /// Saves the settings that point the program at the device with this address.
        /// </summary>
        public void Connect(ushort address, Endian byteOrder = Endian.BigEndian)
        {
            // The line settings are fixed at 19200 baud, even parity and one stop bit, the same as
            // the factory defaults. Only the address and byte order change.
            SettingsService.SaveConnectionSettings(new ModbusConnectionSettings
            {
                SerialPort = Valve.PortName, Address = address, BaudRate = 19200, Parity = Parity.Even,
                StopBits = StopBits.One, ByteOrder = byteOrder
            });
        }

        public void Dispose()
        {
            ConnectionService.Dispose();
            Valve.Dispose();
        }
    }
}
