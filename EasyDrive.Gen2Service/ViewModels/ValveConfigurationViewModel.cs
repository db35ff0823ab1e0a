/*
 * Backs a WPF valve configuration screen with nine diffable settings: the control method and eight
 * movement parameters. Each setting keeps an accepted value and an edited WorkingValue. PushAll
 * writes the changed movement settings and then the control method through operations from
 * OperationFactory, then calls ReadAll, which reads both groups back and accepts device values
 * that match the working values. The visibility properties follow ControlMethod's WorkingValue and
 * the connected valve generation, and they are re-raised whenever ControlMethod raises
 * PropertyChanged. The control method choice list depends on generation and positioning license,
 * and DataInvalid is raised by the registered DataInvalidator and cleared by a successful movement
 * read.
 */
using EasyDrive.Gen2Service.Licensing.Services;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
    /// <summary>
    /// The property names passed to RaisePropertyChanged as strings must match the public property
    /// names exactly, because bindings look them up by name and nothing here checks them.
    /// </summary>
    public class ValveConfigurationViewModel : IDiffablePropertyContainer, INotifyPropertyChanged, IDataInvalidatorClient, IValveConfigurationViewModel
    {
        private readonly PreferencesViewModel _preferencesViewModel;
        private readonly OperationFactory _operationFactory;
        private readonly IValveConnectService _valveConnectService;
        private readonly ValveTypeViewModel _valveTypeViewModel;
        private LicensingService _licensingService;
        private readonly MonitorControlMethodAfterPositioningExpirationService _monitorControlMethodAfterPositioningExpirationService;

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check means a subscriber detaching
            // between the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
                // Any notification for the choice list is followed by one for ControlMethod, so a
                // bound selector re-applies its selected item against the new list; this only
                // happens when there is at least one subscriber.
                if (propertyName == "OverallValveControlTypeDict") RaisePropertyChanged("ControlMethod");
            }
        }

        #endregion PropertyChanged

        #region Wpf Commands

        /// <summary>
        /// Each get builds a new DelegateCommand, which is why setters raise
        /// "ReadConfigurationCommand": bindings fetch a fresh instance.
        /// </summary>
        public ICommand ReadConfigurationCommand
        {
            get
            {
                // ReadAll runs with ignoreExistingValues false, so only device values matching the
                // current working values are accepted.
                return new DelegateCommand(() => WrapWithAsync.WrapAndStart(() => ReadAll()));
            }
        }

        /// <summary>
        /// Hands out PushAll as a delegate so the view can run a push and get the read-back result;
        /// setters raise "PushAction" so bindings re-fetch it.
        /// </summary>
        public Func<bool> PushAction
        {
            get
            {
                return PushAll;
            }
        }

        #endregion Wpf Commands

        #region DiffableProperties

        /// <summary>
        /// The nine fields are read by the constructor right after
        /// SetupDiffableProperties(differencesService), so that call must run before anything here
        /// touches them.
        /// </summary>
        private DiffableProperty<ControlMethod> controlMethod;
        private DiffableProperty<Decimal> lowTravelCutoff;
        private DiffableProperty<ushort> modbusTimeout;
        private DiffableProperty<ushort> dualContactTimeout;
        private DiffableProperty<ushort> numberOfRetries;
        private DiffableProperty<Decimal> analogOnOffClosePosition;
        private DiffableProperty<Decimal> analogOnOffOpenPosition;
        private DiffableProperty<Decimal> lossOfSignalPosition;
        private DiffableProperty<Decimal> deadband;

        #endregion DiffableProperties

        #region DiffableProperties Setter+Getters

        /// <summary>
        /// Reports OriginalValue, the accepted control method, while the visibility getters use
        /// WorkingValue, the edited one.
        /// </summary>
        public ControlMethod ActiveControlMethod
        {
            get
            {
                return ControlMethod.OriginalValue;
            }
        }

        public DiffableProperty<ControlMethod> ControlMethod
        {
            get
            {
                return controlMethod;
            }
            set
            {
                // Assigning the same instance again returns early and raises nothing.
                if (controlMethod == value)
                {
                    return;
                }
                // After a new instance is assigned, every dependent property is re-raised;
                // "OverallValveControlTypeDict" already chains a "ControlMethod" notification, so
                // ControlMethod is announced twice per assignment.
                controlMethod = value;
                RaisePropertyChanged("ActiveControlMethod");
                RaisePropertyChanged("DeadbandVisibility");
                RaisePropertyChanged("LowTravelCutoffVisibility");
                RaisePropertyChanged("ModbusTimeoutVisibility");
                RaisePropertyChanged("DualContactTimeoutVisibility");
                RaisePropertyChanged("OpenClosePositionVisibility");
                RaisePropertyChanged("ManualPositionVisibility");
                RaisePropertyChanged("NumberOfRetriesVisibility");
                RaisePropertyChanged("LossOfSignalVisibility");
                RaisePropertyChanged("ControlVisibility");
                RaisePropertyChanged("ReadConfigurationCommand");
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("OverallValveControlTypeDict");
                RaisePropertyChanged("ControlMethod");
            }
        }

        public DiffableProperty<Decimal> LowTravelCutoff
        {
            get
            {
                return lowTravelCutoff;
            }
            set
            {
                if (lowTravelCutoff == value)
                {
                    return;
                }
                // Each of these setters re-raises the command and PushAction, so the view rebinds
                // to handlers that see the new property instance.
                lowTravelCutoff = value;
                RaisePropertyChanged("ReadConfigurationCommand");
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("LowTravelCutoff");
            }
        }

        public DiffableProperty<ushort> ModbusTimeout
        {
            get
            {
                return modbusTimeout;
            }
            set
            {
                if (modbusTimeout == value)
                {
                    return;
                }
                modbusTimeout = value;
                RaisePropertyChanged("ReadConfigurationCommand");
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("ModbusTimeout");
            }
        }

        public DiffableProperty<ushort> DualContactTimeout
        {
            get
            {
                return dualContactTimeout;
            }
            set
            {
                if (dualContactTimeout == value)
                {
                    return;
                }
                dualContactTimeout = value;
                RaisePropertyChanged("ReadConfigurationCommand");
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("DualContactTimeout");
            }
        }

        public DiffableProperty<ushort> NumberOfRetries
        {
            get
            {
                return numberOfRetries;
            }
            set
            {
                if (numberOfRetries == value)
                {
                    return;
                }
                numberOfRetries = value;
                RaisePropertyChanged("ReadConfigurationCommand");
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("NumberOfRetries");
            }
        }

        public DiffableProperty<Decimal> AnalogOnOffClosePosition
        {
            get { return analogOnOffClosePosition; }
            set
            {
                if (analogOnOffClosePosition == value)
                {
                    return;
                }
                analogOnOffClosePosition = value;
                RaisePropertyChanged("ReadConfigurationCommand");
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("AnalogOnOffClosePosition");
            }
        }

        public DiffableProperty<Decimal> AnalogOnOffOpenPosition
        {
            get { return analogOnOffOpenPosition; }
            set
            {
                if (analogOnOffOpenPosition == value)
                {
                    return;
                }
                analogOnOffOpenPosition = value;
                RaisePropertyChanged("ReadConfigurationCommand");
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("AnalogOnOffOpenPosition");
            }
        }

        public DiffableProperty<Decimal> LossOfSignalPosition
        {
            get { return lossOfSignalPosition; }
            set
            {
                if (lossOfSignalPosition == value)
                {
                    return;
                }
                lossOfSignalPosition = value;
                RaisePropertyChanged("ReadConfigurationCommand");
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("LossOfSignalPosition");
            }
        }

        public DiffableProperty<Decimal> Deadband
        {
            get { return deadband; }
            set
            {
                if (deadband == value)
                {
                    return;
                }
                deadband = value;
                RaisePropertyChanged("ReadConfigurationCommand");
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("Deadband");
            }
        }

        #endregion DiffableProperties Setter+Getters

        #region Visibility

        #region Visibility Members

        /// <summary>
        /// These wrap the timeout and loss-of-signal properties and are created once in
        /// SetupSpecialValueDecorators from the instances present at construction.
        /// </summary>
        private SpecialValueDecorator<ushort> dualContactTimeoutSpecialValueDecorator;
        private SpecialValueDecorator<ushort> modbusTimeSpecialValueDecorator;
        private SpecialValueDecorator<decimal> lossOfSignalPositionSpecialValueDecorator;

        public SpecialValueDecorator<ushort> DualContactTimeoutSpecialValueDecorator
        {
            get
            {
                return dualContactTimeoutSpecialValueDecorator;
            }
            set
            {
                if (dualContactTimeoutSpecialValueDecorator == value)
                {
                    return;
                }
                dualContactTimeoutSpecialValueDecorator = value;
                RaisePropertyChanged("DualContactTimeoutSpecialValueDecorator");
            }
        }

        public SpecialValueDecorator<ushort> ModbusTimeSpecialValueDecorator
        {
            get
            {
                return modbusTimeSpecialValueDecorator;
            }
            set
            {
                if (modbusTimeSpecialValueDecorator == value)
                {
                    return;
                }
                modbusTimeSpecialValueDecorator = value;
                RaisePropertyChanged("ModbusTimeSpecialValueDecorator");
            }
        }

        public SpecialValueDecorator<decimal> LossOfSignalPositionSpecialValueDecorator
        {
            get
            {
                return lossOfSignalPositionSpecialValueDecorator;
            }
            set
            {
                if (lossOfSignalPositionSpecialValueDecorator == value)
                {
                    return;
                }
                lossOfSignalPositionSpecialValueDecorator = value;
                RaisePropertyChanged("LossOfSignalPositionSpecialValueDecorator");
            }
        }

        #endregion Visibility Members

        #region Visibility Properties

        public Visibility DeadbandVisibility
        {
            get
            {
                // Visibility follows WorkingValue, so fields appear and disappear as the user
                // picks a method, before anything is pushed.
                return ControlMethod.WorkingValue.UsesDeadband() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility LowTravelCutoffVisibility
        {
            get
            {
                return ControlMethod.WorkingValue.UsesLowTravelCutoff() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility ModbusTimeoutVisibility
        {
            get
            {
                return ControlMethod.WorkingValue.UsesModbusTimeout() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility DualContactTimeoutVisibility
        {
            get
            {
                // Shown only when a Gen2 valve is connected and the working method uses this
                // timeout; otherwise collapsed even if the method would use it.
                return _valveConnectService.ConnectedValveGen == Gen.Gen2 && ControlMethod.WorkingValue.UsesDualContactTimeout() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility OpenClosePositionVisibility
        {
            get
            {
                return ControlMethod.WorkingValue.UsesOpenClosePosition() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility ManualPositionVisibility
        {
            get
            {
                return ControlMethod.WorkingValue.UsesManualPosition() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility NumberOfRetriesVisibility
        {
            get
            {
                // Same Gen2 condition as the dual contact timeout.
                return _valveConnectService.ConnectedValveGen == Gen.Gen2 && ControlMethod.WorkingValue.UsesNumberOfRetries() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility LossOfSignalVisibility
        {
            get
            {
                return ControlMethod.WorkingValue.UsesLossOfSignal() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility ControlVisibility
        {
            get
            {
                // Inverted logic compared with the others: visible by default, collapsed only for
                // a Gen1 valve whose working method is LocalSingleOnOff.
                return _valveConnectService.ConnectedValveGen == Gen.Gen1 && ControlMethod.WorkingValue == Utils.ControlMethod.LocalSingleOnOff ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        #endregion Visibility Properties

        #endregion Visibility

        /// <summary>
        /// Nine entries, one per diffable property, keyed by the exact property name so the view
        /// can look up a label and tooltip by name.
        /// </summary>
        private readonly Dictionary<string, DisplayNameAndToolTip> _propertyDisplayNamesDictionary = new Dictionary<string, DisplayNameAndToolTip>
        {
            {"ModbusTimeout",new DisplayNameAndToolTip(Properties.Gen2ServiceResources.ValveConfigurationViewModel__propertyDisplayNamesDictionary_Modbus_Timeout,ToolTips.ModbusTimeoutEdit)},
            {"DualContactTimeout",new DisplayNameAndToolTip(Properties.Gen2ServiceResources.ValveConfigurationViewModel__propertyDisplayNamesDictionary_Dual_Contact_Timeout,ToolTips.DualContactTimeoutEdit)},
            {"LowTravelCutoff",new DisplayNameAndToolTip(Properties.Gen2ServiceResources.ValveConfigurationViewModel__propertyDisplayNamesDictionary_Low_Travel_Cutoff,ToolTips.LowTravelCutoffEdit)},
            {"NumberOfRetries",new DisplayNameAndToolTip(Properties.Gen2ServiceResources.ValveConfigurationViewModel__propertyDisplayNamesDictionary_Retries,ToolTips.RetriesEdit)},
            {"Deadband",new DisplayNameAndToolTip(Properties.Gen2ServiceResources.ValveConfigurationViewModel__propertyDisplayNamesDictionary_Deadband,ToolTips.DeadbandEdit)},
            {"ControlMethod",new DisplayNameAndToolTip(Properties.Gen2ServiceResources.ValveConfigurationViewModel__propertyDisplayNamesDictionary_Control_Method,ToolTips.ControlMethodEditable)},
            {"AnalogOnOffClosePosition", new DisplayNameAndToolTip(Properties.Gen2ServiceResources.ValveConfigurationViewModel__propertyDisplayNamesDictionary_Analog_Close_Position, ToolTips.ClosePositionEdit)},
            {"AnalogOnOffOpenPosition", new DisplayNameAndToolTip(Properties.Gen2ServiceResources.ValveConfigurationViewModel__propertyDisplayNamesDictionary_Analog_Open_Position, ToolTips.OpenPositionEdit)},
            {"LossOfSignalPosition", new DisplayNameAndToolTip(Properties.Gen2ServiceResources.ValveConfigurationViewModel__propertyDisplayNamesDictionary_Loss_of_Signal_Position, ToolTips.LossOfSignalPositionEdit)},
        };

        /// <summary>
        /// The setup order matters: diffable properties first, then the decorators and
        /// ControlMethod hooks that read them, then the starting control method.
        /// </summary>
        public ValveConfigurationViewModel(OperationFactory operationFactory, DifferencesService differencesService,
            IValveConnectService valveConnectService, DataInvalidator dataInvalidator, MonitorControlMethodAfterPositioningExpirationService monitorControlMethodAfterPositioningExpirationService, PreferencesViewModel preferencesViewModel, LicensingService licensingService)
        {
            _licensingService = licensingService;
            _operationFactory = operationFactory;
            _monitorControlMethodAfterPositioningExpirationService = monitorControlMethodAfterPositioningExpirationService;
            this.SetupDiffableProperties(differencesService);
            dataInvalidator.Register(this);
            // License changes can switch between the full and the no-positioning choice lists, so
            // the list is re-announced.
            _licensingService.PropertyChanged += (sender, args) => RaisePropertyChanged("OverallValveControlTypeDict");
            _valveConnectService = valveConnectService;
            // After connecting, the valve generation may differ, and the choice list depends on
            // it.
            _valveConnectService.PostConnected += () => RaisePropertyChanged("OverallValveControlTypeDict");
            SetupSpecialValueDecorators();
            SetupNotifyPropertyChangeForVisibilityProperties();
            _preferencesViewModel = preferencesViewModel;
            // Starts with LocalDualOnOff and commits it with AcceptDiff, so it becomes both the
            // working and the accepted value before any read from the valve.
            ControlMethod.WorkingValue = Utils.ControlMethod.LocalDualOnOff;
            ControlMethod.AcceptDiff();
        }

        #region Member Setup

        private void SetupSpecialValueDecorators()
        {
            // The two values given to each decorator are passed to SpecialValueDecorator as they
            // stand; the timeouts share one pair, and loss of signal uses its own.
            ModbusTimeSpecialValueDecorator = new SpecialValueDecorator<ushort>(ModbusTimeout, 0, 60);
            DualContactTimeoutSpecialValueDecorator = new SpecialValueDecorator<ushort>(DualContactTimeout, 0, 60);
            LossOfSignalPositionSpecialValueDecorator = new SpecialValueDecorator<Decimal>(LossOfSignalPosition, (Decimal)100.1, (Decimal)0.0);
        }

        private void SetupNotifyPropertyChangeForVisibilityProperties()
        {
            // Reflection picks up every public Visibility-typed property of the runtime type, so a
            // new visibility property is wired up without editing this method.
            var visibilityProperties = this.GetType().GetProperties().Where(prop => typeof(Visibility).IsAssignableFrom(prop.PropertyType));
            foreach (var propertyInfo in visibilityProperties)
            {
                // The foreach variable is captured fresh each pass, so each handler raises its own
                // property name and not the last one found.
                PropertyChangedEventHandler actionPropertyChanged = (sender, args) => RaisePropertyChanged(propertyInfo.Name);

                #region Visibility PropertyNames

                // All handlers hang off the ControlMethod instance present at this point; any
                // change it reports re-raises every visibility property.
                ControlMethod.PropertyChanged += actionPropertyChanged;

                #endregion Visibility PropertyNames

            }
        }

        #endregion Member Setup

        /// <summary>
        /// Reads with ignoreExistingValues true, which is passed to every
        /// AcceptIfValueMatchesWorkingValue call.
        /// </summary>
        public void RefreshData()
        {
            ReadAll(true);
        }

        public bool ReadAll(bool ignoreExistingValues = false)
        {
            var result = ReadMovementConfig(ignoreExistingValues);
            // The non-short-circuiting &= still reads the control method when the movement read
            // failed; the result is true only if both reads and all accepts succeed.
            result &= ReadValveTypeConfiguration(ignoreExistingValues);

            return result;
        }

        /// <summary>
        /// The write results are discarded; success is judged only by reading everything back and
        /// matching it against the working values.
        /// </summary>
        public bool PushAll()
        {
            PushMovementConfiguration();
            PushValveTypeConfiguration();

            return ReadAll();
        }

        private bool PushValveTypeConfiguration()
        {
            var op = _operationFactory.GetOperation<ValveControlMethodOperation, ControlMethod>();

            // Writes only when the control method has changed; an unchanged method counts as
            // success with no device call.
            return ControlMethod.HasChanged ? op.ExecuteWrite(ControlMethod.WorkingValue, MillisecondsTimeout) : true; 
        }

        private bool ReadValveTypeConfiguration(bool ignoreExistingValues = false)
        {
            ControlMethod readControlMethod;
            var op = _operationFactory.GetOperation<ValveControlMethodOperation, ControlMethod>();
            // The && means the value is offered to ControlMethod only when the read itself
            // succeeded.
            return op.ExecuteRead(out readControlMethod, MillisecondsTimeout) &&
                ControlMethod.AcceptIfValueMatchesWorkingValue(readControlMethod, ignoreExistingValues);
        }

        private void PushMovementConfiguration()
        {
            // ControlMethod is written separately by PushValveTypeConfiguration, so only the other
            // eight decide whether a movement write happens.
            var theRest = DiffableProperties.Where(prop => prop != ControlMethod);
            if (theRest.All(prop => prop.HasChanged == false))
            {
                return; // nothing to do
            }

            // Unlike the check above, this list can include ControlMethod. Example: retries
            // changed from 3 to 5 alone gives Count 1 and the single-value write; retries plus a
            // changed control method gives Count 2 and the full block write.
            var changes = DiffableProperties.Where(prop => prop.HasChanged).ToList();
            if (changes.Count == 1 && changes[0] == NumberOfRetries)
            {
                var retries = NumberOfRetries.WorkingValue;
                // The ushort working value widens implicitly to the decimal the operation expects.
                var opSingle = _operationFactory.GetOperation<NumberOfRetriesOperation, decimal>();
                opSingle.ExecuteWrite(retries, MillisecondsTimeout);
            }
            else
            {
                // Math.Round on decimal rounds half to even, so 12.25 becomes 12.2 and 12.35
                // becomes 12.4. The rounded value is kept in WorkingValue, which
                // ReadMovementConfig later compares against the device values.
                AnalogOnOffOpenPosition.WorkingValue = Math.Round(AnalogOnOffOpenPosition.WorkingValue, 1);
                AnalogOnOffClosePosition.WorkingValue = Math.Round(AnalogOnOffClosePosition.WorkingValue, 1);
                // The block write sends all eight fields from their working values, changed or
                // not.
                var newMovementConfiguration = new MovementConfiguration
                {
                    ModbusTimeout = ModbusTimeout.WorkingValue,
                    AnalogOnOffClosePosition = AnalogOnOffClosePosition.WorkingValue,
                    AnalogOnOffOpenPosition = AnalogOnOffOpenPosition.WorkingValue,
                    Deadband = Deadband.WorkingValue,
                    DualContactTimeout = DualContactTimeout.WorkingValue,
                    NumberOfRetries = NumberOfRetries.WorkingValue,
                    LossOfSignalPosition = LossOfSignalPosition.WorkingValue,
                    LowTravelCutoffPosition = LowTravelCutoff.WorkingValue
                };

                var op = _operationFactory.GetOperation<MovementConfigurationOperation, MovementConfiguration>();
                op.ExecuteWrite(newMovementConfiguration, MillisecondsTimeout);
            }
        }

        private bool ReadMovementConfig(bool ignoreExistingValues = false)
        {
            MovementConfiguration readMovementConfig;
            var op = _operationFactory.GetOperation<MovementConfigurationOperation, MovementConfiguration>();
            // If this read fails, the properties and DataInvalid stay untouched and false is
            // returned.
            var result = op.ExecuteRead(out readMovementConfig, MillisecondsTimeout);
            var combinedResult = result;
            // &= does not short-circuit, so every property gets its accept call even after an
            // earlier mismatch.
            if (result) // running all ACCEPT's always
            {
                // Only this movement read clears DataInvalid; the control method read never does.
                DataInvalid = false; // If read is successful, clear the invalid flags
                combinedResult &= AnalogOnOffOpenPosition.AcceptIfValueMatchesWorkingValue(readMovementConfig.AnalogOnOffOpenPosition, ignoreExistingValues);
                combinedResult &= AnalogOnOffClosePosition.AcceptIfValueMatchesWorkingValue(readMovementConfig.AnalogOnOffClosePosition, ignoreExistingValues);
                // The counts and timeouts are cast to ushort to match the diffable property type.
                combinedResult &= ModbusTimeout.AcceptIfValueMatchesWorkingValue((ushort)readMovementConfig.ModbusTimeout, ignoreExistingValues);
                combinedResult &= Deadband.AcceptIfValueMatchesWorkingValue(readMovementConfig.Deadband, ignoreExistingValues);
                combinedResult &= DualContactTimeout.AcceptIfValueMatchesWorkingValue((ushort)readMovementConfig.DualContactTimeout, ignoreExistingValues);
                combinedResult &= NumberOfRetries.AcceptIfValueMatchesWorkingValue((ushort)readMovementConfig.NumberOfRetries, ignoreExistingValues);
                combinedResult &= LossOfSignalPosition.AcceptIfValueMatchesWorkingValue(readMovementConfig.LossOfSignalPosition, ignoreExistingValues);
                combinedResult &= LowTravelCutoff.AcceptIfValueMatchesWorkingValue(readMovementConfig.LowTravelCutoffPosition, ignoreExistingValues);
            }

            return combinedResult;
        }


        /// <summary>
        /// Called through the subscription made in OverallValveControlTypeDict. It re-reads the
        /// control method with ignoreExistingValues true, then re-announces the choice list, which
        /// also re-announces ControlMethod.
        /// </summary>
        private void ExpiredPositioningLicenseNotInUse()
        {
            ReadValveTypeConfiguration(true);
            RaisePropertyChanged("OverallValveControlTypeDict");
        }

        #region IValveConfigurationViewModel

        /// <summary>
        /// The getter has a side effect: on the positioning branch it subscribes to the
        /// license-expiry event.
        /// </summary>
        public Dictionary<ControlMethod, string> OverallValveControlTypeDict 
        {
            get
            {
                // Gen1 valves always get their own list, regardless of license.
                if (_valveConnectService.ConnectedValveGen == Gen.Gen1) return ValveConfigStrings.Gen1OverallValveControlTypeDict;
                // The full list stays available while the accepted method is a positioning one,
                // even without a license, so the current value is still in the list.
                if (_licensingService.PositioningEnabled || ControlMethod.OriginalValue.IsPositioning())
                {
                    // Removing before adding keeps at most one subscription of this handler,
                    // however often bindings read the getter.
                    _monitorControlMethodAfterPositioningExpirationService.ExpiredPositioningLicenseNotInUse -= ExpiredPositioningLicenseNotInUse;
                    _monitorControlMethodAfterPositioningExpirationService.ExpiredPositioningLicenseNotInUse += ExpiredPositioningLicenseNotInUse;
                    return ValveConfigStrings.OverallValveControlTypeDict;
                }
                return ValveConfigStrings.OverallValveControlTypeDictNoPositioning;
            }
        }

        public Dictionary<string, DisplayNameAndToolTip> PropertyDisplayNamesDictionary
        {
            get
            {
                return _propertyDisplayNamesDictionary;
            }
        }

        #endregion IValveConfigurationViewModel

        public int MillisecondsTimeout
        {
            // Read from preferences on every access, so a changed default applies to the next
            // operation.
            get { return _preferencesViewModel.DefaultMillisecondsTimeout; }
        }

        #region Data Invalid Xaml Handlers

        private bool dataInvalid;
        public bool DataInvalid
        {
            get
            {
                return dataInvalid;
            }
            // Private, so only InvalidateData sets it and only a successful ReadMovementConfig
            // clears it.
            private set
            {
                if (dataInvalid == value)
                {
                    return;
                }
                dataInvalid = value;
                RaisePropertyChanged("DataInvalid");
            }
        }

        /// <summary>
        /// Called by the DataInvalidator this instance registered with in the constructor.
        /// </summary>
        public void InvalidateData()
        {
            DataInvalid = true;
        }

        #endregion Data Invalid Xaml Handlers

        /// <summary>
        /// A ConcurrentBag has no defined order, so it is only scanned with Where and All, never
        /// indexed by position.
        /// </summary>
        private ConcurrentBag<IDiffableProperty> diffableProperties;

        #region IDiffablePropertyContainer

        public ConcurrentBag<IDiffableProperty> DiffableProperties
        {
            get
            {
                return diffableProperties;
            }
            set
            {
                if (diffableProperties == value)
                {
                    return;
                }
                diffableProperties = value;
                // PushAction is re-raised because PushMovementConfiguration scans this collection.
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("DiffableProperties");
            }
        }

        #endregion
    }
}
