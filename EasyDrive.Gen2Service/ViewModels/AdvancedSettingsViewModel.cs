using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Services;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
    /// <summary>
    /// The advanced settings wizard. It changes the valve type, offering the types the preferences
    /// and the connected valve's firmware allow, and sets the valve and motor serial numbers, which
    /// can only be set while they are still 0. Each step is an AdvancedSettingsState.
    /// </summary>
    public class AdvancedSettingsViewModel : INotifyPropertyChanged
    {
        private readonly OperationFactory _operationFactory;
        private readonly ManufacturingDataService _manufacturingDataService;
        private readonly ValveTypeViewModel _valveTypeViewModel;
        private readonly PreferencesViewModel _preferencesViewModel;
        private AdvancedSettingsState _state;
        private bool _visible;
        private Dictionary<ValveType, string> _valveTypeDictionary;
        /// <summary>
        /// The valve's type when the wizard opened; only a different selection is written.
        /// </summary>
        private ValveType _currentValveType;
        private ValveType _selectedValveType;
        private bool _canSetValveSerialNumber;
        private bool _canSetMotorSerialNumber;
        private uint _valveSerialNumber;
        private uint _motorSerialNumber;

        public event PropertyChangedEventHandler PropertyChanged;

        public AdvancedSettingsViewModel(OperationFactory operationFactory, ManufacturingDataService manufacturingDataService,
            ValveTypeViewModel valveTypeViewModel, PreferencesViewModel preferencesViewModel)
        {
            _operationFactory = operationFactory;
            _manufacturingDataService = manufacturingDataService;
            _valveTypeViewModel = valveTypeViewModel;
            _preferencesViewModel = preferencesViewModel;
        }

        public AdvancedSettingsState State
        {
            get { return _state; }
            private set
            {
                if (_state == value) return;
                _state = value;
                OnPropertyChanged("State");
            }
        }

        public bool Visible
        {
            get { return _visible; }
            private set
            {
                if (_visible == value) return;
                _visible = value;
                OnPropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Each get returns a new command. It opens the wizard afresh, rebuilding the choices and
        /// clearing any entered serial numbers.
        /// </summary>
        public ICommand ShowAdvancedSettingsCommand
        {
            get { return new DelegateCommand(ShowStartingPage); }
        }

        /// <summary>
        /// Closes the wizard at any step; a write already under way still finishes.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new DelegateCommand(() => Visible = false); }
        }

        public Dictionary<ValveType, string> ValveTypeDictionary
        {
            get { return _valveTypeDictionary; }
            private set
            {
                if (_valveTypeDictionary == value) return;
                _valveTypeDictionary = value;
                OnPropertyChanged("ValveTypeDictionary");
            }
        }

        public ValveType SelectedValveType
        {
            get { return _selectedValveType; }
            set
            {
                if (_selectedValveType == value) return;
                _selectedValveType = value;
                OnPropertyChanged("SelectedValveType");
            }
        }

        public bool CanSetValveSerialNumber
        {
            get { return _canSetValveSerialNumber; }
            private set
            {
                if (_canSetValveSerialNumber == value) return;
                _canSetValveSerialNumber = value;
                OnPropertyChanged("CanSetValveSerialNumber");
            }
        }

        public bool CanSetMotorSerialNumber
        {
            get { return _canSetMotorSerialNumber; }
            private set
            {
                if (_canSetMotorSerialNumber == value) return;
                _canSetMotorSerialNumber = value;
                OnPropertyChanged("CanSetMotorSerialNumber");
            }
        }

        /// <summary>
        /// The serial number to set; 0 leaves it unset.
        /// </summary>
        public uint ValveSerialNumber
        {
            get { return _valveSerialNumber; }
            set
            {
                if (_valveSerialNumber == value) return;
                _valveSerialNumber = value;
                OnPropertyChanged("ValveSerialNumber");
            }
        }

        public uint MotorSerialNumber
        {
            get { return _motorSerialNumber; }
            set
            {
                if (_motorSerialNumber == value) return;
                _motorSerialNumber = value;
                OnPropertyChanged("MotorSerialNumber");
            }
        }

        /// <summary>
        /// Read through on each use, so a change in the preferences applies to the next write.
        /// </summary>
        public int MillisecondsTimeout
        {
            get { return _preferencesViewModel.DefaultMillisecondsTimeout; }
        }

        private void ShowStartingPage()
        {
            // Uses the data the service already holds, so nothing is read from the valve here. It
            // must not be null, or the serial-number checks below throw.
            var manufacturingData = _manufacturingDataService.ManufacturingData;
            // A copy, so the filters never touch the shared ValveTypeViewModel.ValveTypeDictionary.
            var valveTypes = new Dictionary<ValveType, string>(ValveTypeViewModel.ValveTypeDictionary);
            // Unknown is never offered as a choice.
            valveTypes.Remove(ValveType.Unknown);
            // Filters the copy by preferences in place first. FilterByManufacturingData then
            // returns the dictionary that is shown.
            AvailableValveTypeService.FilterByPreferences(valveTypes, _preferencesViewModel);
            ValveTypeDictionary = AvailableValveTypeService.FilterByManufacturingData(valveTypes, manufacturingData);
            // SelectedValveType starts equal to this baseline, so no valve type is written unless
            // the user picks another one.
            _currentValveType = _valveTypeViewModel.ValveTypeProp.OriginalValue;
            SelectedValveType = _currentValveType;
            // A serial number that is already non-zero on the valve cannot be set here.
            CanSetValveSerialNumber = manufacturingData.ValveSerialNumber == 0;
            CanSetMotorSerialNumber = manufacturingData.MotorSerialNumber == 0;
            // Clears entries from an earlier opening. 0 means there is nothing to write.
            ValveSerialNumber = 0;
            MotorSerialNumber = 0;

            var prompt = Gen2ServiceResources.AdvancedSettingsViewModel_UserPrompt_When_attaching_an_easy_Drive_Actuator_to_a_new_valve__you_may_need_to_change_the_actuator_s_valve_type_to_match_the_valve__The_valve_will_not_operate_correctly_with_a_mismatched_valve_type_;
            // The serial-number sentence is added only when at least one serial number can still
            // be set.
            if (CanSetValveSerialNumber || CanSetMotorSerialNumber)
                prompt += Environment.NewLine + Gen2ServiceResources.AdvancedSettingsViewModel_UserPrompt__You_can_also_set_serial_numbers_that_are_not_currently_set_;
            State = new StartingState(Apply, prompt);
            Visible = true;
        }

        /// <summary>
        /// Serial numbers cannot be changed once written, so setting one asks for confirmation
        /// first; a valve type change alone is written at once.
        /// </summary>
        private void Apply()
        {
            if (ValveSerialNumber != 0 || MotorSerialNumber != 0)
                State = new ConfirmState(Write, GetChangingSerialNumberPrompt());
            else
                Write();
        }

        private string GetChangingSerialNumberPrompt()
        {
            // Only non-zero entries are named. With both set, they are joined by the localized
            // "and", e.g. "valve ... and motor ...?".
            var serialNumbers = new List<string>();
            if (ValveSerialNumber != 0)
                serialNumbers.Add(string.Format(Gen2ServiceResources.AdvancedSettingsViewModel_GetChangingSerialNumberPrompt_valve_serial_number_to__0_, ValveSerialNumber));
            if (MotorSerialNumber != 0)
                serialNumbers.Add(string.Format(Gen2ServiceResources.AdvancedSettingsViewModel_GetChangingSerialNumberPrompt_motor_serial_number_to__0_, MotorSerialNumber));
            // {0} and {1} name the valve type written along with the serial numbers.
            return string.Format(Gen2ServiceResources.AdvancedSettingsViewModel_GetChangingSerialNumberPrompt_The_valve_and_motor_serial_numbers_can_only_be_set_once_and_cannot_be_changed_once_set__0__0_Are_you_sure_you_want_to_set_the_,
                       ValveTypeViewModel.ValveTypeDictionary[SelectedValveType],
                       Gen2ServiceResources.ValveTypeViewModel_propertyDisplayNamesDictionary_SelectedValveTypeProp + ".")
                   + string.Join(Gen2ServiceResources.AdvancedSettingsViewModel_GetChangingSerialNumberPrompt__and_, serialNumbers) + "?";
        }

        private void Write()
        {
            // The writing state is shown before WriteSettings is handed to WrapWithAsync.
            State = new WritingValuesState(null);
            WrapWithAsync.WrapAndStart(WriteSettings);
        }

        /// <summary>
        /// Writes the changed valve type and the serial numbers entered, lists each result, then
        /// reads both back so the other screens show the new values.
        /// </summary>
        private void WriteSettings()
        {
            // success starts true and is ANDed with each result, so one failure marks the whole
            // run. &= does not short-circuit, so later writes still run after a failure.
            var results = new ResultsState(null);
            var success = true;
            // The valve type is written only if it differs from the value when the wizard opened.
            if (SelectedValveType != _currentValveType)
                success &= WriteSetting<ValveTypeOperation, ValveType>(SelectedValveType, results,
                    Gen2ServiceResources.AdvancedSettingsViewModel_WriteSettings_Wrote_Valve_Type,
                    Gen2ServiceResources.AdvancedSettingsViewModel_WriteSettings_Failed_to_Write_Valve_Type);
            if (ValveSerialNumber != 0)
                success &= WriteSetting<ValveSerialNumberOperation, uint>(ValveSerialNumber, results,
                    Gen2ServiceResources.AdvancedSettingsViewModel_WriteSettings_Wrote_Valve_Serial_Number,
                    Gen2ServiceResources.AdvancedSettingsViewModel_WriteSettings_Failed_to_Write_Valve_Serial_Number);
            if (MotorSerialNumber != 0)
                success &= WriteSetting<MotorSerialNumberOperation, uint>(MotorSerialNumber, results,
                    Gen2ServiceResources.AdvancedSettingsViewModel_WriteSettings_Wrote_Motor_Serial_Number,
                    Gen2ServiceResources.AdvancedSettingsViewModel_WriteSettings_Failed_to_Write_Motor_Serial_Number);
            results.UpdateMessage(success
                ? Gen2ServiceResources.AdvancedSettingsViewModel_WriteSettings_Successfully_wrote_all_settings_
                : Gen2ServiceResources.AdvancedSettingsViewModel_WriteSettings_Could_not_update_all_settings_);

            // Both rereads run whatever the outcome, so the screens show what the valve actually
            // holds. The results appear only after both finish.
            _valveTypeViewModel.ReadValveType();
            _manufacturingDataService.ReadManufacturingData();
            State = results;
        }

        /// <summary>
        /// Asks the factory for the operation on each call and adds exactly one line to results.
        /// </summary>
        private bool WriteSetting<TOperation, TValue>(TValue value, ResultsState results, string wroteMessage, string failedMessage)
            where TOperation : IOperationWithReturn<TValue>
        {
            var written = _operationFactory.GetOperation<TOperation, TValue>().ExecuteWrite(value, MillisecondsTimeout);
            results.UpdateMessage(written ? wroteMessage : failedMessage);
            return written;
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
