/*
 * View model for a confirmation dialog that resets the connected valve's configuration to factory
 * defaults. Its command hands ResetFactoryDefaults to WrapWithAsync.WrapAndStart, which calls the
 * manufacturing data service with the preferences timeout and then asks the connect service to
 * auto-connect. A DataInvalidator drives InvalidateData and RefreshData, and RefreshData updates
 * ConnectedToGen1 from the connected valve generation.
 */
using System.Windows.Input;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Properties;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class FactoryDefaultsViewModel : ConfirmationDialogViewModel, IDataInvalidatorClient
    {
        #region Fields
        private readonly ManufacturingDataService _manufacturingDataService;
        private readonly PreferencesViewModel _preferencesViewModel;
        private readonly ValveConnectService _valveConnectService;
        /// <summary>
        /// Set to true by InvalidateData and exposed through DataInvalid.
        /// </summary>
        private bool _dataInvalid;
        private bool _connectedToGen1;
        #endregion

        #region Public Properties
        public int MillisecondsTimeout
        {
            // Read on every access, so a changed preference applies to the next reset.
            get { return _preferencesViewModel.DefaultMillisecondsTimeout; }
        }

        public bool ConnectedToGen1
        {
            get
            {
                return _connectedToGen1;
            }
            private set
            {
                // Skips PropertyChanged when the value is unchanged, so bindings see only real
                // transitions.
                if (_connectedToGen1 == value)
                    return;

                _connectedToGen1 = value;
                OnPropertyChanged("ConnectedToGen1");
            }
        }

        public string Gen1ResetText
        {
            get
            {
                // Hard-coded steps, unlike the dialog title and text taken from
                // Gen2ServiceResources.
                return "To restore a Gen1 valve to factory defaults:\n" +
                    "   1. Remove power to valve\n" +
                    "   2. Place a jumper across the pins opposite the terminals\n" +
                    "   3. Apply power to the valve\n" +
                    "    4. Remove jumper.\n";
            }
        }
        #endregion

        #region Constructors
        public FactoryDefaultsViewModel(ManufacturingDataService manufacturingDataService, DataInvalidator dataInvalidator, PreferencesViewModel preferencesViewModel, ValveConnectService valveConnectService)
        {
            _valveConnectService = valveConnectService;
            _confirmationDialogTitle = Gen2ServiceResources.FactoryDefaultsViewModel_FactoryDefaultsViewModel_Reset_Factory_Defaults;
            _confirmationDialogText = Gen2ServiceResources.FactoryDefaultsViewModel_FactoryDefaultsViewModel_Are_you_sure_you_would_like_to_reset_all_configuration_settings_to_their_original_factory_defaults_;

            _manufacturingDataService = manufacturingDataService;
            // Registration lets the DataInvalidator call InvalidateData and RefreshData on this
            // instance.
            dataInvalidator.Register(this);
            _preferencesViewModel = preferencesViewModel;
        }
        #endregion

        #region Public Methods
        public override ICommand Command()
        {
            // A new DelegateCommand is built on each call, and the command ignores the bool
            // returned by ResetFactoryDefaults.
            return new DelegateCommand(() => WrapWithAsync.WrapAndStart(() => ResetFactoryDefaults()));
        }

        public bool ResetFactoryDefaults()
        {
            // The dialog is hidden before the service call, which is passed MillisecondsTimeout as
            // its timeout.
            ConfirmationDialogVisibility = false;

            _manufacturingDataService.ResetFactoryDefaults(MillisecondsTimeout);
            _valveConnectService.AutoConnect();
            return true;
        }
        #endregion

        #region Interface Implementation
        public bool DataInvalid
        {
            get { return _dataInvalid; }
        }

        public void InvalidateData()
        {
            _dataInvalid = true;
        }

        public void RefreshData()
        {
            // True only when the connected generation equals Gen.Gen1; any other generation gives
            // false.
            ConnectedToGen1 = _valveConnectService.ConnectedValveGen == Gen.Gen1;
        }
        #endregion
    }
}
