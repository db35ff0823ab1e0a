/*
 * Runs a span calibration on the valve and lets the user choose a valve type to push to the
 * device. The constructor subscribes to the shared valve type view model, builds the selectable
 * valve type list, passes this object to SetupDiffableProperties with the differences service, and
 * listens for alert changes. Running the command disables it, awaits CalibrationImplementation
 * through WrapWithAsync, then enables it again. While a calibration is in progress, alert changes
 * leave the status message alone, so the in-progress or timeout text stays visible. PushAction
 * hands out PushValveType, which copies the selected valve type into the shared property and
 * writes it only if the value differs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
    using ValveTypeEnum = ValveType;

    /// <summary>
    /// Exposes SelectedValveType as a diffable property, with its UI name and tooltip in
    /// PropertyDisplayNamesDictionary, so the differences service can compare its working value
    /// against the active value.
    /// </summary>
    public class SpanCalibrationViewModel : IDiffablePropertyContainer, INotifyPropertyChanged
    {
        private readonly IAlertsService _alertsService;
        private readonly IValveTypeViewModel _valveTypeViewModel;
        private readonly OperationFactory _operationFactory;
        /// <summary>
        /// Backing delegate for the explicit PropertyChanged event; RaisePropertyChanged and
        /// ValveTypeViewModelOnPropertyChanged invoke it directly.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;
        private bool _calibrationInProgress;
        /// <summary>
        /// Timeout for the calibration write. It is set only in the constructor, from the
        /// preferences default.
        /// </summary>
        private int _millisecondsTimeout;
        private string _statusMessage;
        /// <summary>
        /// Starts false and only follows ValveTypeIsStandalone once that property raises a change
        /// on the shared valve type view model.
        /// </summary>
        private bool _allowEditValveType;

        public SpanCalibrationViewModel(OperationFactory operationFactory, IAlertsService alertsService, 
            IValveTypeViewModel valveTypeViewModel, DifferencesService differencesService,
            PreferencesViewModel preferencesViewModel)
        {
            _operationFactory = operationFactory;
            _alertsService = alertsService;
            _valveTypeViewModel = valveTypeViewModel;
            // Each of the three handlers filters on a property name, so every change on the shared
            // view model reaches all three, but only the matching ones act.
            _valveTypeViewModel.PropertyChanged += ValveTypeViewModelOnPropertyChanged;
            _valveTypeViewModel.PropertyChanged += UpdateAllowEditValveTypeOnPropertyChanged;
            _valveTypeViewModel.PropertyChanged += UpdateValveTypeDictionaryOnPropertyChanged;
            // Fills the list once now, because the handler above only rebuilds it when
            // ValveTypeIsStandalone changes later.
            UpdateValveTypeDictionary();
            this.SetupDiffableProperties(differencesService);
            alertsService.ActiveAlerts.CollectionChanged +=
                (sender, args) => OnAlertStatusChanged();
            SpanCalibrationCommand =
                new DelegateCommand(RunCalibration);
            // Setting this raises a MillisecondsTimeout change, even though the property is
            // private.
            MillisecondsTimeout = preferencesViewModel.DefaultMillisecondsTimeout;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        public bool CalibrationInProgress
        {
            get
            {
                return _calibrationInProgress;
            }
            private set
            {
                // The equality guard skips redundant notifications; every setter in this class
                // follows the same pattern.
                if (_calibrationInProgress == value)
                    return;

                _calibrationInProgress = value;
                RaisePropertyChanged("CalibrationInProgress");
            }
        }

        private int MillisecondsTimeout
        {
            get
            {
                return _millisecondsTimeout;
            }
            set
            {
                if (_millisecondsTimeout == value)
                    return;

                _millisecondsTimeout = value;
                RaisePropertyChanged("MillisecondsTimeout");
            }
        }

        public string StatusMessage
        {
            get
            {
                return _statusMessage;
            }
            set
            {
                // Ordinal comparison, so a change that differs only in case still counts as a new
                // message.
                if (String.Equals(_statusMessage, value, StringComparison.Ordinal))
                    return;

                _statusMessage = value;
                RaisePropertyChanged("StatusMessage");
            }
        }

        public bool AllowEditValveType
        {
            get
            {
                return _allowEditValveType;
            }
            set
            {
                if (_allowEditValveType == value)
                    return;

                _allowEditValveType = value;
                RaisePropertyChanged("AllowEditValveType");
            }
        }

        public Func<bool> PushAction
        {
            // Each get returns a new delegate bound to PushValveType; the SelectedValveType setter
            // raises PushAction so bindings read it again.
            get { return PushValveType; }
        }

        public DiffableProperty<ValveType> SelectedValveType
        {
            get
            {
                return _selectedValveType;
            }
            set
            {
                // Reference comparison: assigning a different DiffableProperty instance notifies,
                // while changing the working value of the current one does not.
                if (_selectedValveType == value)
                    return;

                _selectedValveType = value;
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("SelectedValveType");
            }
        }

        public DelegateCommand SpanCalibrationCommand
        {
            get
            {
                return _spanCalibrationCommand;
            }
            private set
            {
                if (_spanCalibrationCommand == value)
                    return;

                _spanCalibrationCommand = value;
                RaisePropertyChanged("SpanCalibrationCommand");
            }
        }

        public DelegateCommand OpenValveTypeSettingCommand
        {
            get
            {
                return _openValveTypeSettingCommand;
            }
            private set
            {
                if (_openValveTypeSettingCommand == value)
                    return;

                _openValveTypeSettingCommand = value;
                RaisePropertyChanged("OpenValveTypeSettingCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the properties that can compare changes between the activeValue and workingValue.
        /// </summary>
        public ConcurrentBag<IDiffableProperty> DiffableProperties
        {
            get
            {
                return _diffableProperties;
            }
            set
            {
                if (_diffableProperties == value)
                    return;

                _diffableProperties = value;
                RaisePropertyChanged("DiffableProperties");
            }
        }

        /// <summary>
        ///     Gets the mapping of property names to their name in the UI.
        /// </summary>
        public Dictionary<string, DisplayNameAndToolTip> PropertyDisplayNamesDictionary
        {
            get
            {
                return _propertyDisplayNamesDictionary;
            }
        }

        public string ValveType
        {
            get
            {
                return _valveTypeViewModel.ValveTypeString;
            }
        }

        public Dictionary<ValveType, string> ValveTypeDictionary
        {
            get
            {
                return _valveTypeDictionary;
            }
            set
            {
                if (_valveTypeDictionary == value)
                    return;

                _valveTypeDictionary = value;
                RaisePropertyChanged("ValveTypeDictionary");
            }
        }

        /// <summary>
        /// Holds a single entry, keyed by the property name string "SelectedValveType", which must
        /// match that property's name.
        /// </summary>
        private readonly Dictionary<string, DisplayNameAndToolTip> _propertyDisplayNamesDictionary =
            new Dictionary<string, DisplayNameAndToolTip>
            {
                {
                    "SelectedValveType",
                    new DisplayNameAndToolTip(
                        Gen2ServiceResources.ValveTypeViewModel_propertyDisplayNamesDictionary_SelectedValveTypeProp,
                        ToolTips.ValveTypeEdit)
                }
            };

        private void UpdateAllowEditValveTypeOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matches the property name as a literal string, so a rename on the shared view model
            // would silently stop this update.
            if (e.PropertyName == "ValveTypeIsStandalone")
                AllowEditValveType = _valveTypeViewModel.ValveTypeIsStandalone;
        }

        private void UpdateValveTypeDictionaryOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ValveTypeIsStandalone")
                UpdateValveTypeDictionary();
        }

        private void UpdateValveTypeDictionary()
        {
            // Copies the static dictionary, so removing Unknown below does not alter the shared
            // one.
            var valveTypeDictionary = new Dictionary<ValveType, string>(ValveTypeViewModel.ValveTypeDictionary);
            // Unknown is removed so it is never offered as a selectable valve type, before the list
            // is set and its change raised.
            valveTypeDictionary.Remove(ValveTypeEnum.Unknown);
            // Always assigns a new dictionary instance, so the reference check in the setter never
            // suppresses the change notification.
            ValveTypeDictionary = _valveTypeViewModel.ValveTypeIsStandalone
                ? AvailableValveTypeService.FilterByType(valveTypeDictionary, "Standalone")
                : valveTypeDictionary;
        }

        private void ValveTypeViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "ValveTypeString")
            {
                // ValveType reads ValveTypeString from the shared view model, so it is
                // re-announced whenever that source changes.
                if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs("ValveType"));
                // Copies the shared working value into the selection, then accepts it if it
                // matches, so the selection follows valve type changes made elsewhere.
                SelectedValveType.WorkingValue = _valveTypeViewModel.ValveTypeProp.WorkingValue;
                SelectedValveType.AcceptIfValueMatchesWorkingValue(_valveTypeViewModel.ValveTypeProp.WorkingValue, false);
            }
        }

        private async void RunCalibration()
        {
            // Disabling the command before the await stops a second click from starting an
            // overlapping calibration until this one finishes.
            SpanCalibrationCommand.DisableExecution();
            await WrapWithAsync.WrapAndStart(CalibrationImplementation);
            SpanCalibrationCommand.EnableExecution();
        }

        private void OnAlertStatusChanged()
        {
            // Ignores alert updates during a calibration, so the in-progress message is not
            // overwritten; CalibrationImplementation calls UpdateStatus itself on success.
            if (!CalibrationInProgress)
                UpdateStatus();
        }

        private void UpdateStatus()
        {
            // Re-reads the alert statuses before checking the flag, so the message reflects the
            // device's current state and not a cached one.
            _alertsService.ReadAlertStatuses();
            StatusMessage = _alertsService.AlertStatuses.ValveSpanCalibratedIsActive
                ? Gen2ServiceResources.SpanCalibrationViewModel_UpdateStatus_Valve_Span_Calibrated
                : Gen2ServiceResources.SpanCalibrationViewModel_UpdateStatus_Valve_Span_Not_Calibrated;
        }

        public void CalibrationImplementation()
        {
            // The flag is raised first and cleared last, so alert changes that occur during the
            // write, or while the final message is being set, do not replace that message.
            CalibrationInProgress = true;
            StatusMessage = Gen2ServiceResources.SpanCalibrationInProgress;
            var operation = _operationFactory.GetOperation<SpanCalibrationOperation, Object>();
            // Sends the calibration with no payload; a false result is reported as a timeout
            // rather than being re-checked against the alerts.
            var calibrationSuccessful = operation.ExecuteWrite(null, MillisecondsTimeout);
            if (calibrationSuccessful)
                UpdateStatus();
            else
                StatusMessage = Gen2ServiceResources.SpanCalibrationTimedOut;

            CalibrationInProgress = false;
        }

        public void RaisePropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool PushValveType()
        {
            // Starts true, so a selection that matches the current value returns success without
            // writing.
            var success = true;

            // Assigning first means HasChanged compares the user's selection against the shared
            // property's active value.
            _valveTypeViewModel.ValveTypeProp.WorkingValue = SelectedValveType.WorkingValue;
            if (_valveTypeViewModel.ValveTypeProp.HasChanged)
                success &= _valveTypeViewModel.WriteValveType();

            return success;
        }

        private ConcurrentBag<IDiffableProperty> _diffableProperties;
        private DiffableProperty<ValveType> _selectedValveType;
        private DelegateCommand _spanCalibrationCommand;
        private DelegateCommand _openValveTypeSettingCommand;
        private Dictionary<ValveType, string> _valveTypeDictionary;
    }
}
