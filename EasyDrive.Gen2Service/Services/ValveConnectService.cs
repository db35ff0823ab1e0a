/*
 * Finds and tracks a Modbus serial link to an actuator controller and, when the preference allows,
 * an RPU device. AutoConnect first probes the stored settings through ConnectWithActiveSettings
 * and then checks for boot mode. After that it sweeps ports, baud rates, parities and stop bits,
 * and for Gen1 also addresses, saving each candidate into the settings service before every probe
 * read. State lives in four flags, manual and auto for controller and RPU, whose setters also
 * notify the properties derived from them. Two data invalidators call back into InvalidateData and
 * RefreshData and report lost connections, which start a reconnect service that RaiseConnected
 * stops again. AutoConnect runs are serialised by a lock, and each new run cancels the previous
 * run's token.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using EasyDrive.Gen2Service.Gen1Reprogramming;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Reprogramming;
using EasyDrive.Gen2Service.ViewModels;
using EasyDrive.Modbus;
using AlsaVel.Network;
using AlsaVel.Utils;
using AlsaVel.Utils.Wpf;
using Unity;

namespace EasyDrive.Gen2Service.Services
{
    public class ValveConnectService : IDataInvalidatorClient, IRpuDataInvalidatorClient, INotifyPropertyChanged, IValveConnectService, IDisposable
    {
        /// <summary>
        /// Short read timeout used for every sweep probe (test register, both broadcast reads and
        /// the RPU settings write), so each combination costs little; identification reads use 1000
        /// ms instead.
        /// </summary>
        private const int MillisecondsTimeout = 60;
        /// <summary>
        /// TryReadAddress and TryReadRpuAddress reject a read address above this value, while
        /// ScanGen2 byte-swaps such a value and switches to big-endian.
        /// </summary>
        private const int MaxAddress = 255;
        /// <summary>
        /// All read operations are fetched once from the factories in the constructor and reused
        /// for every probe.
        /// </summary>
        private readonly IOperationWithReturn<decimal> _readProductTypeOp;
        private readonly IOperationWithReturn<decimal> _readAddressOp;
        private readonly IOperationWithReturn<RunMode> _readRunModeOp;
        private readonly IOperationWithReturn<decimal> _readAddressFromBroadcastOp;
        private readonly IOperationWithReturn<decimal> _readGen1TestRegisterOp;

        private readonly IOperationWithReturn<decimal> _readRpuProductTypeOp;
        private readonly IOperationWithReturn<decimal> _readRpuAddressOp;
        private readonly IOperationWithReturn<RpuRunMode> _readRpuRunModeOp;
        private readonly IOperationWithReturn<decimal> _readRpuAddressFromBroadcastOp;

        private readonly DataInvalidator _dataInvalidator;
        private readonly RpuDataInvalidator _rpuDataInvalidator;

        /// <summary>
        /// Token source of the most recent AutoConnect run; it is only replaced or cancelled while
        /// holding _ctsLock.
        /// </summary>
        private CancellationTokenSource _cts;
        private readonly object _ctsLock;

        /// <summary>
        /// Backing field for ConnectedValveGen, whose setter also copies the value into the
        /// operation factory.
        /// </summary>
        private Gen _connectedValveGen;

        /// <summary>
        /// Held for the whole of AutoConnect(CancellationToken), so a second run waits until the
        /// first one finishes.
        /// </summary>
        private readonly object _autoConnectLock;
        private readonly UserMessageService _userMessageService;
        private readonly ServicePauser _servicePauser;
        private readonly RpuServicePauser _rpuServicePauser;
        private readonly OperationFactory _operationFactory;
        private readonly RpuOperationFactory _rpuOperationFactory;
        private readonly ReconnectService _reconnectService;
        private readonly PreferencesViewModel _preferencesViewModel;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The manual flags are set by ConnectWithActiveSettings, the auto flags by the sweeps;
        /// IsControllerConnected and IsRpuConnected OR each pair together.
        /// </summary>
        private bool _connectedManually;
        private bool _connectedAuto;
        private bool _rpuConnectedManually;
        private bool _rpuConnectedAuto;
        private bool _connecting;
        private bool _wasControllerConnected;
        private ModbusSerialSettingsService _modbusSerialSettingsService;
        private ModbusSerialConnectionService _modbusSerialConnectionService;
        private ICommand _autoconnectCommand;
        /// <summary>
        /// The setter also notifies IsControllerConnected and DataInvalid because both are computed
        /// from this flag.
        /// </summary>
        public bool ConnectedManually
        {
            get => _connectedManually;
            private set
            {
                if (_connectedManually == value) return;
                _connectedManually = value;
                OnPropertyChanged(nameof(IsControllerConnected));
                OnPropertyChanged(nameof(DataInvalid));
                OnPropertyChanged(nameof(ConnectedManually));
            }
        }
        public bool ConnectedAuto
        {
            get => _connectedAuto;
            private set
            {
                if (_connectedAuto == value) return;
                _connectedAuto = value;
                OnPropertyChanged(nameof(IsControllerConnected));
                OnPropertyChanged(nameof(DataInvalid));
                OnPropertyChanged(nameof(ConnectedAuto));
            }
        }

        /// <summary>
        /// The setter also notifies IsRpuConnected and RpuDataInvalid, which are computed from this
        /// flag.
        /// </summary>
        public bool RpuConnectedManually
        {
            get => _rpuConnectedManually;
            private set
            {
                if (_rpuConnectedManually == value) return;
                _rpuConnectedManually = value;
                OnPropertyChanged(nameof(IsRpuConnected));
                OnPropertyChanged(nameof(RpuDataInvalid));
                OnPropertyChanged(nameof(RpuConnectedManually));
            }
        }
        public bool RpuConnectedAuto
        {
            get => _rpuConnectedAuto;
            private set
            {
                if (_rpuConnectedAuto == value) return;
                _rpuConnectedAuto = value;
                OnPropertyChanged(nameof(IsRpuConnected));
                OnPropertyChanged(nameof(RpuDataInvalid));
                OnPropertyChanged(nameof(RpuConnectedAuto));
            }
        }
        /// <summary>
        /// Set to true at the start of AutoConnect and reset in its finally block, so it returns to
        /// false even when a probe throws.
        /// </summary>
        public bool Connecting
        {
            get { return _connecting; }
            set
            {
                if (_connecting == value) return;
                _connecting = value;
                OnPropertyChanged(nameof(Connecting));
            }
        }
        /// <summary>
        /// InvalidateData sets this when a controller was connected and InvalidateRpuData clears
        /// it; ConnectWithActiveSettings only announces an RPU-only connection while it is false.
        /// </summary>
        public bool WasControllerConnected
        {
            get => _wasControllerConnected;
            private set
            {
                if (_wasControllerConnected == value) return;
                _wasControllerConnected = value;
                OnPropertyChanged(nameof(WasControllerConnected));
            }
        }

        /// <summary>
        /// RaiseConnected fires these three in the order PreviewConnected, Connected,
        /// PostConnected.
        /// </summary>
        public event Action Connected;
        public event Action PostConnected;
        public event Action PreviewConnected;

        public ValveConnectService(OperationFactory operationFactory, RpuOperationFactory rpuOperationFactory, DataInvalidator dataInvalidator, RpuDataInvalidator rpuDataInvalidator, UserMessageService userMessageService, ServicePauser servicePauser, RpuServicePauser rpuServicePauser, PreferencesViewModel preferencesViewModel)
        {
            _ctsLock = new object();
            _autoConnectLock = new object();

            _preferencesViewModel = preferencesViewModel;

            _operationFactory = operationFactory;
            _servicePauser = servicePauser;
            _userMessageService = userMessageService;
            // Registering makes this instance a client of the invalidator, and ConnectionLost from
            // either invalidator starts the reconnect service.
            dataInvalidator.Register(this);
            dataInvalidator.ConnectionLost += ConnectionLost;
            _dataInvalidator = dataInvalidator;

            _rpuOperationFactory = rpuOperationFactory;
            _rpuServicePauser = rpuServicePauser;
            rpuDataInvalidator.Register(this);
            rpuDataInvalidator.ConnectionLost += ConnectionLost;
            _rpuDataInvalidator = rpuDataInvalidator;

            // Subscribed inside the constructor, so on every Connected event the invalidators
            // refresh only the data sets whose device is currently connected.
            Connected += () =>
            {
                if (IsControllerConnected)
                {
                    _dataInvalidator.AttemptRefreshes();
                }
                if (IsRpuConnected)
                {
                    _rpuDataInvalidator.AttemptRefreshes();
                }
            };
            _readAddressOp = operationFactory.GetOperation<ReadAddressOperation, decimal>();
            _readProductTypeOp = operationFactory.GetOperation<ReadProductTypeOperation, decimal>();
            _readRunModeOp = operationFactory.GetOperation<RunModeOperation, RunMode>();
            _readAddressFromBroadcastOp = operationFactory.GetOperation<ReadAddressFromBroadcastOperation, decimal>();
            _readGen1TestRegisterOp = operationFactory.GetOperation<ReadTestRegisterOperation, decimal>();

            _readRpuAddressOp = rpuOperationFactory.GetOperation<ReadRpuAddressOperation, decimal>();
            _readRpuProductTypeOp = rpuOperationFactory.GetOperation<ReadRpuProductTypeOperation, decimal>();
            _readRpuRunModeOp = rpuOperationFactory.GetOperation<RpuRunModeOperation, RpuRunMode>();
            _readRpuAddressFromBroadcastOp = rpuOperationFactory.GetOperation<ReadRpuAddressFromBroadcastOperation, decimal>();

            // Every execution goes through the parameterless AutoConnect, which cancels the
            // previous run's token before starting a new one.
            AutoconnectCommand = new DelegateCommand(() => WrapWithAsync.WrapAndStart(() => AutoConnect()));
            // Started by ConnectionLost, stopped by RaiseConnected and disposed in Dispose.
            _reconnectService = new ReconnectService(1500, this);
        }

        private void ConnectionLost()
        {
            _reconnectService.Start();
        }

        /// <summary>
        /// The object which determines the current modbus settings.
        /// </summary>
        [Dependency]
        public ModbusSerialSettingsService SettingsService
        {
            // The getter is private, so only this class reads the settings; the container supplies
            // the value through the public setter.
            private get => _modbusSerialSettingsService;
            set
            {
                if (_modbusSerialSettingsService == value) return;
                _modbusSerialSettingsService = value;
                OnPropertyChanged(nameof(SettingsService));
            }
        }

        [Dependency]
        public ModbusSerialConnectionService ConnectionService
        {
            private get => _modbusSerialConnectionService;
            set
            {
                if (_modbusSerialConnectionService == value) return;
                _modbusSerialConnectionService = value;
                OnPropertyChanged(nameof(ConnectionService));
            }
        }

        /// <summary>
        /// Does nothing before the first run; otherwise it cancels the latest run's token without
        /// clearing _cts, so the next AutoConnect replaces it.
        /// </summary>
        public void CancelAutoconnect()
        {
            lock (_ctsLock)
            {
                if (_cts == null) return;
                _cts.Cancel();
            }
        }

        public ICommand AutoconnectCommand
        {
            get => _autoconnectCommand;
            private set
            {
                if (_autoconnectCommand == value) return;
                _autoconnectCommand = value;
                OnPropertyChanged(nameof(AutoconnectCommand));
            }
        }

        /// <summary>
        /// Cancelling the old source and storing the new one under a single lock means
        /// CancelAutoconnect always targets the newest run.
        /// </summary>
        private CancellationTokenSource GetNewCancellationTokenSource()
        {
            lock(_ctsLock)
            {
                if(_cts != null) _cts.Cancel();
                return _cts = new CancellationTokenSource();
            } 
        }

        public bool AutoConnect()
        {
            var cts = GetNewCancellationTokenSource();
            return AutoConnect(cts.Token);
        }

        /// <summary>
        /// Escalates through four stages: the stored settings, then boot mode, then a Gen2 sweep,
        /// and finally a Gen1 sweep if nothing was found and the preference allows it. Each stage
        /// returns early as soon as the flags show enough is connected.
        /// </summary>
        public bool AutoConnect(CancellationToken cancellationToken)
        {
            lock (_autoConnectLock)
            {
                Connecting = true;
                try
                {
                    Thread.Sleep(300);       //attempt to fix intermittent issue where valve won't autoconnect. Strongly suspect it's a comm issue.
                    // Passing true as isAutoConnect keeps a partial result, such as a controller
                    // without an expected RPU, from raising Connected here.
                    var found = ConnectWithActiveSettings(cancellationToken, true);
                    if (IsControllerConnected && (IsRpuConnected || !ScanForRpus))
                    {
                        return true;
                    }

                    // Because of short-circuiting, the RPU boot check only runs when the
                    // controller is not connected or the controller is not in Gen2 boot mode.
                    if ((IsControllerConnected && ConnectToGen2Boot()) ||
                        (IsRpuConnected && ConnectToRpuBoot()))
                    {
                        return true;
                    }

                    // The return value is ignored; the outcome is read back from the connection
                    // flags afterwards.
                    ScanForValve(cancellationToken, Gen.Gen2);

                    // Gen1 is tried only when the Gen2 sweep left both the controller and the RPU
                    // unconnected.
                    if (!IsControllerConnected && !IsRpuConnected && ScanForGen1Valves)
                    {
                        return ScanForValve(cancellationToken, Gen.Gen1);
                    }

                    return (IsControllerConnected || IsRpuConnected);
                }
                finally
                {
                    Connecting = false;
                }
            }
        }

        /// <summary>
        /// Runs one full sweep for the given generation with the service pausers paused, then
        /// confirms what was found, announces the connection and restores the original settings if
        /// an exception escapes.
        /// </summary>
        public bool ScanForValve(CancellationToken cancellationToken, Gen gen, bool startServicePauser = true)
        {
            if (cancellationToken.IsCancellationRequested) return false;

            // The same message text is used both to show and to dismiss the no-ports notice, so it
            // vanishes on the first run that finds ports.
            if (ConnectionService.AvailableSerialPorts.Count == 0)
            {
                _userMessageService.ShowUserMessage("No serial ports detected. Connect a serial port in order to connect to a valve.");
                return false;
            }
            _userMessageService.DismissUserMessage("No serial ports detected. Connect a serial port in order to connect to a valve.");
            _dataInvalidator.Invalidate(false);
            _rpuDataInvalidator.Invalidate(false);
            bool success = false;
            // A clone of the settings before any probe changes them, used only to restore them in
            // the catch block.
            var originalSettings = SettingsService.GetConnectionSettings().Clone();
            try
            {
                // Both pausers stay paused for the whole sweep, and the finally block decides
                // whether to start them again.
                _servicePauser.Pause();
                _rpuServicePauser.Pause();
                // The sweep reports only through the auto flags, so the manual flags are cleared
                // first.
                ConnectedManually = false;
                RpuConnectedManually = false;
                if (gen == Gen.Gen1)
                {
                    // The Gen1 result is written straight into ConnectedAuto, whereas
                    // TryAutoConnectGen2 sets both auto flags itself.
                    ConnectedAuto = TryAutoConnectGen1(cancellationToken);
                }
                else
                {
                    success = TryAutoConnectGen2(cancellationToken);
                }

                // Each confirmation step runs only if the previous one left its flag set, and each
                // step can clear the flag. Passing true makes a failed generation or RPU check
                // show the incompatible-device message.
                if (ConnectedAuto) ConnectedAuto = ConfirmConnectedToEasyDriveAndUpdateGen(true);
                if (ConnectedAuto) ConnectedAuto = ConfirmValveType();
                if (RpuConnectedAuto) RpuConnectedAuto = ConfirmConnectedToRpu(true);
                if (ConnectedAuto || RpuConnectedAuto)
                {
                    success = true;
                    RaiseConnected();
                    if (ConnectedAuto && ConnectedValveGen == Gen.Gen1)
                    {
                        _userMessageService.ShowUserMessage(Gen2ServiceResources
                                                                .ValveConnectService_AutoConnect_Connected_to_Gen1_Valve);
                    }
                }
                RaisePropertyChanged();
                return success;
            }
            catch (Exception ex)
            {
                // A failed sweep is logged and leaves the original settings active.
                Logger.Error(ex);
                // Settings are restored only when nothing succeeded before the exception, so a
                // connection found by then is kept.
                if (!success) SettingsService.SaveConnectionSettings(originalSettings);
                return success;
            }
            finally
            {
                // When startServicePauser is false, each pauser restarts only if its own device
                // was auto-connected; otherwise it stays paused.
                if (startServicePauser || ConnectedAuto) _servicePauser.Start();
                if (startServicePauser || RpuConnectedAuto) _rpuServicePauser.Start();
            }
        }

        /// <summary>
        /// The reconnect service is stopped before any handler runs, so a handler that reports a
        /// lost connection starts it afresh.
        /// </summary>
        private void RaiseConnected()
        {
            _reconnectService.Stop();
            if (PreviewConnected != null) PreviewConnected();
            if (Connected != null) Connected();
            if (PostConnected != null) PostConnected();
        }

        /// <summary>
        /// Tries Gen2 boot, then Gen1 boot, then a valve-type read; if all three fail it shows the
        /// unsupported-actuator message and returns true, so ConnectedAuto stays set.
        /// </summary>
        private bool ConfirmValveType()
        {
            if (ConnectToGen2Boot()) return true;
            if (ConnectToGen1Boot()) return true;

            if(TryReadValveType()) return true;

            string messageToDisplay = Gen2ServiceResources.ValveConnectService_ConfirmValveType_Cannot_connect_to_actuator__This_version_of_the_application_only_supports_linear__D3_and_D4__actuators_;
            _userMessageService.ShowUserMessage(messageToDisplay);
            return true;
        }

        /// <summary>
        /// Counts as Gen2 boot only when the run-mode read succeeds within 1000 ms and returns
        /// RunMode.Boot; a failed read leaves Invalid.
        /// </summary>
        private bool ConnectToGen2Boot()
        {
            RunMode runMode = RunMode.Invalid;
            if (_readRunModeOp.ExecuteRead(out runMode, 1000) && runMode == RunMode.Boot) return true;
            return false;
        }

        private bool ConnectToRpuBoot()
        {
            RpuRunMode runMode = RpuRunMode.Invalid;
            if (_readRpuRunModeOp.ExecuteRead(out runMode, 1000) && runMode == RpuRunMode.Boot) return true;
            return false;
        }

        /// <summary>
        /// Probes Gen2 first by product type, then Gen1, and records the generation found; when
        /// neither matches, the generation becomes Unknown and the message appears only if the
        /// caller passes true.
        /// </summary>
        private bool ConfirmConnectedToEasyDriveAndUpdateGen(bool haveAlreadyConnectedToUnknownDevice = false)
        {
            bool success = true;
            if (ValveIsGen2()) ConnectedValveGen = Gen.Gen2;
            else if (ValveIsGen1()) ConnectedValveGen = Gen.Gen1;
            else
            {
                success = false;
                ConnectedValveGen = Gen.Unknown;

                if (haveAlreadyConnectedToUnknownDevice)
                {
                    string messageToDisplay = Gen2ServiceResources.ValveConnectService_ConfirmKnownValveGeneration_Cannot_connect_to_incompatible_Modbus_device__This_application_only_supports_Fisher_easy_Drive_Electric_Actuators_;
                    _userMessageService.ShowUserMessage(messageToDisplay);
                }
            }
            return success;
        }

        /// <summary>
        /// Succeeds only when RpuIsConnected reads the expected product type; the message is shown
        /// on failure only if the caller passes true.
        /// </summary>
        private bool ConfirmConnectedToRpu(bool haveAlreadyConnectedToUnknownDevice = false)
        {
            bool success = false;
            if (RpuIsConnected())
            {
                success = true;
            }
            else
            {
                if (haveAlreadyConnectedToUnknownDevice)
                {
                    string messageToDisplay = RpuServiceResources.RpuConnectService_ConfirmKnownDevice_Cannot_connect_to_incompatible_Modbus_device__This_application_only_supports_Fisher_easy_Drive_Electric_Actuators_;
                    _userMessageService.ShowUserMessage(messageToDisplay);
                }
            }
            return success;
        }

        /// <summary>
        /// Requires both a successful read and product type 2; any other value, or a timeout, means
        /// no RPU.
        /// </summary>
        private bool RpuIsConnected()
        {
            decimal rpuProductType = 0;
            return (_readRpuProductTypeOp.ExecuteRead(out rpuProductType, 1000) && rpuProductType == 2);
        }

        /// <summary>
        /// Either the test register matches or a GetLastError read succeeds at the current
        /// settings; the second check is skipped when the first passes.
        /// </summary>
        private bool ValveIsGen1()
        {
            return (TryReadGen1TestRegister()
                || ConnectToGen1Boot());
        }

        private bool ValveIsGen2()
        {
            decimal productType = 0;
            // Requires both a successful read and product type 1.
            return  (_readProductTypeOp.ExecuteRead(out productType, 1000)
                    && productType == 1);
        }

        /// <summary>
        /// These four preference properties read the view model on every access, so a changed
        /// preference affects the next probe without reconnecting.
        /// </summary>
        private bool ScanForGen1Valves
        {
            get { return _preferencesViewModel.ScanForGen1Valves; }
        }

        private bool ScanForRpus
        {
            get { return _preferencesViewModel.ScanForRpus; }
        }

        private bool ScanFor4800Baud
        {
            get { return _preferencesViewModel.ScanFor4800Baud; }
        }

        private int MaxGen1Address
        {
            get { return _preferencesViewModel.MaxGen1Address; }
        }
        /// <summary>
        /// Attempt to connect with the active modbus settings.
        /// </summary>
        /// <returns>Whether the connection attempt was successful</returns>
        public bool ConnectWithActiveSettings()
        {
            // A fresh CancellationToken is never cancelled, so this overload always runs to
            // completion in its non-auto mode.
            return ConnectWithActiveSettings(new CancellationToken(), false);
        }

        /// <summary>
        /// Probes the device at whatever settings are saved, without changing them. It records the
        /// results in the manual flags, clears the auto flags, and raises Connected depending on
        /// what was found and whether this is part of an auto-connect.
        /// </summary>
        public bool ConnectWithActiveSettings(CancellationToken cancellationToken, bool isAutoConnect = false)
        {
            if (cancellationToken.IsCancellationRequested) return false;

            // This call also updates ConnectedValveGen, to Unknown when no controller answers.
            bool gen2Connected = ConfirmConnectedToEasyDriveAndUpdateGen(haveAlreadyConnectedToUnknownDevice: false);
            ConnectedAuto = false;
            ConnectedManually = gen2Connected;

            bool rpuConnected = false;
            // The RPU is probed only when scanning for RPUs and the controller is either absent or
            // not in Gen2 boot mode; with a controller in boot mode, rpuConnected stays false.
            if (!gen2Connected || !ConnectToGen2Boot())
            {
                if (ScanForRpus)
                {
                    rpuConnected = ConfirmConnectedToRpu(haveAlreadyConnectedToUnknownDevice: false);
                }
            }

            RpuConnectedAuto = false;
            RpuConnectedManually = rpuConnected;

            // The valve-type read's result is not used here; it is only issued while a controller
            // is connected and the run is not cancelled.
            if(gen2Connected && !cancellationToken.IsCancellationRequested) TryReadValveType();
            
            if (!cancellationToken.IsCancellationRequested)
            {
                // First branch, in any mode: controller found and the RPU found or not wanted. The
                // next two branches apply only outside auto-connect: a controller alone, or an RPU
                // alone when no controller was connected before.
                if (gen2Connected && (rpuConnected || !ScanForRpus))
                {
                    RaiseConnected();
                    if (ConnectedValveGen == Gen.Gen1 && !cancellationToken.IsCancellationRequested) _userMessageService.ShowUserMessage(Gen2ServiceResources.ValveConnectService_ConnectWithActiveSettings_Connected_to_Gen1_Valve);
                }
                else if (!isAutoConnect && gen2Connected)
                {
                    RaiseConnected();
                    if (ConnectedValveGen == Gen.Gen1 && !cancellationToken.IsCancellationRequested)
                    {
                        _userMessageService.ShowUserMessage(Gen2ServiceResources
                                                                .ValveConnectService_ConnectWithActiveSettings_Connected_to_Gen1_Valve);
                    }
                }
                else if (!isAutoConnect && rpuConnected && !WasControllerConnected)
                {
                    RaiseConnected();
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        _userMessageService.ShowUserMessage(RpuServiceResources
                                   .ValveConnectService_ConnectWithActiveSettings_Connected_to_RPU_Only);
                    }
                }
            }

            // A cancelled run returns false even though the flags above may already show a
            // connection.
            if (cancellationToken.IsCancellationRequested) return false;
            if (!gen2Connected) _dataInvalidator.Invalidate(false);
            if (!rpuConnected) _rpuDataInvalidator.Invalidate(false);
            // During auto-connect, notifications are raised only on full success; ScanForValve
            // raises them at the end of its own sweep.
            if (!isAutoConnect || (gen2Connected && (rpuConnected || !ScanForRpus)))
            {
                RaisePropertyChanged();
            }
            return gen2Connected || rpuConnected;
        }

        /// <summary>
        /// The setter keeps the operation factory's ConnectedValveGen in step with this property.
        /// </summary>
        public Gen ConnectedValveGen
        {
            get
            {
                return _connectedValveGen; 
            }
            set
            {
                if (_connectedValveGen == value) return;
                _connectedValveGen = value;
                OnPropertyChanged(nameof(ConnectedValveGen));
                _operationFactory.ConnectedValveGen = value;
            }
        }

        /// <summary>
        /// Succeeds only when the read succeeds and the address is at most 255; for example, a read
        /// of 300 counts as a failure.
        /// </summary>
        private bool TryReadAddress()
        {
            decimal address;
            var success = _readAddressOp.ExecuteRead(out address, 1000);
            success &= address <= MaxAddress;
            return success;
        }

        private bool TryReadRpuAddress()
        {
            decimal address;
            var success = _readRpuAddressOp.ExecuteRead(out address, 1000);
            success &= address <= MaxAddress;
            return success;
        }

        /// <summary>
        /// Both reads always run, Gen2 first, and share one out variable; the result is true if
        /// either read succeeded.
        /// </summary>
        private bool TryReadValveType()
        {
            decimal type;
            var gen1Op = _operationFactory.GetOperation<ReadGen1ValveTypeOperation, decimal>();
            var gen2Op = _operationFactory.GetOperation<ReadGen2ValveTypeOperation, decimal>();
            
            var foundGen2Valve = gen2Op.ExecuteRead(out type, 1000);
            var foundGen1Valve = gen1Op.ExecuteRead(out type, 1000);

            return (foundGen2Valve || foundGen1Valve);
        }

        /// <summary>
        /// Uses the 60 ms sweep timeout, because this probe runs once per address in the Gen1
        /// sweep.
        /// </summary>
        private bool TryReadGen1TestRegister()
        {
            decimal value;
            return _readGen1TestRegisterOp.ExecuteRead(out value, MillisecondsTimeout)
                   && value == 0xB38C;
        } 

        /// <summary>
        /// Tries the current settings first and returns without sweeping if they already reach
        /// everything wanted; otherwise it runs ScanGen2 and sets both auto flags from its results.
        /// </summary>
        private bool TryAutoConnectGen2(CancellationToken cancellationToken)
        {
            ConnectedAuto = false;
            RpuConnectedAuto = false;
            var foundGen2Controller = TryReadAddress(); //do we find either a controller on the account or an rpu?
            var rpuFound = false;
            if (ScanForRpus)
            {
                rpuFound = TryReadRpuAddress();
            }
            // Example: controller found and ScanForRpus false leads to an immediate true with
            // RpuConnectedAuto false.
            if (foundGen2Controller && (rpuFound || !ScanForRpus))               //if we do have both and scanning for rpu we can return
            {
                ConnectedAuto = true;
                RpuConnectedAuto = rpuFound;
                return true;
            }

            if(cancellationToken.IsCancellationRequested) return false;

            var initialSettings = SettingsService.GetConnectionSettings();
            // The clone keeps the pre-sweep settings, which are restored only if the sweep finds
            // neither device.
            var temporarySettings = initialSettings.Clone();

            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            // ScanGen2 changes initialSettings in place and saves each combination, and it leaves
            // the winning settings saved when it finds a device.
            ScanGen2(initialSettings, ref foundGen2Controller, ref rpuFound, cancellationToken);

            if (foundGen2Controller == false && rpuFound == false)
            {
                SettingsService.SaveConnectionSettings(temporarySettings);
            }
            ConnectedAuto = foundGen2Controller;
            RpuConnectedAuto = rpuFound;
            return foundGen2Controller || rpuFound;
        }

        /// <summary>
        /// For each port, last listed first, it tries the Gen1 boot settings and then every baud
        /// rate, parity and address from 1 to MaxGen1Address with one stop bit and little-endian
        /// byte order. It returns at the first reply from the test register.
        /// </summary>
        private bool TryAutoConnectGen1(CancellationToken cancellationToken)
        {
            var probeCount = 0;
            var initialSettings = SettingsService.GetConnectionSettings();
            var temporarySettings = initialSettings.Clone();
            const ushort min = 1;
            var max = (ushort)MaxGen1Address;
            initialSettings.StopBits = StopBits.One;
            initialSettings.ByteOrder = Endian.LittleEndian;
            foreach (var port in ConnectionService.AvailableSerialPorts.AsEnumerable().Reverse())
            {
                initialSettings.SerialPort = port.PortName;
                SettingsService.SaveConnectionSettings(initialSettings);
                // This call overwrites address, baud rate, parity and stop bits on
                // initialSettings, but the loops below reassign baud, parity and address before
                // each probe.
                if (ConnectToGen1Boot(initialSettings)) return true;
                foreach (var baudRate in ConnectionService.AvailableBaudRates)
                {
                    // 4800 baud is skipped unless the preference allows it, in both sweeps.
                    if (baudRate == 4800 && !ScanFor4800Baud) continue;
                    initialSettings.BaudRate = baudRate;
                    foreach (var parity in ConnectionService.AvailableParities)
                    {
                        initialSettings.Parity = parity;
                        // Example: MaxGen1Address 10, two baud rates and three parities give 60
                        // test-register probes per port.
                        for (var address = min; address <= max; address++)
                        {
                            initialSettings.Address = address;
                            SettingsService.SaveConnectionSettings(initialSettings);

                            var success = TryReadGen1TestRegister();
                            if (success) return true;
                            if (cancellationToken.IsCancellationRequested) return false;

                            probeCount++;
                            // After every 25 failed probes, the original settings and then the
                            // defaults for this port are tried through ConnectWithActiveSettings
                            // in non-auto mode, which raises Connected on success. On failure the
                            // sweep's current settings are saved back and the sweep continues.
                            if (probeCount == 25)
                            {
                                probeCount = 0;
                                var settings = initialSettings.Clone();
                                SettingsService.SaveConnectionSettings(temporarySettings);
                                if (ConnectWithActiveSettings(cancellationToken))
                                    return true;
                                var defaultSettings = GetDefaultSettings(settings.SerialPort);
                                SettingsService.SaveConnectionSettings(defaultSettings);
                                if (ConnectWithActiveSettings(cancellationToken))
                                    return true;
                                else
                                    SettingsService.SaveConnectionSettings(settings);
                            }
                        }
                    }
                }
            }
            // An exhausted sweep puts the settings from before the sweep back in place.
            SettingsService.SaveConnectionSettings(temporarySettings);
            return false;
        }

        /// <summary>
        /// Address 1, 9600 baud, even parity, one stop bit and little-endian byte order, on the
        /// given port.
        /// </summary>
        private static ModbusConnectionSettings GetDefaultSettings(string serialPort)
        {
            return new ModbusConnectionSettings()
            {
                Address = 1,
                BaudRate = 9600,
                ByteOrder = Endian.LittleEndian,
                Parity = Parity.Even,
                SerialPort = serialPort,
                StopBits = StopBits.One
            };
        }

        /// <summary>
        /// Changes the caller's settings object to address 247, 19200 baud, even parity and one
        /// stop bit, saves it, and probes.
        /// </summary>
        private bool ConnectToGen1Boot(ModbusConnectionSettings settings)
        {
            settings.Address = 247;
            settings.BaudRate = 19200;
            settings.Parity = Parity.Even;
            settings.StopBits = StopBits.One;
            SettingsService.SaveConnectionSettings(settings);
            return ConnectToGen1Boot();
        }

        /// <summary>
        /// Any successful GetLastError read within 500 ms counts as Gen1 boot; the error value
        /// itself is ignored.
        /// </summary>
        private bool ConnectToGen1Boot()
        {
            ushort lastError;
            var op = _operationFactory.GetOperation<GetLastErrorOperation, ushort>();
            return op.ExecuteRead(out lastError, 500);
        }

        /// <summary>
        /// For each port, baud rate, parity and stop bit, it reads the controller's address from
        /// broadcast at address 254 and the RPU's at 252. Each success is recorded as a settings
        /// snapshot that carries the reported address.
        /// </summary>
        private bool ScanGen2(ModbusConnectionSettings settings, ref bool gen2Found, ref bool rpuFound, CancellationToken cancellationToken)
        {
            var rpuSettings = settings.Clone();
            var gen2Settings = settings.Clone();
            foreach (var port in ConnectionService.AvailableSerialPorts.AsEnumerable().Reverse())    //reverse so most likely to exist comes first - but this area is all funky PnP so ymmv
            {
                // Byte order is reset to little-endian for each port, because only the snapshots,
                // not settings, are switched to big-endian.
                settings.ByteOrder = Endian.LittleEndian;
                settings.SerialPort = port.PortName;
                SettingsService.SaveConnectionSettings(settings);
                foreach (var baudRate in ConnectionService.AvailableBaudRates)
                {
                    if (baudRate == 4800 && !ScanFor4800Baud) continue;
                    settings.BaudRate = baudRate;
                    foreach (var parity in ConnectionService.AvailableParities)
                    {
                        settings.Parity = parity;
                        foreach (var stopBit in ConnectionService.AvailableStopBits)
                        {
                            settings.StopBits = stopBit;
                            // On cancellation both ref flags are cleared, so the caller sees
                            // nothing found even if a device answered earlier.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                gen2Found = false;
                                rpuFound = false;
                                return false;
                            }
                            // Once the controller is found it is not probed again, and its
                            // snapshot stays fixed while the RPU search continues.
                            if (!gen2Found)
                            {
                                settings.Address = 254;
                                SettingsService.SaveConnectionSettings(settings);

                                {
                                    decimal newAddress;
                                    var success = _readAddressFromBroadcastOp.ExecuteRead(
                                        out newAddress,
                                        MillisecondsTimeout);
                                    if (success)
                                    {
                                        gen2Settings = settings.Clone();
                                        // The decimal is truncated to ushort. Example: a reply of
                                        // 0x0500 (1280) exceeds 255, so its bytes are swapped to
                                        // 0x0005 (address 5) and the snapshot switches to
                                        // big-endian.
                                        var actualNewAddress = (ushort)newAddress;
                                        if (actualNewAddress > MaxAddress)
                                        {
                                            actualNewAddress = (ushort)(
                                                ((0x00ff & actualNewAddress) << 8) |
                                                ((0xff00 & actualNewAddress) >> 8));
                                            gen2Settings.ByteOrder = Endian.BigEndian;
                                        }
                                        gen2Settings.Address = actualNewAddress;
                                        gen2Found = true;
                                    }
                                    
                                }
                            }
                            if (!rpuFound && ScanForRpus)
                            {
                                settings.Address = 252;
                                SettingsService.SaveConnectionSettings(settings);

                                {
                                    decimal newAddress;
                                    var success = _readRpuAddressFromBroadcastOp.ExecuteRead(
                                        out newAddress,
                                        MillisecondsTimeout);
                                    if (success)
                                    {
                                        rpuSettings = settings.Clone();
                                        var actualNewAddress = (ushort)newAddress;
                                        if (actualNewAddress > MaxAddress)
                                        {
                                            actualNewAddress = (ushort)(
                                                ((0x00ff & actualNewAddress) << 8) |
                                                ((0xff00 & actualNewAddress) >> 8));
                                            rpuSettings.ByteOrder = Endian.BigEndian;
                                        }
                                        rpuSettings.Address = actualNewAddress;
                                        rpuFound = true;
                                    }
                                }
                            }

                            // With both devices found, the RPU's settings are saved so the
                            // settings operation can address the RPU. The controller's settings
                            // are written to it, and then the controller's settings are saved as
                            // active.
                            if (rpuFound && gen2Found)
                            {
                                if (gen2Settings != rpuSettings)
                                {
                                    SettingsService.SaveConnectionSettings(rpuSettings);
                                    var rpuOp = _rpuOperationFactory.GetOperation<RpuModbusConnectionSettingsOperation, ModbusConnectionSettings, ModbusSerialSettingsService>(SettingsService);

                                    rpuOp.ExecuteWrite(gen2Settings, MillisecondsTimeout);
                                    SettingsService.SaveConnectionSettings(gen2Settings);
                                    return true;
                                }
                            }
                            else if (!ScanForRpus && gen2Found)
                            {
                                SettingsService.SaveConnectionSettings(gen2Settings);
                                return true;
                            }
                        }
                    }

                }
            }
            // When the loops run out, the controller's snapshot wins over the RPU's, and if
            // neither device answered, the last combination tried stays saved.
            if (gen2Found) SettingsService.SaveConnectionSettings(gen2Settings);
            else if (rpuFound) SettingsService.SaveConnectionSettings(rpuSettings);
            return rpuFound || gen2Found;
        }

        /// <summary>
        /// Notifies the four connection flags by name regardless of whether they changed, since
        /// their setters skip notification for unchanged values.
        /// </summary>
        private void RaisePropertyChanged()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(ConnectedManually)));
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(ConnectedAuto)));
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(RpuConnectedManually)));
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(RpuConnectedAuto)));

                PropertyChanged(this, new PropertyChangedEventArgs(nameof(ConnectedManually)));
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(ConnectedAuto)));
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(RpuConnectedManually)));
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(RpuConnectedAuto)));
            }
        }

        public bool IsControllerConnected { get { return ConnectedManually || ConnectedAuto; } }

        public bool IsRpuConnected { get { return RpuConnectedManually || RpuConnectedAuto; } }


        public bool DataInvalid
        {
            get { return !IsControllerConnected; }
        }

        /// <summary>
        /// Remembers that a controller had been connected before clearing both controller flags;
        /// resetting the generation also resets the operation factory's copy.
        /// </summary>
        public void InvalidateData()
        {
            if (IsControllerConnected)
            {
                WasControllerConnected = true;
            }
            ConnectedManually = false;
            ConnectedAuto = false;
            ConnectedValveGen = Gen.Unknown;
        }

        /// <summary>
        /// Only re-probes and updates ConnectedValveGen; the connection flags are left as they are.
        /// </summary>
        public void RefreshData()
        {
            ConfirmConnectedToEasyDriveAndUpdateGen(haveAlreadyConnectedToUnknownDevice: false);
        }

        public bool RpuDataInvalid
        {
            get
            {
                return !IsRpuConnected;
            }
        }

        /// <summary>
        /// Clears WasControllerConnected as well as both RPU flags.
        /// </summary>
        public void InvalidateRpuData()
        {
            WasControllerConnected = false;
            RpuConnectedManually = false;
            RpuConnectedAuto = false;
        }

        /// <summary>
        /// Re-probes the RPU product type without changing the RPU flags.
        /// </summary>
        public void RefreshRpuData()
        {
            ConfirmConnectedToRpu(haveAlreadyConnectedToUnknownDevice: false);
        }

        public void Dispose()
        {
            _reconnectService.Dispose();
        }

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
