/*
 * Acts as the target of Unity property injection: each property marked [Dependency] is filled by
 * the container after construction. All setters but one pass the resolved object straight on to
 * MainTabPanel, the tab control declared in the XAML. The window keeps almost no state of its own;
 * only the differences service and the user message service are held in this class. Unity runs the
 * constructor before it injects properties, so MainTabPanel already exists when any setter runs.
 */
using System.Windows;
using EasyDriveCustomControlLibrary;
using Unity;
using EasyDrive.Gen2Service.ViewModels;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Licensing.ViewModels;


namespace EasyDrive.App.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window  
    {

        public MainWindow()
        {
            // InitializeComponent creates MainTabPanel from the XAML. It must stay here because
            // every injected setter below dereferences that field, and a null panel would throw
            // while the container builds the window.
            InitializeComponent();
        }

        /// <summary>
        /// The getter reads from the panel rather than from a field of this class, so it returns
        /// whatever the panel holds at the time of the call.
        /// </summary>
        [Dependency]
        public ModbusCommunicationViewModel ModbusCommunicationViewModel
        {
            get { return MainTabPanel.ModbusCommunicationViewModel; }
            set { MainTabPanel.ModbusCommunicationViewModel = value; }
        }

        /// <summary>
        /// This property is write-only. After injection the view model can be reached only through
        /// MainTabPanel, not through the window.
        /// </summary>
        [Dependency]
        public CommandViewModel CommandViewModel
        {
            set { MainTabPanel.CommandViewModel = value; }
        }

        [Dependency]
        public ChangeConnectionSettingsViewModel ChangeConnectionSettingsViewModel
        {
            set { MainTabPanel.ChangeConnectionSettingsViewModel = value; }
        }

        /// <summary>
        /// This backing field is kept because the getter returns this reference instead of reading
        /// it back from the panel.
        /// </summary>
        private DifferencesService _differenceService;
        [Dependency]
        public DifferencesService DifferencesService
        {
            get { return _differenceService; }
            // The value is both stored here and passed on, so the window and the panel refer to
            // the same instance.
            set { _differenceService = value; MainTabPanel.DifferenceService = value; }
        }

        /// <summary>
        /// This is the only injected dependency that is not forwarded to MainTabPanel. Code that
        /// needs it must read it from the window.
        /// </summary>
        [Dependency]
        public UserMessageService UserMessageService
        {
            get;
            set;
        }

        [Dependency]
        public UserMessageViewModel UserMessageViewModel
        {
            set { MainTabPanel.UserMessageViewModel = value; }
        }

        [Dependency]
        public ValveConfigurationViewModel ValveConfigurationViewModel
        {
            get { return MainTabPanel.ValveConfigurationViewModel; }
            set {  MainTabPanel.ValveConfigurationViewModel = value; }
        }

        [Dependency]
        public MonitoringDataViewModel MonitoringDataViewModel
        {
            set { MainTabPanel.MonitoringDataViewModel = value; }
        }

        [Dependency]
        public RpuMonitoringDataViewModel RpuMonitoringDataViewModel
        {
            set { MainTabPanel.RpuMonitoringDataViewModel = value; }
        }

        [Dependency]
        public DeviceTagViewModel DeviceTagViewModel
        {
            set { MainTabPanel.DeviceTagViewModel = value; }
        }

        [Dependency]
        public RpuDeviceTagViewModel RpuDeviceTagViewModel
        {
            set { MainTabPanel.RpuDeviceTagViewModel = value; }
        }

        [Dependency]
        public DigitalIoConfigViewModel DigitalIoConfigViewModel
        {
            set { MainTabPanel.DigitalIoConfigViewModel = value; }
        }

        [Dependency]
        public RpuConfigViewModel RpuConfigViewModel
        {
            set { MainTabPanel.RpuConfigViewModel = value; }
        }

        [Dependency]
        public ManufacturingDataViewModel ManufacturingDataViewModel
        {
            set { MainTabPanel.ManufacturingDataViewModel = value; }
        }

        [Dependency]
        public RpuManufacturingDataViewModel RpuManufacturingDataViewModel
        {
            set { MainTabPanel.RpuManufacturingDataViewModel = value; }
        }

        [Dependency]
        public FactoryDefaultsViewModel FactoryDefaultsViewModel
        {
            set { MainTabPanel.FactoryDefaultsViewModel = value; }
        }

        [Dependency]
        public RpuFactoryDefaultsViewModel RpuFactoryDefaultsViewModel
        {
            set { MainTabPanel.RpuFactoryDefaultsViewModel = value; }
        }

        [Dependency]
        public HelpDocumentViewModel HelpDocumentViewModel
        {
            // Unlike its siblings, this value becomes the panel's DataContext. WPF bindings inside
            // the panel that name no explicit source therefore resolve against this view model.
            set { MainTabPanel.DataContext = value; }
        }

        [Dependency]
        public NotificationsViewModel NotificationsViewModel
        {
            set { MainTabPanel.NotificationViewModel = value; }
        }

        [Dependency]
        public RpuNotificationsViewModel RpuNotificationsViewModel
        {
            set { MainTabPanel.RpuNotificationViewModel = value; }
        }

        [Dependency]
        public SpanCalibrationViewModel SpanCalibrationViewModel
        {
            set { MainTabPanel.SpanCalibrationViewModel = value; }
        }

        [Dependency]
        public UpdateFirmwareViewModel UpdateFirmwareViewModel
        {
            set { MainTabPanel.UpdateFirmwareViewModel = value; }
        }

        [Dependency]
        public RpuUpdateFirmwareViewModel RpuUpdateFirmwareViewModel
        {
            set { MainTabPanel.RpuUpdateFirmwareViewModel = value; }
        }

        [Dependency]
        public PreferencesViewModel PreferencesViewModel
        {
            // Like ModbusCommunicationViewModel and ValveConfigurationViewModel, this getter reads
            // the value back from the panel.
            get { return MainTabPanel.PreferencesViewModel; }
            set { MainTabPanel.PreferencesViewModel = value; }
        }

        /// <summary>
        /// The property name contains an underscore that the type name lacks, and it matches the
        /// panel's property name rather than the type.
        /// </summary>
        [Dependency]
        public Analog420CalibrationViewModel Analog4_20CalibrationViewModel
        {
            set { MainTabPanel.Analog4_20CalibrationViewModel = value; }
        }

        /// <summary>
        /// A service, not a view model, is injected here and forwarded the same way.
        /// </summary>
        [Dependency]
        public ValveConnectService ValveConnectService
        {
            set { MainTabPanel.ValveConnectService = value; }
        }

        [Dependency]
        public ValveTypeViewModel ValveTypeViewModel
        {
            set { MainTabPanel.ValveTypeViewModel = value; }
        }

        [Dependency]
        public ClosingWithPendingChangesViewModel ClosingWithPendingChangesViewModel
        {
            set{  MainTabPanel.ClosingWithPendingChangesViewModel = value; }
        }

        [Dependency]
        public AdvancedSettingsViewModel AdvancedSettingsViewModel
        {
            set { MainTabPanel.AdvancedSettingsViewModel = value; }
        }

        [Dependency]
        public UpgradeLicenseViewModel UpgradeLicenseViewModel
        {
            set { MainTabPanel.UpgradeLicenseViewModel = value; }
        }
    }
}
