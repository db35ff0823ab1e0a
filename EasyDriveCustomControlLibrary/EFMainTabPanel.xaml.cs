using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using EasyDrive.Gen2Service.Licensing.ViewModels;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.ViewModels;

namespace EasyDriveCustomControlLibrary
{
    /// <summary>
    /// The main window's panel: one tab per screen, the pending-changes bar, user messages and the
    /// dialogs. Each view model set here becomes the DataContext of its screen; the panel's own
    /// DataContext is the HelpDocumentViewModel.
    /// </summary>
    public partial class EFMainTabPanel : UserControl
    {
        /// <summary>
        /// Each field must be named after its property plus "Property" and registered under the
        /// property's exact name, because XAML finds the property by that name. That name differs
        /// from the type name in places (DifferenceService, Analog4_20CalibrationViewModel).
        /// </summary>
        public static readonly DependencyProperty ModbusCommunicationViewModelProperty = Register<ModbusCommunicationViewModel>("ModbusCommunicationViewModel");
        public static readonly DependencyProperty CommandViewModelProperty = Register<CommandViewModel>("CommandViewModel");
        public static readonly DependencyProperty ChangeConnectionSettingsViewModelProperty = Register<ChangeConnectionSettingsViewModel>("ChangeConnectionSettingsViewModel");
        public static readonly DependencyProperty DifferenceServiceProperty = Register<DifferencesService>("DifferenceService");
        public static readonly DependencyProperty UserMessageViewModelProperty = Register<UserMessageViewModel>("UserMessageViewModel");
        public static readonly DependencyProperty ValveConfigurationViewModelProperty = Register<ValveConfigurationViewModel>("ValveConfigurationViewModel");
        public static readonly DependencyProperty MonitoringDataViewModelProperty = Register<MonitoringDataViewModel>("MonitoringDataViewModel");
        public static readonly DependencyProperty RpuMonitoringDataViewModelProperty = Register<RpuMonitoringDataViewModel>("RpuMonitoringDataViewModel");
        public static readonly DependencyProperty DeviceTagViewModelProperty = Register<DeviceTagViewModel>("DeviceTagViewModel");
        public static readonly DependencyProperty RpuDeviceTagViewModelProperty = Register<RpuDeviceTagViewModel>("RpuDeviceTagViewModel");
        public static readonly DependencyProperty DigitalIoConfigViewModelProperty = Register<DigitalIoConfigViewModel>("DigitalIoConfigViewModel");
        public static readonly DependencyProperty RpuConfigViewModelProperty = Register<RpuConfigViewModel>("RpuConfigViewModel");
        public static readonly DependencyProperty ManufacturingDataViewModelProperty = Register<ManufacturingDataViewModel>("ManufacturingDataViewModel");
        public static readonly DependencyProperty RpuManufacturingDataViewModelProperty = Register<RpuManufacturingDataViewModel>("RpuManufacturingDataViewModel");
        public static readonly DependencyProperty FactoryDefaultsViewModelProperty = Register<FactoryDefaultsViewModel>("FactoryDefaultsViewModel");
        public static readonly DependencyProperty RpuFactoryDefaultsViewModelProperty = Register<RpuFactoryDefaultsViewModel>("RpuFactoryDefaultsViewModel");
        public static readonly DependencyProperty NotificationViewModelProperty = Register<NotificationsViewModel>("NotificationViewModel");
        public static readonly DependencyProperty RpuNotificationViewModelProperty = Register<RpuNotificationsViewModel>("RpuNotificationViewModel");
        public static readonly DependencyProperty SpanCalibrationViewModelProperty = Register<SpanCalibrationViewModel>("SpanCalibrationViewModel");
        public static readonly DependencyProperty UpdateFirmwareViewModelProperty = Register<UpdateFirmwareViewModel>("UpdateFirmwareViewModel");
        public static readonly DependencyProperty RpuUpdateFirmwareViewModelProperty = Register<RpuUpdateFirmwareViewModel>("RpuUpdateFirmwareViewModel");
        public static readonly DependencyProperty PreferencesViewModelProperty = Register<PreferencesViewModel>("PreferencesViewModel");
        public static readonly DependencyProperty Analog4_20CalibrationViewModelProperty = Register<Analog420CalibrationViewModel>("Analog4_20CalibrationViewModel");
        public static readonly DependencyProperty ValveConnectServiceProperty = Register<ValveConnectService>("ValveConnectService");
        public static readonly DependencyProperty ValveTypeViewModelProperty = Register<ValveTypeViewModel>("ValveTypeViewModel");
        public static readonly DependencyProperty ClosingWithPendingChangesViewModelProperty = Register<ClosingWithPendingChangesViewModel>("ClosingWithPendingChangesViewModel");
        public static readonly DependencyProperty AdvancedSettingsViewModelProperty = Register<AdvancedSettingsViewModel>("AdvancedSettingsViewModel");
        public static readonly DependencyProperty UpgradeLicenseViewModelProperty = Register<UpgradeLicenseViewModel>("UpgradeLicenseViewModel");

        /// <summary>
        /// Every view model property stays null until the owner sets it, so a screen bound to one
        /// starts without a DataContext.
        /// </summary>
        public EFMainTabPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No metadata is passed here. The default value is therefore null for these reference
        /// types, there is no change callback and the value is not inherited. Registering the same
        /// name twice for this class throws when the type is first used.
        /// </summary>
        private static DependencyProperty Register<T>(string name)
        {
            return DependencyProperty.Register(name, typeof(T), typeof(EFMainTabPanel));
        }

        /// <summary>
        /// Bindings and styles call SetValue directly and skip these CLR wrappers. Any logic put in
        /// a getter or setter here would not run for them.
        /// </summary>
        public ModbusCommunicationViewModel ModbusCommunicationViewModel
        {
            get { return (ModbusCommunicationViewModel) GetValue(ModbusCommunicationViewModelProperty); }
            set { SetValue(ModbusCommunicationViewModelProperty, value); }
        }

        public CommandViewModel CommandViewModel
        {
            get { return (CommandViewModel) GetValue(CommandViewModelProperty); }
            set { SetValue(CommandViewModelProperty, value); }
        }

        public ChangeConnectionSettingsViewModel ChangeConnectionSettingsViewModel
        {
            get { return (ChangeConnectionSettingsViewModel) GetValue(ChangeConnectionSettingsViewModelProperty); }
            set { SetValue(ChangeConnectionSettingsViewModelProperty, value); }
        }

        public DifferencesService DifferenceService
        {
            get { return (DifferencesService) GetValue(DifferenceServiceProperty); }
            set { SetValue(DifferenceServiceProperty, value); }
        }

        public UserMessageViewModel UserMessageViewModel
        {
            get { return (UserMessageViewModel) GetValue(UserMessageViewModelProperty); }
            set { SetValue(UserMessageViewModelProperty, value); }
        }

        public ValveConfigurationViewModel ValveConfigurationViewModel
        {
            get { return (ValveConfigurationViewModel) GetValue(ValveConfigurationViewModelProperty); }
            set { SetValue(ValveConfigurationViewModelProperty, value); }
        }

        public MonitoringDataViewModel MonitoringDataViewModel
        {
            get { return (MonitoringDataViewModel) GetValue(MonitoringDataViewModelProperty); }
            set { SetValue(MonitoringDataViewModelProperty, value); }
        }

        public RpuMonitoringDataViewModel RpuMonitoringDataViewModel
        {
            get { return (RpuMonitoringDataViewModel) GetValue(RpuMonitoringDataViewModelProperty); }
            set { SetValue(RpuMonitoringDataViewModelProperty, value); }
        }

        public DeviceTagViewModel DeviceTagViewModel
        {
            get { return (DeviceTagViewModel) GetValue(DeviceTagViewModelProperty); }
            set { SetValue(DeviceTagViewModelProperty, value); }
        }

        public RpuDeviceTagViewModel RpuDeviceTagViewModel
        {
            get { return (RpuDeviceTagViewModel) GetValue(RpuDeviceTagViewModelProperty); }
            set { SetValue(RpuDeviceTagViewModelProperty, value); }
        }

        public DigitalIoConfigViewModel DigitalIoConfigViewModel
        {
            get { return (DigitalIoConfigViewModel) GetValue(DigitalIoConfigViewModelProperty); }
            set { SetValue(DigitalIoConfigViewModelProperty, value); }
        }

        public RpuConfigViewModel RpuConfigViewModel
        {
            get { return (RpuConfigViewModel) GetValue(RpuConfigViewModelProperty); }
            set { SetValue(RpuConfigViewModelProperty, value); }
        }

        public ManufacturingDataViewModel ManufacturingDataViewModel
        {
            get { return (ManufacturingDataViewModel) GetValue(ManufacturingDataViewModelProperty); }
            set { SetValue(ManufacturingDataViewModelProperty, value); }
        }

        public RpuManufacturingDataViewModel RpuManufacturingDataViewModel
        {
            get { return (RpuManufacturingDataViewModel) GetValue(RpuManufacturingDataViewModelProperty); }
            set { SetValue(RpuManufacturingDataViewModelProperty, value); }
        }

        public FactoryDefaultsViewModel FactoryDefaultsViewModel
        {
            get { return (FactoryDefaultsViewModel) GetValue(FactoryDefaultsViewModelProperty); }
            set { SetValue(FactoryDefaultsViewModelProperty, value); }
        }

        public RpuFactoryDefaultsViewModel RpuFactoryDefaultsViewModel
        {
            get { return (RpuFactoryDefaultsViewModel) GetValue(RpuFactoryDefaultsViewModelProperty); }
            set { SetValue(RpuFactoryDefaultsViewModelProperty, value); }
        }

        public NotificationsViewModel NotificationViewModel
        {
            get { return (NotificationsViewModel) GetValue(NotificationViewModelProperty); }
            set { SetValue(NotificationViewModelProperty, value); }
        }

        public RpuNotificationsViewModel RpuNotificationViewModel
        {
            get { return (RpuNotificationsViewModel) GetValue(RpuNotificationViewModelProperty); }
            set { SetValue(RpuNotificationViewModelProperty, value); }
        }

        public SpanCalibrationViewModel SpanCalibrationViewModel
        {
            get { return (SpanCalibrationViewModel) GetValue(SpanCalibrationViewModelProperty); }
            set { SetValue(SpanCalibrationViewModelProperty, value); }
        }

        public UpdateFirmwareViewModel UpdateFirmwareViewModel
        {
            get { return (UpdateFirmwareViewModel) GetValue(UpdateFirmwareViewModelProperty); }
            set { SetValue(UpdateFirmwareViewModelProperty, value); }
        }

        public RpuUpdateFirmwareViewModel RpuUpdateFirmwareViewModel
        {
            get { return (RpuUpdateFirmwareViewModel) GetValue(RpuUpdateFirmwareViewModelProperty); }
            set { SetValue(RpuUpdateFirmwareViewModelProperty, value); }
        }

        public PreferencesViewModel PreferencesViewModel
        {
            get { return (PreferencesViewModel) GetValue(PreferencesViewModelProperty); }
            set { SetValue(PreferencesViewModelProperty, value); }
        }

        public Analog420CalibrationViewModel Analog4_20CalibrationViewModel
        {
            get { return (Analog420CalibrationViewModel) GetValue(Analog4_20CalibrationViewModelProperty); }
            set { SetValue(Analog4_20CalibrationViewModelProperty, value); }
        }

        public ValveConnectService ValveConnectService
        {
            get { return (ValveConnectService) GetValue(ValveConnectServiceProperty); }
            set { SetValue(ValveConnectServiceProperty, value); }
        }

        public ValveTypeViewModel ValveTypeViewModel
        {
            get { return (ValveTypeViewModel) GetValue(ValveTypeViewModelProperty); }
            set { SetValue(ValveTypeViewModelProperty, value); }
        }

        public ClosingWithPendingChangesViewModel ClosingWithPendingChangesViewModel
        {
            get { return (ClosingWithPendingChangesViewModel) GetValue(ClosingWithPendingChangesViewModelProperty); }
            set { SetValue(ClosingWithPendingChangesViewModelProperty, value); }
        }

        public AdvancedSettingsViewModel AdvancedSettingsViewModel
        {
            get { return (AdvancedSettingsViewModel) GetValue(AdvancedSettingsViewModelProperty); }
            set { SetValue(AdvancedSettingsViewModelProperty, value); }
        }

        public UpgradeLicenseViewModel UpgradeLicenseViewModel
        {
            get { return (UpgradeLicenseViewModel) GetValue(UpgradeLicenseViewModelProperty); }
            set { SetValue(UpgradeLicenseViewModelProperty, value); }
        }

        /// <summary>
        /// The help documents are PDFs held in memory; the chosen one is written to the temporary
        /// folder and opened with the program the system has for PDFs.
        /// </summary>
        private void OpenHelpDocument_OnClick(object sender, RoutedEventArgs e)
        {
            // DataContext must be a HelpDocumentViewModel. Any other object makes this cast throw
            // InvalidCastException, and null makes the property access throw
            // NullReferenceException.
            var document = ((HelpDocumentViewModel) DataContext).ActiveHelpDocument;
            // With no document chosen, the click does nothing.
            if (document == null) return;
            // The title becomes the file name, so a title with characters not allowed in file
            // names makes the write fail. A document with the same title overwrites the earlier
            // file, and a copy still held open by a program that locks it makes WriteAllBytes
            // throw IOException.
            var path = Path.Combine(Path.GetTempPath(), document.Title + ".pdf");
            File.WriteAllBytes(path, document.FileBytes);
            // UseShellExecute has the system open the file with the program associated with .pdf.
            // Without it the path would be started as an executable and fail, and on .NET Core it
            // defaults to false.
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
