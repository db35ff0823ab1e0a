/*
 * View model for the digital IO tab. It holds two diffable values, the IO type and the
 * remote-controlled output command, and hands them to SetupDiffableProperties along with the
 * DifferencesService, which calls PushAction when the user pushes. Whenever the IO type changes,
 * three flags are recomputed, and those flags drive which input boxes and connection diagrams are
 * visible. Monitoring data keeps DigitalSignalValue at 0 or 1. A push writes both values through
 * their operations and then reads them back, and RefreshData re-reads the configuration after data
 * invalidation.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;
using static EasyDrive.Gen2Service.Utils.DigitallIoEnumExtensions;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class DigitalIoConfigViewModel : IDiffablePropertyContainer, INotifyPropertyChanged, IDataInvalidatorClient
    {
        private readonly PreferencesViewModel _preferencesViewModel;

        /// <summary>
        /// Replacing the whole DiffableProperty object raises change notifications for it and for
        /// PushAction. Edits to its working value do not go through this setter.
        /// </summary>
        public DiffableProperty<int> RemoteControlledDigitalOutCommand
        {
            get { return _digitalOutputRemoteControl; }

            set
            {
                if (_digitalOutputRemoteControl == value)
                {
                    return;
                }

                _digitalOutputRemoteControl = value;
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("RemoteControlledDigitalOutCommand");
            }
        }

        /// <summary>
        /// The constructor subscribes to the instance held at that time. Assigning a new instance
        /// later leaves HandleDigitalIoChanged wired to the old one.
        /// </summary>
        public DiffableProperty<DigitallIoEnum> DigitalIoType 
        { 
            get { return _digitalIoType; } 

            set
            {
                if (_digitalIoType == value)
                {
                    return;
                }

                _digitalIoType = value;
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("DigitalIoType");
            } 
        }

        public Visibility RemoteControlledVisibility
        {
            // Collapsed removes the element from layout entirely. AnyConnectionVisibility uses
            // Hidden instead, which keeps its layout space.
            get { return IsRemoteControlled ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility NonRemoteControlledVisibility
        {
            get { return !IsRemoteControlled ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility SignalToPositionVisibility
        {
            get { return DigitalToActualConnection ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility PositionToSignalVisibility
        {
            get { return ActualToDigitalConnection ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility AnyConnectionVisibility
        {
            get { return AnyConnection ? Visibility.Visible : Visibility.Hidden; }
        }

        public string DigitalIoTitle
        {
            get { return _digitalIoTitle; }

            private set
            {
                if (String.Equals(_digitalIoTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                
                _digitalIoTitle = value;
                RaisePropertyChanged("DigitalIoTitle");
            }
        }

        /// <summary>
        /// DigitalSignalValue must be a key of OnOffDict, otherwise the Dictionary indexer throws
        /// KeyNotFoundException. The monitoring subscription only ever sets 0 or 1.
        /// </summary>
        public string DigitalIoSignalValueString { get { return OnOffDict[DigitalSignalValue]; } }

        /// <summary>
        /// Returns whether or not to show this entire tab.  This feature is only supported for Gen2 valves.
        /// </summary>
        public bool ShowDigitalIo
        {
            // This is true for every ConnectedValveGen value other than Gen1, not only for Gen2.
            get { return !(_valveConnectService.ConnectedValveGen == Gen.Gen1); }
        }

        private IValveConnectService _valveConnectService;

        #region INotifyPropertyChanged pattern support

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        #endregion
        #region Member Variables

        // public for a static return for XAML
        public static Dictionary<DigitallIoEnum, ConcisableString> ConcisableOverallDigitalIoDict 
        { 
            // Exposed as a static passthrough so that XAML can bind to it without an instance.
            get { return ValveConfigStrings.ConcisableOverallDigitalIoDict; } 
        }

        public static Dictionary<DigitallIoEnum, string> OverallDigitalIoDict 
        { 
            get { return ValveConfigStrings.OverallDigitalIoDict; } 
        }

        private readonly IOperationWithReturn<DigitalIoConfiguration> _digitalIoOp;
        private readonly IOperationWithReturn<decimal> _digitalOutputRemoteOp;
        /// <summary>
        /// Keyed by the property names used in the constructor, mapping each one to the display
        /// name and tooltip shown for it.
        /// </summary>
        private readonly Dictionary<string, DisplayNameAndToolTip> _propertyDisplayNamesDictionary;

        public Dictionary<string, DisplayNameAndToolTip> PropertyDisplayNamesDictionary
        {
            get { return _propertyDisplayNamesDictionary; }
        }

        #endregion
        #region Properties

        private ConcurrentBag<IDiffableProperty> _diffableProperties;

        public ConcurrentBag<IDiffableProperty> DiffableProperties
        {
            get { return _diffableProperties; }

            set
            {
                if (_diffableProperties == value)
                {
                    return;
                }

                _diffableProperties = value;
                RaisePropertyChanged("DiffableProperties");
            }
        }

        public Dictionary<int, string> OnOffDict { get { return ValveConfigStrings.OnOffDict; } }

        private DiffableProperty<int> _digitalOutputRemoteControl;
        private DiffableProperty<DigitallIoEnum> _digitalIoType;
        private string _digitalIoTitle;

        /// <summary>
        /// True if "remote controlled" was selected.   We'll reveal an extra box for the user to enter in what
        /// value they would like to send out through the digital IO line.
        /// </summary>
        public bool IsRemoteControlled
        {
            get { return _isRemoteControlled; }

            private set 
            {
                if (_isRemoteControlled == value)
                {
                    return;
                }

                _isRemoteControlled = value;
                RaisePropertyChanged("RemoteControlledVisibility");
                RaisePropertyChanged("NonRemoteControlledVisibility");
                RaisePropertyChanged("IsRemoteControlled");
            }
        }

        /// <summary>
        /// These flags are private, so bindings use the Visibility properties and AnyConnection
        /// that the setter notifies.
        /// </summary>
        private bool DigitalToActualConnection
        {
            get { return _digitalToActualConnection; }

            set
            {
                if (_digitalToActualConnection == value)
                {
                    return;
                }

                _digitalToActualConnection = value;
                RaisePropertyChanged("SignalToPositionVisibility");
                // AnyConnection and AnyConnectionVisibility depend on both connection flags, so
                // both setters raise them.
                RaisePropertyChanged("AnyConnection");
                RaisePropertyChanged("AnyConnectionVisibility");
                RaisePropertyChanged("DigitalToActualConnection");
            }
        }

        private bool ActualToDigitalConnection
        {
            get { return _actualToDigitalConnection; }

            set
            {
                if (_actualToDigitalConnection == value)
                {
                    return;
                }

                _actualToDigitalConnection = value;
                RaisePropertyChanged("PositionToSignalVisibility");
                RaisePropertyChanged("AnyConnection");
                RaisePropertyChanged("AnyConnectionVisibility");
                RaisePropertyChanged("ActualToDigitalConnection");
            }
        }

        public bool AnyConnection
        {
            get
            {
                return DigitalToActualConnection || ActualToDigitalConnection;
            }
        }

        /// <summary>
        /// The method group is converted to a new Func&lt;bool&gt; on each get. Calling it runs the
        /// write and the read-back.
        /// </summary>
        public Func<bool> PushAction { get { return PushDigitalIoConfiguration; } }

        private bool _isRemoteControlled;
        private bool _digitalToActualConnection;
        private bool _actualToDigitalConnection;

        private int _digitalSignalValue;

        public int DigitalSignalValue 
        { 
            get { return _digitalSignalValue; }

            set
            {
                if (_digitalSignalValue == value)
                {
                    return;
                }
                
                _digitalSignalValue = value;
                RaisePropertyChanged("DigitalIoSignalValueString"); 
                RaisePropertyChanged("DigitalSignalValue"); 
            }
        }

        /// <summary>
        /// Read from preferences on every access, so a changed timeout applies to the next
        /// operation.
        /// </summary>
        public int MillisecondsTimeout { get { return _preferencesViewModel.DefaultMillisecondsTimeout; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Class constructor
        /// </summary>
        public DigitalIoConfigViewModel(DifferencesService differencesService, MonitoringDataService monitoringDataService,
            OperationFactory operationFactory, DataInvalidator dataInvalidator, PreferencesViewModel preferencesViewModel, 
            IValveConnectService valveConnectService)
        {
            // The keys match the names of the two diffable properties.
            _propertyDisplayNamesDictionary = new Dictionary<string, DisplayNameAndToolTip>
            {
                {"DigitalIoType", new DisplayNameAndToolTip(Gen2ServiceResources.DigitalIoConfigViewModel__propertyDisplayNamesDictionary_Digital_IO, ToolTips.DigitalIoSelectionEdit)},
                {"RemoteControlledDigitalOutCommand", new DisplayNameAndToolTip(Gen2ServiceResources.DigitalIoConfigViewModel__propertyDisplayNamesDictionary_Digital_Output_Command, ToolTips.DigitalIoStatus)}
            };

            _preferencesViewModel = preferencesViewModel;
            // HandleDigitalIoChanged and the subscription below dereference DigitalIoType, which
            // nothing else in this constructor assigns, so this call has to come first.
            this.SetupDiffableProperties(differencesService);
            dataInvalidator.Register(this);
            _valveConnectService = valveConnectService;
            // ShowDigitalIo is computed on each get, so re-raising it on PreviewConnected is what
            // makes the view re-read it.
            _valveConnectService.PreviewConnected += () => RaisePropertyChanged("ShowDigitalIo");

            DigitalIoTitle = Gen2ServiceResources.DigitalIoConfigViewModel_DigitalIoConfigViewModel_Setup;

            _digitalIoOp = operationFactory.GetOperation<DigitalIoConfigurationOperation,DigitalIoConfiguration>();
            _digitalOutputRemoteOp = operationFactory.GetOperation<RemoteControlledDigitalOutputOperation, decimal>();

            // we need to get the initial state of the view properly
            HandleDigitalIoChanged();
            // Any PropertyChanged from the IO type property, whatever its PropertyName, recomputes
            // the flags.
            DigitalIoType.PropertyChanged += (sender, args) => HandleDigitalIoChanged();
            // Any property change on the monitoring service refreshes the value, mapping
            // DigitalStatus true to 1 and false to 0.
            monitoringDataService.PropertyChanged += (sender, args) => DigitalSignalValue = monitoringDataService.MonitoringData.DigitalStatus ? 1 : 0;
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// For example, Input_Override on a non-Gen1 valve sets DigitalToActualConnection true and
        /// ActualToDigitalConnection false, so AnyConnection is true. On Gen1 both connection flags
        /// are false for every setting.
        /// </summary>
        private void HandleDigitalIoChanged()
        {
            var setting = DigitalIoType.WorkingValue;

            IsRemoteControlled = setting == DigitallIoEnum.Output_RemoteControl;

            DigitalToActualConnection = _valveConnectService.ConnectedValveGen != Gen.Gen1 &&
                setting == DigitallIoEnum.Input_Override;

            ActualToDigitalConnection = _valveConnectService.ConnectedValveGen != Gen.Gen1 &&
                                        (setting == DigitallIoEnum.Output_InPosition
                                        || setting == DigitallIoEnum.Output_FullyOpen
                                        || setting == DigitallIoEnum.Output_FullyClosed);
        }

        #endregion

        #region Public Methods

        public bool PushDigitalIoConfiguration()
        {
            var digitalIo = DigitalIoType.WorkingValue;

            // The combined enum is split into selection, output and input parts here. ReadConfig
            // rebuilds it with GetOverall.
            var config = new DigitalIoConfiguration(digitalIo.GetSelection(), digitalIo.GetOutput(), digitalIo.GetInput());

            // The write results are not inspected. The push's success comes only from the
            // read-back below.
            _digitalIoOp.ExecuteWrite(config, MillisecondsTimeout);
            // The remote output command is written whatever IO type is selected.
            _digitalOutputRemoteOp.ExecuteWrite(RemoteControlledDigitalOutCommand.WorkingValue,
                MillisecondsTimeout);

            return ReadDigitalIoConfiguration();
        }

        public bool DataInvalid
        {
            get { return _dataInvalid; }
            private set
            {
                if (_dataInvalid == value) return;

                _dataInvalid = value;
                RaisePropertyChanged("DataInvalid");
            }
        }

        private bool _dataInvalid;

        public void InvalidateData()
        {
            DataInvalid = true;
        }

        public void RefreshData()
        {
            // A refresh reads only the configuration, not the remote output value, and passes
            // ignoreExistingValues as true.
            ReadConfig(true);
        }


        public bool ReadDigitalIoConfiguration()
        {
            // The non-short-circuit &= means the remote value is read even when the configuration
            // read fails.
            var success = ReadConfig();
            success &= ReadRemoteControlValue();

            return success;
        }

        /// <summary>
        /// Returns true on success, false on fail.
        /// </summary>
        private bool ReadConfig(bool ignoreExistingValues = false)
        {
            DigitalIoConfiguration digitalIoConfig;
            var success = _digitalIoOp.ExecuteRead(out digitalIoConfig, MillisecondsTimeout);

            if (success)
            {
                // DataInvalid is cleared only after a successful read. InvalidateData is what sets
                // it.
                DataInvalid = false;
                var overallDigIo = digitalIoConfig.GetOverall();

                // The accept result replaces the read result, so the method returns true only if
                // both the read and the accept succeed.
                success = DigitalIoType.AcceptIfValueMatchesWorkingValue(overallDigIo, ignoreExistingValues);

            }
            return success;
        }

        /// <summary>
        /// Returns true on success, false on fail.
        /// </summary>
        private bool ReadRemoteControlValue()
        {
            decimal remoteControlValue;
            var success = _digitalOutputRemoteOp.ExecuteRead(out remoteControlValue, MillisecondsTimeout);

            if (success)
            {
                // The decimal-to-int cast truncates toward zero. For example, 1.9 becomes 1, and
                // -0.5 becomes 0.
                success &= RemoteControlledDigitalOutCommand.AcceptIfValueMatchesWorkingValue((int)remoteControlValue, false);
            }
            return success;
        }



        #endregion
    }
}
