/*
 * Backs the valve command panel: it holds a 0 to 100 target position, clamps it and rounds it for
 * Gen1 valves, and sends it through PositionCommandService when the valve's stored control method
 * is a Modbus one. Step, min, max, on/off and text-box edits all go through the TargetPosition
 * setter, which keeps PendingTargetPosition and TextBoxTargetPosition in step and holds back
 * sending while an up or down button is pressed. The control method from
 * ValveConfigurationViewModel picks the visible panels and the title, while monitoring and alert
 * events feed contact states, analog current and the calibration flag. RefreshData reads the
 * valve's existing command each connection cycle, and InvalidateData marks everything stale until
 * then.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class CommandViewModel : INotifyPropertyChanged, IDataInvalidatorClient
    {
        private readonly PositionCommandService _positionCommandService;
        private readonly PreferencesViewModel _preferencesViewModel;
        private readonly ValveConfigurationViewModel _valveConfigurationViewModel;
        private readonly OperationFactory _operationFactory;
        /// <summary>
        /// Set only after RefreshData reads the valve's command successfully, and cleared by
        /// InvalidateData; while false, HandleValveConfigUpdate neither copies TargetPosition into
        /// the service nor updates the 4-20 units text.
        /// </summary>
        private bool _haveReadExistingModbusCommandThisConnectionCycle;
        private decimal _targetPosition;
        private readonly ValveConnectService _valveConnectService;
        /// <summary>
        /// While this or _downIsPressed is true, TargetPosition changes are stored but not sent;
        /// releasing the button sends the accumulated value once.
        /// </summary>
        private bool _upIsPressed;
        
        public bool UpIsPressed
        {
            get
            {
                return _upIsPressed;
            }
            set
            {
                if (_upIsPressed == value) return;
                _upIsPressed = value;
                OnPropertyChanged("_buttonIsPressed");
                OnPropertyChanged();
                // On release only, and only if the control method stored on the valve
                // (OriginalValue, not the edited WorkingValue) is Modbus, the target built up
                // while held is sent.
                if (!value && _valveConfigurationViewModel.ControlMethod.OriginalValue.IsModbus())
                    SendNewPositionCommand();
            }
        }

        private bool _downIsPressed;

        public bool DownIsPressed
        {
            get
            {
                return _downIsPressed;
            }
            set
            {
                if (_downIsPressed == value) return;
                _downIsPressed = value;
                OnPropertyChanged("_buttonIsPressed");
                OnPropertyChanged();
                // Same release-to-send rule as UpIsPressed, so holding either button batches
                // repeated steps into one command.
                if (!value && _valveConfigurationViewModel.ControlMethod.OriginalValue.IsModbus())
                    SendNewPositionCommand();
            }
        }

        /// <summary>
        /// True while either button is held; the TargetPosition setter checks it to defer sending.
        /// </summary>
        private bool _buttonIsPressed
        {
            get
            {
                return (DownIsPressed || UpIsPressed);
            }
        }
        public decimal PositionIncrement
        {
            get
            {
                // Gen1 valves step in whole-number positions; newer valves allow one decimal place
                return _connectedToGen1 ? 1m : .1m;
            }
        }

        private bool _connectedToGen1
        {
            get { return _valveConnectService.ConnectedValveGen == Gen.Gen1; }
        }

        private decimal _textBoxTargetPosition;

        private string _closeContactMade;
        /// <summary>
        /// Set from monitoring data: NormallyClosedState 0 shows the Off resource text, any other
        /// value the On text.
        /// </summary>
        public string CloseContactMade
        {
            get { return _closeContactMade; }
            private set
            {
                if (string.Equals(_closeContactMade, value)) return;
                _closeContactMade = value;
                OnPropertyChanged();
            }
        }

        private string _openContactMade;
        /// <summary>
        /// Same rule as CloseContactMade, driven by NormallyOpenState.
        /// </summary>
        public string OpenContactMade
        {
            get { return _openContactMade; }
            private set
            {
                if (string.Equals(_openContactMade, value)) return;
                _openContactMade = value;
                OnPropertyChanged();
            }
        }
        private string _commandTitle;
        public string CommandTitle
        {
            get { return _commandTitle; }
            private set
            {
                if (string.Equals(_commandTitle, value)) return;
                _commandTitle = value;
                OnPropertyChanged();
            }
        }
        private string _420Units;
        public string _4_20_Units
        {
            get { return _420Units; }
            private set
            {
                if (string.Equals(_420Units, value)) return;
                _420Units = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read live from preferences on each access, so a preference change takes effect without
        /// rebuilding this view model.
        /// </summary>
        public int MillisecondsTimeout
        {
            get
            {
                return _preferencesViewModel.DefaultMillisecondsTimeout;
            }
        }
        private decimal _analogInputCurrent;
        public decimal AnalogInputCurrent
        {
            get { return _analogInputCurrent; }
            set
            {
                if (decimal.Equals(_analogInputCurrent, value)) return;
                _analogInputCurrent = value;
                OnPropertyChanged();
            }
        }
        private bool _analogCalProblem;
        /// <summary>
        /// True when either the analog input or the analog span calibration out-of-range fault is
        /// active; recomputed on every alerts-service property change.
        /// </summary>
        public bool AnalogCalProblem
        {
            get { return _analogCalProblem; }
            private set
            {
                if (_analogCalProblem == value) return;
                _analogCalProblem = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// On means a target of at least half of TargetPositionMax, so 50 or more; 49.9 reads as
        /// off. Setting true jumps the target to 100 and false to 0 through the commands, so
        /// clamping and sending still apply.
        /// </summary>
        public bool CommandIsOn
        {
            get
            {
                return TargetPosition >= TargetPositionMax / 2m;
            }
            set
            {
                if (CommandIsOn == value) return;
                if (value)
                    SetTargetPositionToMaxCommand.Execute(null);
                else
                    SetTargetPositionToMinCommand.Execute(null);
                OnPropertyChanged();
            }
        }

        public CommandViewModel(OperationFactory operationFactory, MonitoringDataService monitoringDataService, PositionCommandService positionCommandService, ValveConfigurationViewModel valveConfigurationViewModel, DataInvalidator dataInvalidator, PreferencesViewModel preferencesViewModel, AlertsService alertsService, ValveConnectService valveConnectService)
        {
            _valveConnectService = valveConnectService;
            _operationFactory = operationFactory;
            _valveConfigurationViewModel = valveConfigurationViewModel;
            _positionCommandService = positionCommandService;
            _preferencesViewModel = preferencesViewModel;
            // Registers this object as a data invalidator client, so InvalidateData and
            // RefreshData can be driven from outside.
            dataInvalidator.Register(this);
            AcceptPendingTargetPosition = new DelegateCommand(() => TargetPosition = PendingTargetPosition);
            // Run once up front so visibilities and title match the current control method before
            // any change event arrives.
            HandleValveConfigUpdate(valveConfigurationViewModel);
            valveConfigurationViewModel.PropertyChanged += (sender, args) =>
            {
                // Only ControlMethod changes reshape the panel; other configuration property
                // changes are ignored.
                if (args.PropertyName == "ControlMethod")
                {
                    var valveConfig = sender as ValveConfigurationViewModel;
                    HandleValveConfigUpdate(valveConfig);
                }
            };
            // Any alerts-service property change recomputes the flag from both calibration faults.
            alertsService.PropertyChanged += (sender, args) => AnalogCalProblem = alertsService.AlertStatuses.AnalogInputCalibrationOutOfRangeFaultIsActive || alertsService.AlertStatuses.AnalogSpanCalibrationOutOfRangeFaultIsActive;
            // Any monitoring update counts as fresh data, so it clears DataInvalid as well as
            // copying the analog input value.
            monitoringDataService.PropertyChanged += (sender, args) => {
                DataInvalid = false; 
                AnalogInputCurrent = monitoringDataService.MonitoringData.AnalogInputControlValue; };
            monitoringDataService.PropertyChanged += (sender, args) => CloseContactMade = monitoringDataService.MonitoringData.NormallyClosedState == 0 ? Gen2ServiceResources.CommandViewModel_CommandViewModel_Off : Gen2ServiceResources.CommandViewModel_CommandViewModel_On;
            monitoringDataService.PropertyChanged += (sender, args) => OpenContactMade = monitoringDataService.MonitoringData.NormallyOpenState == 0 ? Gen2ServiceResources.CommandViewModel_CommandViewModel_Off : Gen2ServiceResources.CommandViewModel_CommandViewModel_On;
        }

        /// <summary>
        /// Recomputes the panel layout and title from the edited control method (WorkingValue),
        /// then, only if the valve's command was read this cycle, syncs the service's target and
        /// the 4-20 units text.
        /// </summary>
        private void HandleValveConfigUpdate(ValveConfigurationViewModel valveConfig)
        {
            var controlMethod = valveConfig.ControlMethod.WorkingValue;
            ManualPositioningVisibility = GetManualPositioningVisibility(controlMethod);
            ManualOnOffVisibility = GetManualOnOffVisibility(controlMethod);
            InputCurrentVisibility = GetInputCurrentVisibility(controlMethod);
            CloseContactVisibility = GetCloseContactVisibility(controlMethod);
            OpenContactVisibility = GetOpenContactVisibility(controlMethod);
            ControlVisibility = GetControlVisibility(controlMethod);
            // Manual-position methods show the command title, single or dual contact methods the
            // contact-status title, and all others the 4-20 mA signal title.
            if (controlMethod.UsesManualPosition())
                CommandTitle = Gen2ServiceResources.CommandViewModel_HandleValveConfigUpdate_Command;
            else if (controlMethod.IsDualOrSingleContact())
                CommandTitle = Gen2ServiceResources.CommandViewModel_HandleValveConfigUpdate_Contact_Status;
            else
                CommandTitle = Gen2ServiceResources.CommandViewModel_HandleValveConfigUpdate__4_20mA_Signal;
            if (_haveReadExistingModbusCommandThisConnectionCycle)
            {
                // Skipped while the control method has unsaved edits, so the service target is
                // only synced when the edited method matches the stored one.
                if (!valveConfig.ControlMethod.HasChanged)
                {
                    if (controlMethod.IsModbus())
                    {
                        // A plain property assignment on the service; unlike
                        // SendNewPositionCommand it does not call SetPosition.
                        _positionCommandService.TargetPosition = TargetPosition;
                    }
                }
                // Local420PositioningWithResistor shows volts; every other method shows mA.
                var is1_5Volt = _valveConfigurationViewModel.ControlMethod.WorkingValue == ControlMethod.Local420PositioningWithResistor;
                _4_20_Units = is1_5Volt ? Gen2ServiceResources.CommandViewModel_HandleValveConfigUpdate_V : Gen2ServiceResources.CommandViewModel_HandleValveConfigUpdate_mA;
            }
        }
        private const decimal TargetPositionMax = 100m;
        private const decimal TargetPositionMin = 0m;
        /// <summary>
        /// A new command is built on each read. Example: Gen2 at 99.95 gives min(100, 100.05) =
        /// 100; Gen1 at 42 gives 43.
        /// </summary>
        public ICommand IncreaseTargetPositionCommand
        {
            get
            {
                return new DelegateCommand(() => TargetPosition = Math.Min(TargetPositionMax, TargetPosition + PositionIncrement));
            }
        }
        /// <summary>
        /// Floors at 0: Gen2 at 0.05 gives max(0, -0.05) = 0.
        /// </summary>
        public ICommand DecreaseTargetPositionCommand
        {
            get
            {
                return new DelegateCommand(() => TargetPosition = Math.Max(TargetPositionMin, TargetPosition - PositionIncrement));
            }
        }


        /// <summary>
        /// Goes through the TargetPosition setter, so syncing the text box and sending follow as
        /// for any other change.
        /// </summary>
        public ICommand SetTargetPositionToMaxCommand
        {
            get
            {
                return new DelegateCommand(() => TargetPosition = TargetPositionMax);
            }
        }

        public ICommand SetTargetPositionToMinCommand
        {
            get
            {
                return new DelegateCommand(() => TargetPosition = TargetPositionMin);
            }
        }

        /// <summary>
        /// Collapsed only for a contact control method on a Gen1 valve; visible in every other
        /// case.
        /// </summary>
        private Visibility GetControlVisibility(ControlMethod controlMethod)
        {
            return controlMethod.IsDualOrSingleContact() && _valveConnectService.ConnectedValveGen == Gen.Gen1 ? Visibility.Collapsed : Visibility.Visible;
        }

        private Visibility _manualPositioningVisibility;
        public Visibility ManualPositioningVisibility
        {
            get { return _manualPositioningVisibility; }
            private set
            {
                if (_manualPositioningVisibility == value) return;
                _manualPositioningVisibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Manual positioning appears only for ModbusPositioning, not for other Modbus methods.
        /// </summary>
        private static Visibility GetManualPositioningVisibility(ControlMethod controlMethod)
        {
            return controlMethod == ControlMethod.ModbusPositioning ? Visibility.Visible : Visibility.Collapsed;
        }

        private Visibility _ManualOnOffVisibility;
        public Visibility ManualOnOffVisibility
        {
            get { return _ManualOnOffVisibility; }
            private set
            {
                if (_ManualOnOffVisibility == value) return;
                _ManualOnOffVisibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Visible only for ModbusOnOff with valid data; this is evaluated only when
        /// HandleValveConfigUpdate runs, so a DataInvalid change alone does not update it.
        /// </summary>
        private Visibility GetManualOnOffVisibility(ControlMethod controlMethod)
        {
            return !DataInvalid && controlMethod == ControlMethod.ModbusOnOff ? Visibility.Visible : Visibility.Collapsed;
        }
        private Visibility _InputCurrentVisibility;
        public Visibility InputCurrentVisibility
        {
            get { return _InputCurrentVisibility; }
            private set
            {
                if (_InputCurrentVisibility == value) return;
                _InputCurrentVisibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shown for any control method that uses a 4-20 input.
        /// </summary>
        private Visibility GetInputCurrentVisibility(ControlMethod controlMethod)
        {
            return controlMethod.Uses420() ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Open contact shows for both single and dual contact methods, while close contact shows
        /// only for DualInputPositioning.
        /// </summary>
        private Visibility GetOpenContactVisibility(ControlMethod controlMethod)
        {
            return controlMethod.IsDualOrSingleContact() ? Visibility.Visible : Visibility.Collapsed;
        }
        private Visibility GetCloseContactVisibility(ControlMethod controlMethod)
        {
            return controlMethod == ControlMethod.DualInputPositioning ? Visibility.Visible : Visibility.Collapsed;
        }
        private Visibility _closeContactVisibility;
        public Visibility CloseContactVisibility
        {
            get { return _closeContactVisibility; }
            private set
            {
                if (_closeContactVisibility == value) return;
                _closeContactVisibility = value;
                OnPropertyChanged();
            }
        }
        private Visibility _openContactVisibility;
        public Visibility OpenContactVisibility
        {
            get { return _openContactVisibility; }
            private set
            {
                if (_openContactVisibility == value) return;
                _openContactVisibility = value;
                OnPropertyChanged();
            }

        }
        private Visibility _controlVisibility;
        public Visibility ControlVisibility
        {
            get { return _controlVisibility; }
            private set
            {
                if (_controlVisibility == value) return;
                _controlVisibility = value;
                OnPropertyChanged();
            }
        }
        private decimal _pendingTargetPosition;
        /// <summary>
        /// Value staged for the text box; it becomes the real target only when
        /// AcceptPendingTargetPosition runs.
        /// </summary>
        public decimal PendingTargetPosition
        {
            get
            {
                return _pendingTargetPosition;
            }
            set
            {
                if (decimal.Equals(_pendingTargetPosition, value)) return;
                _pendingTargetPosition = value;
                OnPropertyChanged();
                // Suspending stops the text box from writing back into TargetPosition, which would
                // otherwise apply and send the pending value immediately.
                _suspendTargetPositionUpdate = true;
                TextBoxTargetPosition = value;
                _suspendTargetPositionUpdate = false;
            }
        }

        private ICommand _acceptPendingTargetPosition;
        public ICommand AcceptPendingTargetPosition
        {
            get { return _acceptPendingTargetPosition; }
            private set
            {
                if (_acceptPendingTargetPosition == value) return;
                _acceptPendingTargetPosition = value;
                OnPropertyChanged();
            }
        }
        private bool _suspendTargetPositionUpdate;
        /// <summary>
        /// User edits in the text box go straight to TargetPosition unless PendingTargetPosition is
        /// writing the value.
        /// </summary>
        public decimal TextBoxTargetPosition
        {
            get
            {
                return _textBoxTargetPosition;
            }
            set
            {
                if (decimal.Equals(_textBoxTargetPosition, value)) return;
                _textBoxTargetPosition = value;
                OnPropertyChanged();
                if (!_suspendTargetPositionUpdate)
                    TargetPosition = value;
            }
        }
        public decimal TargetPosition
        {
            get
            {
                return _targetPosition;
            }
            set
            {
                // Compares the raw incoming value before rounding or clamping, so equal input
                // returns early with no notifications or send.
                if (Decimal.Equals(_targetPosition, value)) return;
                // Decimal Math.Round rounds midpoints to even: 37.6 becomes 38, 2.5 becomes 2 and
                // 3.5 becomes 4.
                if (_connectedToGen1)
                    value = Math.Round(value);
                // Out-of-range input is clamped: 120 is stored as 100 and -3 as 0; each branch
                // raises the same notifications.
                if (value < TargetPositionMin)
                {
                    _targetPosition = TargetPositionMin;
                    // Re-raised so bindings fetch fresh Increase and Decrease command instances
                    // after each target change.
                    OnPropertyChanged("IncreaseTargetPositionCommand");
                    OnPropertyChanged("DecreaseTargetPositionCommand");
                    OnPropertyChanged("CommandIsOn");
                    OnPropertyChanged();
                } 
                else if (value > TargetPositionMax)
                {
                    _targetPosition = TargetPositionMax;
                    OnPropertyChanged("IncreaseTargetPositionCommand");
                    OnPropertyChanged("DecreaseTargetPositionCommand");
                    OnPropertyChanged("CommandIsOn");
                    OnPropertyChanged();
                }
                else
                {
                    _targetPosition = value;
                    OnPropertyChanged("IncreaseTargetPositionCommand");
                    OnPropertyChanged("DecreaseTargetPositionCommand");
                    OnPropertyChanged("CommandIsOn");
                    OnPropertyChanged();
                }
                // The pending value and the text box show the target as clamped.
                PendingTargetPosition = _targetPosition;
                // Usually a no-op, since PendingTargetPosition has already set the text box to the
                // same value.
                TextBoxTargetPosition = _targetPosition;
                // Sending follows the stored control method, while visibilities follow the edited
                // one.
                ControlMethod controlMethod = _valveConfigurationViewModel.ControlMethod.OriginalValue;
                // A held button defers the send to its release.
                if (controlMethod.IsModbus() && !_buttonIsPressed)
                {
                    SendNewPositionCommand();
                }
            }
        }

        private void SendNewPositionCommand()
        {
            // Sends the stored field, so the service always gets the clamped and rounded value.
            _positionCommandService.SetPosition(_targetPosition);
        }
        private bool _dataInvalid;
        public bool DataInvalid
        {
            get { return _dataInvalid; }
            private set
            {
                if (_dataInvalid == value) return;
                _dataInvalid = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Marks data stale and forces the next RefreshData to read the valve's command again
        /// before any syncing.
        /// </summary>
        public void InvalidateData()
        {
            DataInvalid = true;
            _haveReadExistingModbusCommandThisConnectionCycle = false;
        }
        /// <summary>
        /// Reads the valve's current position command and adopts it as the target, then reruns the
        /// configuration update so layout and syncing reflect the new state.
        /// </summary>
        public void RefreshData()
        {
            DataInvalid = false;
            IOperationWithReturn<decimal> getCommandOperation = _operationFactory.GetOperation<SetPositionOperation, decimal>();
            decimal result;
            // The second argument is a fixed 1000, not MillisecondsTimeout.
            bool operationSucceeded = getCommandOperation.ExecuteRead(out result, 1000);
            if (operationSucceeded)
            {
                // Goes through the setter, so the read value is clamped, shown in the text box
                // and, for a Modbus method with no button held, sent back to the valve.
                TargetPosition = result;
                _haveReadExistingModbusCommandThisConnectionCycle = true;
            }
            // Runs even when the read failed; the syncing steps are then skipped unless an earlier
            // read this cycle succeeded.
            HandleValveConfigUpdate(_valveConfigurationViewModel);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name; copying the handler to a local
        /// first keeps the null check and the call on the same delegate.
        /// </summary>
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
