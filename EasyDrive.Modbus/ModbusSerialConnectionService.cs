/*
 * Keeps an observable list of available serial ports current and opens Modbus RS-485 connections
 * from the saved settings. The constructor runs one port scan synchronously, then starts a
 * background task that rescans every 2.5 seconds until Stop or Dispose cancels the shared token.
 * Each scan queries Network under a lock, and background scans apply their list changes through
 * the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlsaVel.Network.Serial.ModbusRs485;
using AlsaVel.Utils;
using AlsaVel.Utils.Wpf;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Modbus
{
    public class ModbusSerialConnectionService : IDisposable
    {
        private readonly ModbusSerialSettingsService _settingsService;
        public IEnumerable<int> AvailableBaudRates
        {
            get
            {
                // A new list is built on every read, so changes made to a returned list are not
                // kept.
                return new List<int>() { 4800, 9600, 19200, 38400 };
            }
        }

        public readonly System.IO.Ports.Parity[] AvailableParities = new[] { System.IO.Ports.Parity.Even, System.IO.Ports.Parity.Odd, System.IO.Ports.Parity.None };
        public readonly System.IO.Ports.StopBits[] AvailableStopBits = new[] { System.IO.Ports.StopBits.One, System.IO.Ports.StopBits.Two };

        private INetwork _network;       
        private Task _pollSerialPortsTask;
        private readonly IDispatcher _dispatcher;
        private CancellationTokenSource _cts;
        private readonly object _serialPortDiscoveryLock = new object();

        public ModbusSerialConnectionService(ModbusSerialSettingsService settingsService)
        {
            _settingsService = settingsService;
           
            _dispatcher = DispatcherFactory.GetDispatcher();
            _cts = new CancellationTokenSource();

            // This first scan runs on the calling thread, applies its changes directly and returns
            // after one pass. Any exception it throws escapes the constructor, because the catch
            // filter only covers background scans.
            MonitorAvailableSerialPorts(true);
           
            _pollSerialPortsTask = new Task(() => MonitorAvailableSerialPorts(), _cts.Token);
            _pollSerialPortsTask.Start();
        }

        private ObservableCollection<Port> _availableSerialPorts;

        public ObservableCollection<Port> AvailableSerialPorts
        {
            get { return _availableSerialPorts; }
            set { _availableSerialPorts = value; }
        }  

        private void MonitorAvailableSerialPorts(bool onGuiThread = false)
        {
            // The property is settable, so a null list is recreated before the first diff is
            // taken.
            if (this.AvailableSerialPorts == null)
                AvailableSerialPorts = new ObservableCollection<Port>();

            // The token is checked only at the top of each pass, so after Stop a background loop
            // may still finish a scan and sleep up to 2500 ms before it exits.
            while (!_cts.Token.IsCancellationRequested)
            {
                try
                {
                    List<Port> ports;

                    lock (_serialPortDiscoveryLock)
                    {
                        var networkPorts = Network.GetPorts();
                        ports = networkPorts.DiscoverPorts().Ports.Values.ToList();
                    }

                    // Differences are computed against the current list, on the thread that updates
                    // it, so only changed entries are removed or added, rather than clearing and
                    // rebuilding the bound collection.
                    Action updatePortList = () => UpdatePortList(AvailableSerialPorts.Except(ports).ToList(),
                        ports.Except(AvailableSerialPorts).ToList());

                    if (onGuiThread)
                        updatePortList();
                    else
                        _dispatcher.BeginInvoke(updatePortList);
                }
                // A failed scan in the background is logged and the next poll tries again.
                catch (Exception ex) when (!onGuiThread)
                {
                    Logger.Error(ex);
                }

                //Don't hammer the thread
                if (onGuiThread)
                    return;
                Thread.Sleep(2500);

            }
        }

        /// <summary>
        /// Ports are matched by Port equality in the Except calls and in Remove. An unchanged port
        /// keeps its existing object in the list, and only removed or new ports cause collection
        /// changes.
        /// </summary>
        private void UpdatePortList(List<Port> portsNoLongerAvailable, List<Port> newPorts)
        {
            foreach (var port in portsNoLongerAvailable)
                AvailableSerialPorts.Remove(port);
            foreach (var port in newPorts)
                AvailableSerialPorts.Add(port);
        }

        public INetwork Network
        {
            // The network is created lazily on first read. The constructor's first scan already
            // reads it, so a network assigned afterwards takes effect from the next scan or
            // connection.
            get { return _network ?? (_network = new ModbusRs485Network()); }
            set { _network = value; }
        }

        /// <summary>
        /// Opens a connection to the device the saved settings name; the caller disposes it.
        /// </summary>
        public IConnection OpenRs485SerialConnection()
        {
            var settings = _settingsService.GetConnectionSettings();
            // The ushort address is narrowed to a byte, so only the low eight bits reach the
            // device address; for example, 300 becomes 44.
            var address = new ModbusRs485Address(settings.SerialPort, settings.BaudRate, settings.Parity,
                settings.StopBits, (byte) settings.Address);
            // The settings are fetched on every call, so a saved change applies to the next
            // connection opened.
            return Network.Connect(address, new ModbusProtocolSettings(settings.ByteOrder));
        }

        public void Stop()
        {
            _cts.Cancel();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
