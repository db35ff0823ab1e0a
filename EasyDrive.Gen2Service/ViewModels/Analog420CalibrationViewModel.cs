/*
 * Runs a step-by-step calibration of the valve's analog input (close and open positions) and
 * presents each step to a WPF view through property-change notifications. The current step lives
 * in a _420CalibrationState object. Each bound prompt, title, button text and visibility property
 * reads that object, and replacing it re-announces them all. Valves not reported as Gen1 go
 * through enter calibration, set close, set open and confirm, calling IAnalogCalibrationService at
 * each step and advancing only on an Ok reply. Gen1 valves instead write a close register and then
 * an open register. Any non-Ok reply ends in a failed or accepted-with-warning state, and the
 * stored positions are read back from the valve on connect and after confirming.
 */
using System;
using System.Collections.Generic;
using EasyDrive.Gen2Service.AnalogCalibration;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Utils.Wpf;
using Unity;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using EasyDrive.Gen2Service.Properties;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class Analog420CalibrationViewModel : INotifyPropertyChanged
    {
        private readonly DelegateCommand _acceptClosePositionCommand;
        private readonly DelegateCommand _acceptGen1ClosePositionCommand;
        private readonly DelegateCommand _acceptOpenPositionCommand;
        private readonly DelegateCommand _acceptGen1OpenPositionCommand;
        private readonly DelegateCommand _confirmValuesCommand;
        private readonly PreferencesViewModel _preferencesViewModel;
        private readonly IAnalogCalibrationService _analogCalibrationService;
        /// <summary>
        /// Maps the three nack codes that have their own wording to resource messages.
        /// ReportCalibrationFailed falls back to a generic message for any other code, such as
        /// NoResponse.
        /// </summary>
        private readonly Dictionary<AnalogCalibrationNackCode, string> _errorMessageDictionary;
        private readonly OperationFactory _operationFactory;
        private IValveConfigurationViewModel _valveConfigurationViewModel;
        /// <summary>
        /// Backing field for the wizard step. Assign it only through _state so bound views are
        /// notified.
        /// </summary>
        private _420CalibrationState __state;
        private decimal _analogInput;
        private DiffableProperty<decimal> _closePosition;
        private DiffableProperty<decimal> _openPosition;
        private string _units;
        private bool _gen2CalibrationValuesVisibility;
        private Visibility __420CalibrationVisibility;

        private _420CalibrationState _state
        {
            get { return __state; }
            set
            {
                // Equality is by reference. Assigning a new instance of the same state type, such
                // as a fresh Inactive on reconnect, still notifies. Assigning the instance already
                // held, as happens after ReportCalibrationFailed has set it, does nothing.
                if (ReferenceEquals(__state, value)) return;

                __state = value;
                // Every property that reads from the state must be listed here, or the view keeps
                // showing the previous step's value after a transition.
                OnPropertyChanged("NextCommand");
                OnPropertyChanged("NextButtonEnabled");
                OnPropertyChanged("ConductCalibrationCommand");
                OnPropertyChanged("Prompt");
                OnPropertyChanged("CalibrationStepTitle");
                OnPropertyChanged("CancelButtonText");
                OnPropertyChanged("NextButtonText");
                OnPropertyChanged("CalibrationFailedMessage");
                OnPropertyChanged("CalibrationFailedSummaryMessage");
                OnPropertyChanged("ToolTip");
                OnPropertyChanged("CannotProceedMessage");
                OnPropertyChanged("CloseCalibrationVisibility");
                OnPropertyChanged("OpenCalibrationVisibility");
                OnPropertyChanged("ConfirmCalibrationVisibility"); 
                OnPropertyChanged("NotConfirmCalibrationVisibility");
                OnPropertyChanged("PopupCalibrationVisibility");
                OnPropertyChanged("FailedVisibility");
                OnPropertyChanged("PromptVisibility");
                OnPropertyChanged("EditableUnitsVisibility");
                OnPropertyChanged("NextButtonVisibility");
                OnPropertyChanged("CalibrationFailed");
                OnPropertyChanged("_state");
            }
        }

        public Analog420CalibrationViewModel(OperationFactory operationFactory,
                                             IAnalogCalibrationService analogCalibrationService,
                                             IMonitoringDataService monitoringDataService,
                                             IValveConfigurationViewModel valveConfigurationViewModel,
                                             PreferencesViewModel preferencesViewModel,
                                             IValveConnectService valveConnectService)
        {
            _errorMessageDictionary = new Dictionary<AnalogCalibrationNackCode, string>
                {
                    { AnalogCalibrationNackCode.CalSpanTooSmall, Gen2ServiceResources.Analog420CalibrationViewModel__errorMessageDictionary_The_valve_rejected_the_calibration_values_because_the_Open_and_Close_values_were_less_than_4mA_apart__Recalibrate_with_values_at_least_4mA_apart_ },
                    { AnalogCalibrationNackCode.CalValuesOutOfExpectedRange, Gen2ServiceResources.Analog420CalibrationViewModel__errorMessageDictionary_The_valve_reported_that_it_read_a_mA_value_that_differed_significantly_from_the_entered_calibration_value__If_this_was_not_intentional__verify_calibration_setup_and_retry_calibration_ },
                    { AnalogCalibrationNackCode.SetValueOutOfRange, Gen2ServiceResources.Analog420CalibrationViewModel__errorMessageDictionary_Entered_value_is_out_of_range_ }
                };

            _valveConfigurationViewModel = valveConfigurationViewModel;
            _operationFactory = operationFactory;
            // No subscriber exists yet, so these notifications go nowhere. The assignment just
            // ensures the state-reading getters never see null.
            _state = new _420CalibrationState_Inactive();
            _analogCalibrationService = analogCalibrationService;
            _preferencesViewModel = preferencesViewModel;
            _acceptClosePositionCommand = new DelegateCommand(AcceptClosePosition);
            _acceptGen1ClosePositionCommand = new DelegateCommand(AcceptGen1ClosePosition);
            _acceptOpenPositionCommand = new DelegateCommand(AcceptOpenPosition);
            _acceptGen1OpenPositionCommand = new DelegateCommand(AcceptGen1OpenPosition);
            _confirmValuesCommand = new DelegateCommand(ConfirmValues);
            // Both positions must exist before ReadCloseAndOpenPositions runs below, because it
            // calls methods on them. The operation factory and preferences (which supply the
            // timeout) are already set by this point.
            ClosePosition = new DiffableProperty<decimal>();
            OpenPosition = new DiffableProperty<decimal>();
            
            if (valveConnectService.IsControllerConnected)
            {
                // Passing forceAcceptValue true loads the valve's stored positions as starting
                // values. A read that fails leaves that property as created.
                ReadCloseAndOpenPositions(forceAcceptValue: true);
                Gen2CalibrationValuesVisibility = valveConnectService.ConnectedValveGen != Services.Gen.Gen1;
            }
            // On each later connect, the positions are re-read and the wizard is reset to
            // Inactive, with no call to the calibration service.
            valveConnectService.Connected += () =>
            {
                if (valveConnectService.IsControllerConnected)
                {
                    ReadCloseAndOpenPositions(forceAcceptValue: true);
                    _state = new _420CalibrationState_Inactive();
                    Gen2CalibrationValuesVisibility = valveConnectService.ConnectedValveGen != Services.Gen.Gen1;
                }
            };
            // Any property change on the monitoring service, whatever its name, refreshes the live
            // reading.
            monitoringDataService.PropertyChanged +=
                (sender, args) => AnalogInputUpdated(monitoringDataService);
            // This visibility follows the control method's OriginalValue, while Units below
            // follows ActiveControlMethod. Until the first change event, Units stays null and this
            // visibility keeps Visible, the enum default.
            valveConfigurationViewModel.ControlMethod.PropertyChanged += (sender, args) =>
            _420CalibrationVisibility = ControlMethodExtensions.Uses420(valveConfigurationViewModel.ControlMethod.OriginalValue) ? Visibility.Visible : Visibility.Hidden;
            valveConfigurationViewModel.ControlMethod.PropertyChanged += (sender, args) =>
            Units = _controlMethodUsesVoltageInput ? "V" : "mA";
        }

        public decimal AnalogInput
        {
            get { return _analogInput; }
            set
            {
                if (decimal.Equals(_analogInput, value)) return;
                _analogInput = value;
                OnPropertyChanged("AnalogInput");
            }
        }

        private void AnalogInputUpdated(IMonitoringDataService monitoringDataService)
        {
            AnalogInput = monitoringDataService.MonitoringData.AnalogInputControlValue;
            // In the resistor-based voltage mode the state gets a quarter of the raw reading, so
            // an AnalogInput of 8.0 gives 2.0. Otherwise it gets the reading unchanged. Only the
            // state object current at that moment receives the value.
            _state.AnalogInputCurrent = _controlMethodUsesVoltageInput ? (AnalogInput / 4.0m) : AnalogInput;
            // These two are raised here because the state's AnalogInputCurrent changed without the
            // state reference changing, so the _state setter does not fire.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("CannotProceedMessage"));
                PropertyChanged(this, new PropertyChangedEventArgs("NextButtonEnabled"));
            }
        }

        public DiffableProperty<decimal> ClosePosition
        {
            get { return _closePosition; }
            set
            {
                // Replacing a position object also re-announces both command properties, so
                // bindings fetch a new command instance.
                if (ReferenceEquals(_closePosition, value)) return;
                _closePosition = value;
                OnPropertyChanged("ConductCalibrationCommand");
                OnPropertyChanged("CancelCommand");
                OnPropertyChanged("ClosePosition");
            }
        }

        public DiffableProperty<decimal> OpenPosition
        {
            get { return _openPosition; }
            set
            {
                if (ReferenceEquals(_openPosition, value)) return;
                _openPosition = value;
                OnPropertyChanged("ConductCalibrationCommand");
                OnPropertyChanged("CancelCommand");
                OnPropertyChanged("OpenPosition");
            }
        }

        /// <summary>
        /// The command is the one handed to the current state when it was built, so Next runs the
        /// accept method for whichever step is showing.
        /// </summary>
        public ICommand NextCommand
        {
            get { return _state.Command; }
        }

        public bool NextButtonEnabled
        {
            get { return _state.NextButtonEnabled; }
        }

        /// <summary>
        /// Each read builds a new command, and the work is passed to WrapWithAsync.WrapAndStart
        /// rather than called inline.
        /// </summary>
        public ICommand ConductCalibrationCommand
        {
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(ConductCalibration)); }
        }

        public ICommand CancelCommand
        {
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(Cancel)); }
        }

        /// <summary>
        /// Set from the control-method change handler: "V" in the resistor-based voltage mode, "mA"
        /// otherwise.
        /// </summary>
        public string Units
        {
            get { return _units; }
            private set
            {
                if (string.Equals(_units, value, StringComparison.Ordinal)) return;
                _units = value;
                OnPropertyChanged("ActualUnitsSignal");
                OnPropertyChanged("Units");
            }
        }

        /// <summary>
        /// Derived from Units, whose setter raises this name too. With "mA" it reads "Actual mA
        /// Signal:".
        /// </summary>
        public string ActualUnitsSignal
        {
            get { return string.Format("Actual {0} Signal:", Units); }
        }

        public string Prompt
        {
            get
            {
                return _state.Prompt;
            }
        }

        public string CalibrationStepTitle
        {
            get
            {
                return _state.CalibrationStepTitle;
            }
        }

        public string CancelButtonText
        {
            get
            {
                return _state.CancelButtonText;
            }
        }

        public string NextButtonText
        {
            get
            {
                return _state.NextButtonText;
            }
        }

        public string CalibrationFailedMessage
        {
            get { return _state.CalibrationFailedMessage; }
        }

        public string CalibrationFailedSummaryMessage
        {
            get { return _state.CalibrationFailedSummaryMessage; }
        }

        public string ToolTip
        {
            get
            {
                return _state.ToolTip;
            }
        }

        public string CannotProceedMessage
        {
            get
            {
                return _state.CannotProceedMessage;
            }
        }

        public Visibility CloseCalibrationVisibility
        {
            get
            {
                return _state.CloseCalibrationVisibility;
            }
        }

        public Visibility OpenCalibrationVisibility
        {
            get
            {
                return _state.OpenCalibrationVisibility;
            }
        }

        public Visibility ConfirmCalibrationVisibility
        {
            get
            {
                return _state.ConfirmCalibrationVisibility;
            }
        }

        public Visibility NotConfirmCalibrationVisibility
        {
            get
            {
                return _state.NotConfirmCalibrationVisibility;
            }
        }

        public Visibility PopupCalibrationVisibility
        {
            get
            {
                return _state.PopupCalibrationVisibility;
            }
        }

        public Visibility FailedVisibility
        {
            get
            {
                return _state.FailedVisibility;
            }
        }

        public Visibility PromptVisibility
        {
            get
            {
                return _state.PromptVisibility;
            }
        }

        public Visibility EditableUnitsVisibility
        {
            get
            {
                return _state.EditableUnitsVisibility;
            }
        }

        public Visibility NextButtonVisibility
        {
            get
            {
                return _state.NextButtonVisibility;
            }
        }

        /// <summary>
        /// Set on connect to whether the connection service reports a valve other than Gen1.
        /// </summary>
        public bool Gen2CalibrationValuesVisibility
        {
            get { return _gen2CalibrationValuesVisibility; }
            private set
            {
                if (_gen2CalibrationValuesVisibility == value) return;
                _gen2CalibrationValuesVisibility = value;
                OnPropertyChanged("Gen2CalibrationValuesVisibility");
            }
        }

        public Visibility _420CalibrationVisibility
        {
            get { return __420CalibrationVisibility; }
            private set
            {
                if (__420CalibrationVisibility == value) return;
                __420CalibrationVisibility = value;
                OnPropertyChanged("_420CalibrationVisibility");
            }
        }

        /// <summary>
        /// The accepted-with-warning state counts as not failed here, so
        /// CalValuesOutOfExpectedRange never sets this flag.
        /// </summary>
        public bool CalibrationFailed
        {
            get { return _state is _420CalibrationState_Failed && !(_state is _420CalibrationState_AcceptedWithWarning); }
        }

        /// <summary>
        /// Reads the generation from the operation factory, not from the connection service used
        /// for Gen2CalibrationValuesVisibility.
        /// </summary>
        private bool _isGen1
        {
            get { return (_operationFactory.ConnectedValveGen == EasyDrive.Gen2Service.Services.Gen.Gen1); } 
        }

        /// <summary>
        /// True only for Local420PositioningWithResistor. It drives both the displayed units and
        /// the quarter scaling of the live reading.
        /// </summary>
        private bool _controlMethodUsesVoltageInput
        {
            get { return _valveConfigurationViewModel.ActiveControlMethod == ControlMethod.Local420PositioningWithResistor; }    
        }

        /// <summary>
        /// Reads the close position and then the open position using the preference timeout. Each
        /// value goes to its property only when its own read succeeds, so one failed read does not
        /// block the other. The same local holds both results in turn. forceAcceptValue is true on
        /// connect and false after confirming.
        /// </summary>
        private void ReadCloseAndOpenPositions(bool forceAcceptValue = false)
        {
            decimal low;
            var setClosePosition = _operationFactory.GetOperation<AnalogClosePosition, decimal>();
            if (setClosePosition.ExecuteRead(out low, millisecondsTimeout: MillisecondsTimeout))
                ClosePosition.AcceptIfValueMatchesWorkingValue(low, forceAcceptValue);
            var setOpenPosition = _operationFactory.GetOperation<AnalogOpenPosition, decimal>();
            if (setOpenPosition.ExecuteRead(out low, millisecondsTimeout: MillisecondsTimeout))
                OpenPosition.AcceptIfValueMatchesWorkingValue(low, forceAcceptValue);
        }

        /// <summary>
        /// For Gen1 this only moves to the first Gen1 step and sends nothing yet. Otherwise,
        /// pending edits on both positions are reverted, calibration is exited and then entered
        /// again, and only an Ok reply from EnterCalibration opens the close step. Any other reply
        /// goes through ReportCalibrationFailed.
        /// </summary>
        public void ConductCalibration()
        {
            if (_isGen1)
            {
                _state = new _420CalibrationState_Gen1ClosePosition(_acceptGen1ClosePositionCommand, _controlMethodUsesVoltageInput);
            }
            else
            {
                ClosePosition.RevertDiff();
                OpenPosition.RevertDiff();
                _analogCalibrationService.ExitCalibration();
                var calibrationNackCode = _analogCalibrationService.EnterCalibration();

                if (calibrationNackCode != AnalogCalibrationNackCode.Ok)
                {
                    ReportCalibrationFailed(calibrationNackCode);
                }
                else
                { _state = new _420CalibrationState_ClosePosition(_acceptClosePositionCommand); }
            }
        }

        /// <summary>
        /// Writes 1 to the Gen1 close register. On success the open step follows, carrying the same
        /// voltage-input flag.
        /// </summary>
        private void AcceptGen1ClosePosition()
        {
            var operation = _operationFactory.GetOperation<WriteGen1AnalogCalCloseRegister, decimal>();
            // A write that fails or gets no answer stops the wizard at the failed state.
            _state = operation.ExecuteWrite(new decimal(1), millisecondsTimeout: MillisecondsTimeout)
                ? new _420CalibrationState_Gen1OpenPosition(_acceptGen1OpenPositionCommand, _controlMethodUsesVoltageInput)
                : ReportCalibrationFailed(AnalogCalibrationNackCode.NoResponse);
        }

        private void AcceptGen1OpenPosition()
        {
            var operation = _operationFactory.GetOperation<WriteGen1AnalogCalOpenRegister, decimal>();
            // Success ends the Gen1 run at Inactive with no confirm step. Failure maps to
            // NoResponse, which has no dictionary entry, so the result is the generic message and
            // a plain failed state.
            _state = operation.ExecuteWrite(new decimal(1), millisecondsTimeout: MillisecondsTimeout)
                ? new _420CalibrationState_Inactive()
                : ReportCalibrationFailed(AnalogCalibrationNackCode.NoResponse);
        }

        /// <summary>
        /// Sends the close position's working value. A non-Ok reply leaves the wizard in whatever
        /// state ReportCalibrationFailed sets; CalValuesOutOfExpectedRange in particular stops here
        /// with a warning instead of advancing.
        /// </summary>
        private void AcceptClosePosition()
        {
            var calibrationNackCode = _analogCalibrationService.SetClose(ClosePosition.WorkingValue);

            if (calibrationNackCode != AnalogCalibrationNackCode.Ok)
            {
                ReportCalibrationFailed(calibrationNackCode);
            }
            else
            {
                _state = new _420CalibrationState_OpenPosition(_acceptOpenPositionCommand);
            }
        }

        /// <summary>
        /// Follows the same pattern for the open position; an Ok reply leads to the confirm step.
        /// </summary>
        private void AcceptOpenPosition()
        {
            var calibrationNackCode = _analogCalibrationService.SetOpen(OpenPosition.WorkingValue);
            if (calibrationNackCode != AnalogCalibrationNackCode.Ok)
            {
                ReportCalibrationFailed(calibrationNackCode);
            }
            else
            {
                _state = new _420CalibrationState_Confirm(_confirmValuesCommand);
            }
        }

        /// <summary>
        /// Commits the calibration with SetDone. On either outcome it then reads both positions
        /// back and exits calibration.
        /// </summary>
        private void ConfirmValues()
        {
            var nackCode = _analogCalibrationService.SetDone();
            var success = nackCode == AnalogCalibrationNackCode.Ok;
            
            _state = success ? new _420CalibrationState_Inactive() : ReportCalibrationFailed(nackCode);
            // Reads back with forceAcceptValue false, unlike the constructor and connect paths.
            ReadCloseAndOpenPositions(forceAcceptValue: false);
            _analogCalibrationService.ExitCalibration();
        }

        /// <summary>
        /// The view returns to Inactive and both edits are reverted before the valve is told to
        /// cancel. SetCancel's result is not checked.
        /// </summary>
        private void Cancel()
        {
            _state = new _420CalibrationState_Inactive();
            ClosePosition.RevertDiff();
            OpenPosition.RevertDiff();
            _analogCalibrationService.SetCancel();
        }

        /// <summary>
        /// Picks the message for the code, sets _state and returns that same instance so callers
        /// can also assign it. The callers' second assignment is then skipped by the reference
        /// check. CalValuesOutOfExpectedRange gives the warning state with its dictionary message,
        /// SetValueOutOfRange gives a failed state with its own message, and NoResponse gives a
        /// failed state with the generic message.
        /// </summary>
        private _420CalibrationState ReportCalibrationFailed(AnalogCalibrationNackCode code)
        {
            string errorMessage;
            if (!_errorMessageDictionary.TryGetValue(code, out errorMessage))
                errorMessage = Gen2ServiceResources.Analog420CalibrationViewModel_ReportCalibrationFailed_Could_Not_Continue_Calibration;

            var acceptedWithWarning = code == AnalogCalibrationNackCode.CalValuesOutOfExpectedRange;
            _state = acceptedWithWarning
                ? new _420CalibrationState_AcceptedWithWarning(errorMessage)
                : new _420CalibrationState_Failed(errorMessage);
            return _state;
        }

        /// <summary>
        /// Read from preferences on every access, so a changed default applies to the next
        /// operation.
        /// </summary>
        public int MillisecondsTimeout
        {
            get { return _preferencesViewModel.DefaultMillisecondsTimeout; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local prevents an unsubscribe between the null check and
            // the call from causing a null invocation.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
