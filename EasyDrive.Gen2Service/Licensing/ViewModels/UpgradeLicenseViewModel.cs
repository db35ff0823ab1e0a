/*
 * Backs a license management view that moves licenses between a connected valve and two USB
 * dongles, and writes a software license key. Each command starts a work method through
 * WrapWithAsync.WrapAndStart. A work method sets InProgress and Message, calls LicensingService,
 * re-reads the valve and dongle licenses through UpdateAll, and only then posts its result
 * message. Reads build LicenseKeyViewModel arrays on the calling thread and queue UpdateCollection
 * on the dispatcher to refill the bound collections. Valve access is gated by LicensingEnabled,
 * which InvalidateData clears and RefreshData sets for any valve generation except Gen1.
 */
using System.ComponentModel;
using System.Linq;
using EasyDrive.Gen2Service.Licensing.Services;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.ViewModels;
using System.Collections.ObjectModel;
using System.Windows.Input;
using AlsaVel.Utils.Wpf;
using EasyDrive.LicenseDongle;

namespace EasyDrive.Gen2Service.Licensing.ViewModels
{
    public class UpgradeLicenseViewModel : IDataInvalidatorClient, INotifyPropertyChanged
    {
        private readonly LicensingService _licensingService;
        private readonly IDispatcher _dispatcher;
        private readonly IValveConnectService _valveConnectService;
        private readonly IValveConfigurationViewModel _valveConfigurationViewModel;

        private bool _manageLicensesVisible;

        #region property declarations

        private string _usb1SerialNumber;
        private string _usb2SerialNumber;
        /// <summary>
        /// The three collections are created in the constructor. The two dongle collections keep
        /// their instances and are only refilled; ValveLicenses is swapped for a new empty instance
        /// by InvalidateData.
        /// </summary>
        private ObservableCollection<LicenseKeyViewModel> _usb1Licenses;
        private ObservableCollection<LicenseKeyViewModel> _usb2Licenses;
        private ObservableCollection<LicenseKeyViewModel> _valveLicenses;
        private string _swLicenseKey;
        private string _message;

        private bool _usb1Connected;
        private bool _usb2Connected;
        private bool _success;
        private bool _valveHasLicenses;
        private bool _inProgress;
        private bool _licensingEnabled;
        private bool _dataInvalid;

        /// <summary>
        /// Besides its own name, the setter raises the names of command properties. Each command
        /// getter builds a new DelegateCommand, so these notifications make bindings fetch a fresh
        /// command object.
        /// </summary>
        public ObservableCollection<LicenseKeyViewModel> Usb1Licenses
        {
            get { return _usb1Licenses; }
            set
            {
                if (ReferenceEquals(_usb1Licenses, value)) return;
                _usb1Licenses = value;
                OnPropertyChanged("ShowManageLicensesCommand");
                OnPropertyChanged("WriteSoftwareKeyCommand");
                OnPropertyChanged("ScanForUsbCommand");
                OnPropertyChanged("Usb1Licenses");
            }
        }
        public ObservableCollection<LicenseKeyViewModel> Usb2Licenses
        {
            get { return _usb2Licenses; }
            set
            {
                if (ReferenceEquals(_usb2Licenses, value)) return;
                _usb2Licenses = value;
                OnPropertyChanged("ShowManageLicensesCommand");
                OnPropertyChanged("WriteSoftwareKeyCommand");
                OnPropertyChanged("ScanForUsbCommand");
                OnPropertyChanged("Usb2Licenses");
            }
        }

        public ObservableCollection<LicenseKeyViewModel> ValveLicenses
        {
            get { return _valveLicenses; }
            set
            {
                if (ReferenceEquals(_valveLicenses, value)) return;
                _valveLicenses = value;
                OnPropertyChanged("ShowManageLicensesCommand");
                OnPropertyChanged("WriteSoftwareKeyCommand");
                OnPropertyChanged("ScanForUsbCommand");
                OnPropertyChanged("ValveLicenses");
            }
        }
        public string Usb1SerialNumber
        {
            get { return _usb1SerialNumber; }
            private set
            {
                if (string.Equals(_usb1SerialNumber, value)) return;
                _usb1SerialNumber = value;
                OnPropertyChanged("Usb1SerialNumber");
            }
        }
        public string Usb2SerialNumber
        {
            get { return _usb2SerialNumber; }
            private set
            {
                if (string.Equals(_usb2SerialNumber, value)) return;
                _usb2SerialNumber = value;
                OnPropertyChanged("Usb2SerialNumber");
            }
        }
        public string SwLicenseKey
        {
            get { return _swLicenseKey; }
            set
            {
                if (string.Equals(_swLicenseKey, value)) return;
                _swLicenseKey = value;
                OnPropertyChanged("WriteSoftwareKeyCommand");
                OnPropertyChanged("SwLicenseKey");
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                if (string.Equals(_message, value)) return;
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Any change, opening or closing, also resets SwLicenseKey to an empty string, so a typed
        /// key is discarded either way.
        /// </summary>
        public bool ManageLicensesVisible
        {
            get { return _manageLicensesVisible; }
            private set
            {
                if (_manageLicensesVisible == value) return;
                _manageLicensesVisible = value;
                OnPropertyChanged("ManageLicensesVisible");
                SwLicenseKey = "";
            }
        }

        /// <summary>
        /// Derived from LicensingEnabled, whose setter raises the notification for this property.
        /// </summary>
        public bool TransferToValveEnabled
        {
            get { return LicensingEnabled; }
        }

        public bool AnyUsbConnected
        {
            get { return Usb1Connected || Usb2Connected; }
        }

        /// <summary>
        /// The setter also raises AnyUsbConnected, because that getter combines this value with
        /// Usb2Connected; Usb2Connected does the same.
        /// </summary>
        public bool Usb1Connected
        {
            get { return _usb1Connected; }
            private set
            {
                if (_usb1Connected == value) return;
                _usb1Connected = value;
                OnPropertyChanged("AnyUsbConnected");
                OnPropertyChanged("ShowManageLicensesCommand");
                OnPropertyChanged("WriteSoftwareKeyCommand");
                OnPropertyChanged("ScanForUsbCommand");
                OnPropertyChanged("Usb1Connected");
            }
        }
        public bool Usb2Connected
        {
            get { return _usb2Connected; }
            private set
            {
                if (_usb2Connected == value) return;
                _usb2Connected = value;
                OnPropertyChanged("AnyUsbConnected");
                OnPropertyChanged("ShowManageLicensesCommand");
                OnPropertyChanged("WriteSoftwareKeyCommand");
                OnPropertyChanged("ScanForUsbCommand");
                OnPropertyChanged("Usb2Connected");
            }
        }

        public bool Success
        {
            get { return _success; }
            private set
            {
                if (_success == value) return;
                _success = value;
                OnPropertyChanged("WriteSoftwareKeyCommand");
                OnPropertyChanged("Success");
            }
        }
        public bool ValveHasLicenses
        {
            get { return _valveHasLicenses; }
            private set
            {
                if (_valveHasLicenses == value) return;
                _valveHasLicenses = value;
                OnPropertyChanged("ValveHasLicenses");
            }
        }
        /// <summary>
        /// A plain flag, not a counter. A nested method that sets it false (UpdateAll,
        /// UpdateUsbLicensesAllUsb) clears it even while its caller is still working. The setter
        /// also raises ControlEnabled, which is its negation.
        /// </summary>
        public bool InProgress
        {
            get { return _inProgress; }
            private set
            {
                if (_inProgress == value) return;
                _inProgress = value;
                OnPropertyChanged("ControlEnabled");
                OnPropertyChanged("InProgress");
            }
        }
        public bool ControlEnabled
        {
            get { return !InProgress; }
        }
        public bool LicensingEnabled
        {
            get { return _licensingEnabled; }
            private set
            {
                if (_licensingEnabled == value) return;
                _licensingEnabled = value;
                OnPropertyChanged("TransferToValveEnabled");
                OnPropertyChanged("WriteSoftwareKeyCommand");
                OnPropertyChanged("LicensingEnabled");
            }
        }
        #endregion property declarations
        /// <summary>
        /// Opens the panel and reads both dongles; the valve list is not re-read here.
        /// </summary>
        public ICommand ShowManageLicensesCommand
        {
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(ShowControlAndUpdate)); }
        }

        public ICommand CloseManageLicensesCommand
        {
            get { return new DelegateCommand(() => ManageLicensesVisible = false); }
        }

        public ICommand WriteSoftwareKeyCommand
        {
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(WriteSoftwareKey)); }
        }

        public ICommand ScanForUsbCommand
        {
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(UpdateUsbLicensesAllUsb)); }
        }

        /// <summary>
        /// The command parameter is passed on as the license row. The key argument is the
        /// destination for the FromEasyDrive and between-key commands, and the source for the
        /// ToEasyDrive commands.
        /// </summary>
        public ICommand MoveToUsb1FromEasyDriveCommand
        {
            get { return new DelegateCommand((parm) => WrapWithAsync.WrapAndStart(() => TransferLicenseFromValve(parm, LicenseUsbKey.Usb1))); }
        }
        public ICommand MoveToUsb2FromEasyDriveCommand
        {
            get { return new DelegateCommand((parm) => WrapWithAsync.WrapAndStart(() => TransferLicenseFromValve(parm, LicenseUsbKey.Usb2))); }
        }
        public ICommand MoveToEasyDriveFromUsb1Command
        {
            get { return new DelegateCommand((parm) => WrapWithAsync.WrapAndStart(() => TranferLicenseToValve(parm, LicenseUsbKey.Usb1))); }
        }
        public ICommand MoveToEasyDriveFromUsb2Command
        {
            get { return new DelegateCommand((parm) => WrapWithAsync.WrapAndStart(() => TranferLicenseToValve(parm, LicenseUsbKey.Usb2))); }
        }
        public ICommand MoveToUsb1FromUsb2
        {
            get { return new DelegateCommand((parm) => WrapWithAsync.WrapAndStart(() => TransferLicenseBetweenKeys(parm, LicenseUsbKey.Usb1))); }
        }
        public ICommand MoveToUsb2FromUsb1
        {
            get { return new DelegateCommand((parm) => WrapWithAsync.WrapAndStart(() => TransferLicenseBetweenKeys(parm, LicenseUsbKey.Usb2))); }
        }

        /// <summary>
        /// Serializes UpdateValveLicenses, so two valve reads started from different paths never
        /// run at the same time.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Registers with the invalidator first, then creates empty collections so the bound lists
        /// and UpdateCollection never start from null.
        /// </summary>
        public UpgradeLicenseViewModel(LicensingService licensingService, IValveConnectService valveConnectService, IValveConfigurationViewModel valveConfigurationViewModel, DataInvalidator dataInvalidator)
        {
            dataInvalidator.Register(this);

            _valveConnectService = valveConnectService;
            _dispatcher = DispatcherFactory.GetDispatcher();
            _licensingService = licensingService;
            _valveConfigurationViewModel = valveConfigurationViewModel;

            Usb1Licenses = new ObservableCollection<LicenseKeyViewModel>();
            Usb2Licenses = new ObservableCollection<LicenseKeyViewModel>();
            ValveLicenses = new ObservableCollection<LicenseKeyViewModel>();
        }

        private void WriteSoftwareKey()
        {
            // Success is set before the refresh; its setter raises WriteSoftwareKeyCommand.
            Success = _licensingService.SendSoftwareKey(SwLicenseKey);

            // UpdateAll clears Message, so the result message comes after it to stay visible.
            UpdateAll();

            Message = Success ? "Transfer succeeded." : "Transfer failed.";
        }

        private void ShowControlAndUpdate()
        {
            ManageLicensesVisible = true;
            UpdateUsbLicensesAllUsb();
        }

        /// <summary>
        /// When LicensingEnabled is false, UpdateValveLicenses returns at once, so only the dongles
        /// are re-read.
        /// </summary>
        private void UpdateAll()
        {
            InProgress = true;

            UpdateValveLicenses();
            UpdateUsbLicensesAllUsb();

            InProgress = false;
        }

        private void UpdateUsbLicensesAllUsb()
        {
            InProgress = true;

            Message = "Reading USB1 licenses ...";
            // The connection state is the result of the license read, so a failed read shows the
            // dongle as disconnected.
            Usb1Connected = UpdateUsbLicenses(LicenseUsbKey.Usb1);

            string sn;
            if (Usb1Connected)
            {
                // If the serial number can be read, for example as 1234, the text becomes "Dongle
                // 1234"; otherwise it falls back to "Dongle Usb1". If the dongle is not connected,
                // the previous text is left unchanged.
                Usb1SerialNumber = "Dongle " + (_licensingService.TryReadSerialNumber(out sn, LicenseUsbKey.Usb1) ? sn : "Usb1");
            }

            Message = "Reading USB2 licenses ...";
            Usb2Connected = UpdateUsbLicenses(LicenseUsbKey.Usb2);

            if (Usb2Connected)
            {
                Usb2SerialNumber = "Dongle " + (_licensingService.TryReadSerialNumber(out sn, LicenseUsbKey.Usb2) ? sn : "Usb2");
            }

            // Clears the progress text, which is why callers set their result message after this
            // method returns.
            Message = "";

            InProgress = false;
        }

        private bool UpdateUsbLicenses(LicenseUsbKey usbKey)
        {
            EasyDriveLicense[] licArr;

            var result = _licensingService.TryGetLicensesFromKey(out licArr, usbKey);

            // The second constructor argument is the negation of the valve match. A dongle license
            // whose application has a hardware license on the valve gets false; any other gets
            // true. If the read fails, the array is empty and the collection is cleared.
            var mostRecentLicenseInfo = result
                                       ? licArr
                                           .Select((license) => new LicenseKeyViewModel(license, !MatchingHwLicenseOnValve(license)))
                                           .ToArray()
                                       : new LicenseKeyViewModel[0];

            // Any key other than Usb2 maps to the Usb1 collection.
            var collection = usbKey == LicenseUsbKey.Usb2 ? Usb2Licenses : Usb1Licenses;

            // The array is built on this thread; only the clear-and-refill of the bound collection
            // is queued on the dispatcher.
            _dispatcher.BeginInvoke(() => UpdateCollection(collection, mostRecentLicenseInfo));

            return result;
        }

        private bool MatchingHwLicenseOnValve(EasyDriveLicense dongleLic)
        {
            // When ValveLicenses is empty this returns false, so every dongle license gets true.
            // The list is read on the dispatcher thread, after the valve read queued there has
            // filled it.
            var matching = false;
            // Example: if the valve holds a hardware license named "Positioning", a dongle license
            // named "Positioning" matches. A software license with that name on the valve would
            // not count.
            _dispatcher.Invoke(() => matching = ValveLicenses.Any(valveLic =>
                                     valveLic.License.IsHardwareLicense &&
                                     dongleLic.ApplicationName == valveLic.ApplicationName));
            return matching;
        }

        private void TranferLicenseToValve(object viewModelAsObject, LicenseUsbKey sourceKey)
        {
            InProgress = true;
            Message = "In Progress ...";

            var viewModel = viewModelAsObject as LicenseKeyViewModel;

            // Moves exactly one unit to the valve. TransferLicenseBetweenKeys instead uses the
            // row's QuantityToMove.
            Success = _licensingService.TranferLicenseToValve(viewModel.License, 1, sourceKey);

            // Re-reads the valve and both dongles so the lists and the per-row match flags reflect
            // the transfer.
            UpdateAll();

            Message = Success ? "Transfer to valve succeeded." : "Transfer to valve failed.";

            InProgress = false;
        }

        private void TransferLicenseBetweenKeys(object viewModelAsObject, LicenseUsbKey destinationKey)
        {
            InProgress = true;
            Message = "In Progress ...";

            var viewModel = viewModelAsObject as LicenseKeyViewModel;

            // QuantityToMove is cast to uint for the service call. The source key is not passed;
            // only the destination is.
            Success = _licensingService.TransferLicenseBetweenKeys(viewModel.License, (uint)viewModel.QuantityToMove, destinationKey);

            UpdateAll();

            Message = Success ? "Transfer to USB key succeeded." : "Transfer to USB key failed.";

            InProgress = false;
        }

        private void TransferLicenseFromValve(object viewModelAsObject, LicenseUsbKey destinationUsbKey)
        {
            var license = (viewModelAsObject as LicenseKeyViewModel).License;

            // Refuses to remove the Positioning license while the active control method is a
            // positioning one. This check runs before InProgress is set, so no refresh happens and
            // the lists stay as they were.
            if (license.ApplicationName == "Positioning" && _valveConfigurationViewModel.ActiveControlMethod.IsPositioning())
            {
                Message = "You must put the valve into an On/Off control method before removing the Positioning license.";
                Success = false;
                return;
            }

            InProgress = true;
            Message = "In Progress ...";

            // The license's own Index is passed as the valve slot together with the license
            // object.
            Success = _licensingService.TryTransferLicenseFromDevice(license.Index, destinationUsbKey, license);

            UpdateAll();

            Message = Success ? "Transfer to USB key succeeded." : "Transfer to USB key failed.";

            InProgress = false;
        }

        /// <summary>
        /// Replaces the contents in place rather than swapping the instance, so bindings to the
        /// existing collection see the change. An empty array leaves it empty.
        /// </summary>
        private void UpdateCollection(ObservableCollection<LicenseKeyViewModel> collection,
            LicenseKeyViewModel[] mostRecentLicenseInfo)
        {
            collection.Clear();
            foreach (var keyViewModel in mostRecentLicenseInfo)
            {
                collection.Add(keyViewModel);
            }
        }

        public void UpdateValveLicenses(bool showStatusMessage = true)
        {
            // With licensing disabled, nothing is read and the existing list is left as it is.
            if (!LicensingEnabled) return;

            lock (_lock)
            {
                // The collection is captured before the read. If InvalidateData replaces it
                // meanwhile, the new collection stays empty.
                var collection = ValveLicenses;
                if (showStatusMessage) Message = "Reading valve licenses ...";

                EasyDriveLicense[] licArr;

                // On failure licArr is not used, and the valve list is emptied.
                var result = _licensingService.TryViewLicenses(out licArr, 2000);

                var mostRecentLicenseInfo = result
                                                ? licArr.Select((license, i) => new LicenseKeyViewModel(license, false))
                                                    .ToArray()
                                                : new LicenseKeyViewModel[0];

                // Set on the calling thread right away, before the queued collection refill has
                // run.
                ValveHasLicenses = mostRecentLicenseInfo.Length > 0;

                if (showStatusMessage) Message = "";

                _dispatcher.BeginInvoke(() => UpdateCollection(collection, mostRecentLicenseInfo));
            }
        }

        public bool DataInvalid
        {
            get { return _dataInvalid; }
            private set
            {
                if (_dataInvalid == value) return;
                _dataInvalid = value;
                OnPropertyChanged("DataInvalid");
            }
        }

        /// <summary>
        /// Disables licensing and shows an empty valve list until RefreshData succeeds. The new
        /// instance raises ValveLicenses and the command notifications through its setter.
        /// </summary>
        public void InvalidateData()
        {
            DataInvalid = true;

            LicensingEnabled = false;

            ValveLicenses = new ObservableCollection<LicenseKeyViewModel>();
        }

        public void RefreshData()
        {
            // Example: with a Gen1 valve, LicensingEnabled becomes false and DataInvalid stays
            // true. For any other generation, the flag is cleared and a valve read is started.
            LicensingEnabled = _valveConnectService.ConnectedValveGen != Gen.Gen1;

            if (!LicensingEnabled) return;

            DataInvalid = false;

            UpdateValveAsync();
        }

        private void UpdateValveAsync()
        {
            // Passes no argument, so the read shows its status message.
            WrapWithAsync.WrapAndStart(() => UpdateValveLicenses());
        }

        #region INotifyPropertyChanged members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a subclass can change how notifications are raised. With no subscribers,
        /// nothing is raised.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
