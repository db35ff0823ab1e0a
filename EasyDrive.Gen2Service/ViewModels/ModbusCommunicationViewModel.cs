/*
 * Holds the Modbus serial connection settings shown in the connection panel and reports connection
 * state for the valve controller and the RPU. The settings properties read and write a
 * ModbusConnectionSettings object fetched once from the settings service. ReadTestRegisters saves
 * that object, then asks the valve connect service to connect with the active settings. Connection
 * state comes in through that service's Connected and PropertyChanged events. Flags such as
 * ConnectedToGen1, DevicesVisible and the concise status strings are computed on each read, so
 * every setter that feeds them also raises their names. The DataInvalidator and the
 * RpuDataInvalidator each clear their own success flag independently.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;
using AlsaVel.Utils.Wpf;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Windows.Input;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Modbus;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class ModbusCommunicationViewModel : INotifyPropertyChanged, IDataInvalidatorClient, IRpuDataInvalidatorClient
    {
        /// <summary>
        /// The one settings object behind BaudRate, Parity, StopBits, ByteOrder, Address,
        /// Description and the port name; SaveSettings persists this same instance.
        /// </summary>
        private readonly ModbusConnectionSettings _model;
        private readonly ModbusSerialSettingsService _modbusSerialSettingsService;
        private readonly ValveConnectService _valveConnectService;
        private readonly PreferencesViewModel _preferencesViewModel;

        /// <summary>
        /// Gets and sets an indicator of whether the Modbus Panel should be visible to the user.
        /// </summary>
        private bool _visible;
        public bool Visible
        {
            // The setter is private, so only the Show and Hide commands change this.
            get { return _visible; }
            private set
            {
                if (_visible == value) return;
                _visible = value;
                OnPropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Command to show the Modbus connection panel.
        /// </summary>
        public ICommand ShowManualConnectCommand
        {
            // A new command is built on each read, and it runs ShowManualConnect through
            // WrapWithAsync.WrapAndStart.
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(ShowManualConnect)); }
        }

        /// <summary>
        /// Command to hide the Modbus connection panel.
        /// </summary>
        public ICommand HideManualConnectCommand
        {
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(HideManualConnect)); }
        }

        private void ShowManualConnect()
        {
            Visible = true;
            // Opening the panel also cancels any autoconnect on the valve connect service; hiding
            // it does not restart it.
            _valveConnectService.CancelAutoconnect();
        }

        private void HideManualConnect()
        {
            Visible = false;
        }

        public ModbusCommunicationViewModel(ModbusSerialSettingsService modbusSerialService, ModbusSerialConnectionService connectionService, 
            ValveConnectService valveConnectService, DataInvalidator dataInvalidator, RpuDataInvalidator rpuDataInvalidator, PreferencesViewModel preferencesViewModel)
        {
            _modbusSerialSettingsService = modbusSerialService;
            _valveConnectService = valveConnectService;
            _preferencesViewModel = preferencesViewModel;
            // Fetched first, because the SerialPort lookup and the SettingsChanged subscription
            // below both use it.
            _model = _modbusSerialSettingsService.GetConnectionSettings();
            // The RPU status starts out as failed, while CommunicationStatus stays null until
            // ReadTestRegisters runs.
            RpuCommunicationStatus = strings.CommunicationFailed;
            dataInvalidator.Register(this);
            rpuDataInvalidator.Register(this);
            _valveConnectService.Connected += () =>
            {
                // The generation is copied before the success flags, because ConnectedToGen1 and
                // ConnectedToGen2 read both.
                ConnectedValveGen = valveConnectService.ConnectedValveGen;
                ConnectionSuccess = _valveConnectService.IsControllerConnected;
                RpuConnectionSuccess = _valveConnectService.IsRpuConnected;
                // Exactly one selection is made, or none, with Gen2 ahead of the RPU and the RPU
                // ahead of Gen1. For example, with both an RPU and a Gen1 valve connected, only
                // SelectedRpu is true.
                if (ConnectedToGen2) { SelectedGen2 = true; SelectedGen1 = false; SelectedRpu = false; }
                else if (ConnectedToRpu) { SelectedGen2 = false; SelectedGen1 = false; SelectedRpu = true; }
                else if (ConnectedToGen1) { SelectedGen2 = false; SelectedGen1 = true; SelectedRpu = false; }
                else { SelectedGen2 = false; SelectedGen1 = false; SelectedRpu = false; }
            };
            
            // Baud rates are copied into a fixed list, while the port collection is shared with
            // the connection service, so ports that appear or vanish later show up here.
            AvailableBaudRates = connectionService.AvailableBaudRates.ToList();
            AvailableSerialPorts = connectionService.AvailableSerialPorts;

            SerialPort = AvailableSerialPorts.FirstOrDefault(port => port.PortName == _model.SerialPort);

            ReadTestRegistersAsyncCommand = new DelegateCommand(ReadTestRegistersAsync);

            // Initial state is read once here; after that, the PropertyChanged handler below keeps
            // it in step.
            ConnectionSuccess = _valveConnectService.IsControllerConnected;
            RpuConnectionSuccess = _valveConnectService.IsRpuConnected;
            // The model's own property name is relayed, and Description is raised on every
            // settings change because it is read from the model and has no notice of its own here.
            _model.SettingsChanged += (sender, args) =>
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(args.PropertyName));
                    PropertyChanged(this, new PropertyChangedEventArgs("Description"));
                }                
            };

            // Any change on the service refreshes all three values; the equality guards in the
            // setters keep unchanged values silent.
            _valveConnectService.PropertyChanged += (sender, args) =>
            {
                ConnectionSuccess = _valveConnectService.IsControllerConnected;
                RpuConnectionSuccess = _valveConnectService.IsRpuConnected;
                Connecting = _valveConnectService.Connecting;
            };

            // SerialPort reads the list, so a port of the stored name coming or going changes it
            // without its setter running.
            AvailableSerialPorts.CollectionChanged += (sender, args) => 
            { if (!String.IsNullOrEmpty(_model.SerialPort)) { OnPropertyChanged("EnableButtons"); OnPropertyChanged("SerialPort"); } };
        }

        private Gen _connectedValveGen;
        public Gen ConnectedValveGen
        {
            get { return _connectedValveGen; }
            set
            {
                if (_connectedValveGen == value) return;
                // Every property that reads the generation is raised here, since none of them
                // store it.
                _connectedValveGen = value;
                OnPropertyChanged("ConnectedValveGenString");
                OnPropertyChanged("ConnectedToGen1");
                OnPropertyChanged("DevicesVisible");
                OnPropertyChanged("ConnectedToGen2");
                OnPropertyChanged("CommunicationStatusConcise");
                OnPropertyChanged("ConnectedValveGen");
            }
        }

        public string ConnectedValveGenString
        {
            // Any generation other than Gen1 shows the Gen2 text.
            get { return ConnectedValveGen == Gen.Gen1 ? Properties.Gen2ServiceResources.ModbusCommunicationViewModel_ConnectedValveGenString_Gen1 : Properties.Gen2ServiceResources.ModbusCommunicationViewModel_ConnectedValveGenString_Gen2;}
        }

        public bool ConnectedToGen1
        {
            get { return ConnectionSuccess && ConnectedValveGen == Gen.Gen1; }
        }

        public bool ConnectedToGen2
        {
            get { return ConnectionSuccess && ConnectedValveGen == Gen.Gen2; }
        }

        public bool ConnectedToRpu
        {
            get { return RpuConnectionSuccess; }
        }

        public bool DevicesVisible
        {
            // True if the controller is connected as Gen1 or Gen2, or if the RPU is connected.
            get { return ConnectedToGen1 || ConnectedToGen2 || ConnectedToRpu; }
        }

        private bool _selectedGen1;
        public bool SelectedGen1
        {
            get { return _selectedGen1;}
            set
            {
                if (_selectedGen1 == value) return;
                _selectedGen1 = value;
                OnPropertyChanged("SelectedGen1");
            }
        }

        private bool _selectedGen2;
        public bool SelectedGen2
        {
            get { return _selectedGen2; }
            set
            {
                if (_selectedGen2 == value) return;
                _selectedGen2 = value;
                OnPropertyChanged("SelectedGen2");
            }
        }

        private bool _selectedRpu;
        public bool SelectedRpu
        {
            get { return _selectedRpu; }
            set
            {
                if (_selectedRpu == value) return;
                _selectedRpu = value;
                OnPropertyChanged("SelectedRpu");
            }
        }
        
        public Port SerialPort
        {
            // There is no field here, because the port is stored by name in the model. If the
            // stored name, for example "COM3", is not in the list, this returns null and
            // EnableButtons turns false.
            get { return AvailableSerialPorts.FirstOrDefault(p => p.PortName == _model.SerialPort); }
            set
            {
                if (SerialPort == value) return;
                // Clearing the selection stores an empty name, not null.
                var portName = (value == null) ? "" : value.PortName;
                _model.SerialPort = portName;
                OnPropertyChanged("EnableButtons");
                OnPropertyChanged("SerialPort");
            }
        }

        public int BaudRate
        {
            get { return _model.BaudRate; }
            set
            {
                if (BaudRate == value) return;
                _model.BaudRate = value;
                OnPropertyChanged("BaudRate");
            }
        }

        public Parity Parity
        {
            get { return _model.Parity; }
            set
            {
                if (Parity == value) return;
                _model.Parity = value;
                OnPropertyChanged("Parity");
            }
        }

        public StopBits StopBits
        {
            get { return _model.StopBits; }
            set
            {
                if (StopBits == value) return;
                _model.StopBits = value;
                OnPropertyChanged("StopBits");
            }
        }

        public Endian ByteOrder
        {
            get { return _model.ByteOrder; }
            set
            {
                if (ByteOrder == value) return;
                _model.ByteOrder = value;
                OnPropertyChanged("ByteOrder");
            }
        }

        public int Address
        {
            get { return _model.Address; }
            set
            {
                if (Address == value) return;
                // The int from the binding is narrowed by a cast to ushort when stored in the
                // model.
                _model.Address = (ushort)value;
                OnPropertyChanged("Address");
            }
        }

        public String Description
        {
            get { return _model.Description; }
        }

        public IEnumerable<int> AvailableAddresses
        {
            // A shared list from ModbusProtocolSettings, not per-instance data.
            get { return ModbusProtocolSettings.AvailableAddresses; }
        }

        private List<int> _availableBaudRates;
        public List<int> AvailableBaudRates
        {
            get { return _availableBaudRates; }
            set
            {
                if (_availableBaudRates == value) return;
                _availableBaudRates = value;
                OnPropertyChanged("AvailableBaudRates");
            }
        }

        private ObservableCollection<Port> _availableSerialPorts;
        public ObservableCollection<Port> AvailableSerialPorts
        {
            get { return _availableSerialPorts; }
            // Set only in the constructor; it raises SerialPort and EnableButtons because both
            // read the list.
            private set
            {
                if (_availableSerialPorts == value) return;
                _availableSerialPorts = value;
                OnPropertyChanged("SerialPort");
                OnPropertyChanged("EnableButtons");
                OnPropertyChanged("AvailableSerialPorts");
            }
        }      
        
        private string _communicationStatus;
        public string CommunicationStatus
        {
            get { return _communicationStatus; }
            set
            {
                if (_communicationStatus == value) return;
                _communicationStatus = value;
                OnPropertyChanged("CommunicationStatus");
            }
        }

        private string _rpuCommunicationStatus;
        public string RpuCommunicationStatus
        {
            get { return _rpuCommunicationStatus; }
            set
            {
                if (_rpuCommunicationStatus == value) return;
                _rpuCommunicationStatus = value;
                OnPropertyChanged("RpuCommunicationStatus");
            }
        }

        private string _valveSerialNumber;
        public string ValveSerialNumber
        {
            get { return _valveSerialNumber; }
            set
            {
                if (_valveSerialNumber == value) return;
                _valveSerialNumber = value;
                OnPropertyChanged("ValveSerialNumber");
            }
        }

        public string CommunicationStatusConcise
        {
            // Connecting comes first: while it is true the text is "Connecting ... ". Otherwise
            // ConnectionSuccess and the generation pick the text; for example, false with Gen2
            // gives "Gen2 Not Connected".
            get { return !Connecting ? ConnectionSuccess ? (ConnectedValveGen == Gen.Gen1 ?
                "Gen1 Connected" :
                "Gen2 Connected") :
                (ConnectedValveGen == Gen.Gen1 ?
                "Gen1 Not Connected" :
                "Gen2 Not Connected")
                :
                "Connecting ... "; }
        }

        public string RpuCommunicationStatusConcise
        {
            get { return !Connecting ? RpuConnectionSuccess ? "RPU-100 Connected" : "RPU-100 Not Connected" : "RPU-100 Connecting... "; }
        }

        public bool EnableButtons
        {
            // Disabled while an attempt is running or when no listed port matches the stored name.
            get { return SerialPort != null && !Connecting; }
        }

        /// <summary>
        /// Vestige of the manual connection method.
        /// Method kept as a wrapper to avoid strong dependencies between the view and viewmodel.
        /// </summary>
        public async void ReadTestRegistersAsync()
        {
            // Returns to the caller at the first await, while ReadTestRegisters runs through
            // WrapWithAsync.WrapAndStart.
            await WrapWithAsync.WrapAndStart(ReadTestRegisters);
        }

        private bool _connecting;
        public bool Connecting
        {
            get { return _connecting; }
            set
            {
                // Set both by ReadTestRegisters and by the service's PropertyChanged handler, so
                // the last write wins.
                if (_connecting == value) return;
                _connecting = value;
                OnPropertyChanged("CommunicationStatusConcise");
                OnPropertyChanged("RpuCommunicationStatusConcise");
                OnPropertyChanged("EnableButtons");
                OnPropertyChanged("Connecting");
            }
        }

        private bool _connectionSuccess;
        public bool ConnectionSuccess
        {
            get { return _connectionSuccess; }
            set
            {
                if (_connectionSuccess == value) return;
                _connectionSuccess = value;
                OnPropertyChanged("ConnectedToGen1");
                OnPropertyChanged("DevicesVisible");
                OnPropertyChanged("ConnectedToGen2");
                OnPropertyChanged("CommunicationStatusConcise");
                // DataInvalid returns this value, so its notice is raised here.
                OnPropertyChanged("DataInvalid");
                OnPropertyChanged("ConnectionSuccess");
            }
        }

        private bool _rpuConnectionSuccess;
        public bool RpuConnectionSuccess
        {
            get { return _rpuConnectionSuccess; }
            set
            {
                if (_rpuConnectionSuccess == value) return;
                _rpuConnectionSuccess = value;
                OnPropertyChanged("ConnectedToRpu");
                OnPropertyChanged("DevicesVisible");
                OnPropertyChanged("RpuCommunicationStatusConcise");
                // RpuDataInvalid returns this value, so its notice is raised here.
                OnPropertyChanged("RpuDataInvalid");
                OnPropertyChanged("RpuConnectionSuccess");
            }
        }

        /// <summary>
        /// First used for the manual connect method and now after having the Valve and Rpu plugged in. 
        /// This will lead to a communication that will set the program's stored connection settings (port, baud, address)
        /// to the highest precedent pair of device, port, address. 
        /// E.g., if you have an RPU connected, and then plug a gen1 valve in, it will set the stored connection settings to the gen1. 
        /// This is safer than attempting both connections because we don't need to have valid calibration on both devices which
        /// can only be obtained from one of them.
        /// </summary>
        public void ReadTestRegisters()
        {
            // The panel's settings are saved before connecting, so the stored settings match what
            // the user sees.
            SaveSettings();

            CommunicationStatus = strings.Connecting;
            // This makes EnableButtons false and shows the connecting texts until the attempt
            // returns.
            Connecting = true;

            //This will attempt to connect and take boot, mfg, and cal info from both the controller (gen2 or gen1), and the RPU.
            ConnectionSuccess = _valveConnectService.ConnectWithActiveSettings();
            // The status text follows the returned result, though the service handlers can still
            // change ConnectionSuccess afterwards.
            CommunicationStatus = ConnectionSuccess ? strings.CommunicationSuccess : strings.CommunicationFailed;
            Connecting = false;
        }

        public int MillisecondsTimeout
        {
            get { return _preferencesViewModel.DefaultMillisecondsTimeout; }
        }

        public ICommand ReadTestRegistersAsyncCommand
        {
            get { return _readTestRegistersAsyncCommand; }
            private set
            {
                if (_readTestRegistersAsyncCommand == value) return;
                _readTestRegistersAsyncCommand = value;
                OnPropertyChanged("ReadTestRegistersAsyncCommand");
            }
        }

        public Dictionary<Parity, String> ParityDictionary
        {
            get { return ConnectionStringDictionaries.ParityDictionary; }
        }

        public Dictionary<Endian, String> ByteOrderDictionary
        {
            get { return ConnectionStringDictionaries.ByteOrderDictionary; }
        }

        public Dictionary<StopBits, String> StopBitsDictionary
        {
            get { return ConnectionStringDictionaries.StopBitsDictionary; }
        }

        public void SaveSettings()
        {
            // Persists the shared model object, so edits made through the properties are kept only
            // once this runs.
            _modbusSerialSettingsService.SaveConnectionSettings(_model);
        }

        private ICommand _readTestRegistersAsyncCommand;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public bool DataInvalid
        {
            // Mirrors ConnectionSuccess, whose setter raises this name.
            get { return ConnectionSuccess; }
        }

        public void InvalidateData()
        {
            // The setter raises the dependent flags; only the service handlers or
            // ReadTestRegisters set it back to true.
            ConnectionSuccess = false;
        }

        public void RefreshData()
        {
        }

        public bool RpuDataInvalid 
        { 
            get { return RpuConnectionSuccess; } 
        }

        public void InvalidateRpuData()
        {
            // RPU counterpart of InvalidateData: it clears only the RPU flag and leaves the
            // controller state as it is.
            RpuConnectionSuccess = false;
        }

        public void RefreshRpuData()
        {
        }

        /// <summary>
        /// Raises the PropertyChanged event for a given property name, if the event is not null.
        /// </summary>
        /// <param name="propertyName">The name of the property to raise with the event.</param>
        public virtual void OnPropertyChanged(String propertyName)
        {
            // Reads the event once per check and passes this view model as sender.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
