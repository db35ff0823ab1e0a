/*
 * Builds a Unity container with the application's view models and services, most of them as
 * container-wide singletons, then resolves the main window and the long-running services from it.
 * Events tie these together: a pending connection dismisses user messages, the window's Closing
 * event goes to the pending-changes view model, and its Closed event disposes the data and
 * connection services. The window is shown and the splash screen closed before any device
 * connection is tried. The connection attempt is then started through WrapWithAsync. When a
 * controller or RPU is found in Application run mode, its data invalidator refreshes once the
 * window's Loaded event fires.
 */
namespace EasyDrive.App
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using System.Windows;

    using EasyDrive.App.Views;
    using EasyDrive.Gen2Service.AnalogCalibration;
    using EasyDrive.Gen2Service.Gen1Reprogramming;
    using EasyDrive.Gen2Service.Licensing.Services;
    using EasyDrive.Gen2Service.Licensing.ViewModels;
    using EasyDrive.Gen2Service.Operations;
    using EasyDrive.Gen2Service.Reprogramming;
    using EasyDrive.Gen2Service.Services;
    using EasyDrive.Gen2Service.ViewModels;
    using EasyDrive.Modbus;
    using EasyDriveCustomControlLibrary;
    using AlsaVel.Protocol.Modbus;

    using Unity;
    using Unity.Lifetime;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Static so that the static StartupImplementation can reach it. The constructor sets it,
        /// and startup closes it just before the main window is shown.
        /// </summary>
        private static SplashScreen _splashScreen;

        /// <summary>
        /// The entry point creates and shows the splash screen, then constructs App with it and
        /// calls Run, so the splash is visible for the whole of container setup.
        /// </summary>
        public App(SplashScreen splashScreen)
        {
            _splashScreen = splashScreen;
        }

        /// <summary>
        /// WPF calls this when Run starts, and all startup work is handed to the static method
        /// below.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            StartupImplementation(e);
        }

        /// <summary>
        /// The order of steps matters here. The container is built first and the optional flag
        /// applied, then the singletons are resolved and the event handlers attached while the
        /// window is still hidden. The window is shown next, and the connection attempt is started
        /// last.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed.")]
        private static void StartupImplementation(StartupEventArgs e)
        {
            // Nearly every type is a container-wide singleton, so every resolve and every
            // injection share one instance. ReadTestRegisterOperation, EFMainTabPanel and
            // DashboardControlContainer_ConnectionSettings have no lifetime manager, so each
            // resolve builds a new one. An interface is mapped to its class's registration, so
            // both resolve to the same instance.
            IUnityContainer unityContainer = new UnityContainer()
                .RegisterType<DataInvalidator>(new ContainerControlledLifetimeManager())
                .RegisterType<RpuDataInvalidator>(new ContainerControlledLifetimeManager())
                .RegisterType<ModbusCommunicationViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<ValveConfigurationViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IValveConfigurationViewModel, ValveConfigurationViewModel>()
                .RegisterType<CommandViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<MonitoringDataViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<RpuMonitoringDataViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<NotificationsViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<RpuNotificationsViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<Analog420CalibrationViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<SpanCalibrationViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<FactoryDefaultsViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<RpuFactoryDefaultsViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<ChangeConnectionSettingsViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<DigitalIoConfigViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<RpuConfigViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<UpdateFirmwareViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<RpuUpdateFirmwareViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<PreferencesViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<ValveTypeViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IValveTypeViewModel, ValveTypeViewModel>()
                .RegisterType<DifferencesService>(new ContainerControlledLifetimeManager())
                .RegisterType<AlertsService>(new ContainerControlledLifetimeManager())
                .RegisterType<IAlertsService, AlertsService>()
                .RegisterType<RpuAlertsService>(new ContainerControlledLifetimeManager())
                .RegisterType<IRpuAlertsService, RpuAlertsService>()
                .RegisterType<AnalogCalibrationService>(new ContainerControlledLifetimeManager())
                .RegisterType<IAnalogCalibrationService, AnalogCalibrationService>()
                .RegisterType<DeviceTagViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<RpuDeviceTagViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<UserMessageViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<ClosingWithPendingChangesViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<UserMessageService>(new ContainerControlledLifetimeManager())
                .RegisterType<MonitoringDataService>(new ContainerControlledLifetimeManager())
                .RegisterType<IMonitoringDataService, MonitoringDataService>()
                .RegisterType<RpuMonitoringDataService>(new ContainerControlledLifetimeManager())
                .RegisterType<IRpuMonitoringDataService, RpuMonitoringDataService>()
                .RegisterType<Gen1ReprogrammingService>(new ContainerControlledLifetimeManager())
                .RegisterType<IGen1ReprogrammingService, Gen1ReprogrammingService>()
                .RegisterType<ManufacturingDataService>(new ContainerControlledLifetimeManager())
                .RegisterType<RpuManufacturingDataService>(new ContainerControlledLifetimeManager())
                .RegisterType<PositionCommandService>(new ContainerControlledLifetimeManager())
                .RegisterType<ServicePauser>(new ContainerControlledLifetimeManager())
                .RegisterType<RpuServicePauser>(new ContainerControlledLifetimeManager())
                .RegisterType<ReadTestRegisterOperation>()
                .RegisterType<ModbusSerialSettingsService>(new ContainerControlledLifetimeManager())
                .RegisterType<ModbusSerialConnectionService>(new ContainerControlledLifetimeManager())
                .RegisterType<HelpDocumentViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<EFMainTabPanel>()
                .RegisterType<OperationFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<RpuOperationFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<MainWindow>(new ContainerControlledLifetimeManager())
                .RegisterType<IValveConnectService, ValveConnectService>()
                .RegisterType<IClosable, Closable>(new ContainerControlledLifetimeManager())
                .RegisterType<ValveConnectService>(new ContainerControlledLifetimeManager())
                .RegisterType<DashboardControlContainer_ConnectionSettings>()
                .RegisterType<ModbusDataAccess>(new ContainerControlledLifetimeManager())
                .RegisterType<LicensingService>(new ContainerControlledLifetimeManager())
                .RegisterType<UpgradeLicenseViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<PeriodicReadValveLicensesService>(new ContainerControlledLifetimeManager())
                .RegisterType<MonitorControlMethodAfterPositioningExpirationService>(new ContainerControlledLifetimeManager())
                .RegisterType<INumberGenerator, NumberGenerator>(new ContainerControlledLifetimeManager());

            // Contains on the string array uses exact, case-sensitive equality, so only the
            // argument "/r" itself matches; "/R" or "-r" do not. The flag is set on the singleton
            // PreferencesViewModel before later resolves, so every type that gets it injected
            // afterwards sees EnableRotary already true.
            if (e.Args.Contains("/r"))
            {
                PreferencesViewModel preferencesViewModel = unityContainer.Resolve<PreferencesViewModel>();
                preferencesViewModel.EnableRotary = true;
            }

            // These four are resolved now, ahead of the window, so that the Closed handlers below
            // can capture the same singleton instances and dispose them.
            MonitoringDataService monitoringDataService = unityContainer.Resolve<MonitoringDataService>();
            RpuMonitoringDataService rpuMonitoringDataService = unityContainer.Resolve<RpuMonitoringDataService>();
            ManufacturingDataService manufacturingDataService = unityContainer.Resolve<ManufacturingDataService>();
            RpuManufacturingDataService rpuManufacturingDataService = unityContainer.Resolve<RpuManufacturingDataService>();

            // The result is discarded. Resolving builds the singleton, and
            // ContainerControlledLifetimeManager keeps a reference to it in the container, so the
            // instance stays alive.
            unityContainer.Resolve<PeriodicReadValveLicensesService>();

            // Resolving here builds this singleton at startup rather than on first use by some
            // other type.
            MonitorControlMethodAfterPositioningExpirationService monitorControlMethodAfterPositioningExpirationService =
                unityContainer.Resolve<MonitorControlMethodAfterPositioningExpirationService>();

            UpdateFirmwareViewModel updateFirmwareViewModel = unityContainer.Resolve<UpdateFirmwareViewModel>();
            RpuUpdateFirmwareViewModel rpuUpdateFirmwareViewModel = unityContainer.Resolve<RpuUpdateFirmwareViewModel>();
            // This is the same instance that gets the PreviewConnected wiring below and that the
            // connection attempt later calls AutoConnect on.
            ValveConnectService valveConnectService = unityContainer.Resolve<ValveConnectService>();
            ModbusSerialConnectionService modbusSerialConnectionService = unityContainer.Resolve<ModbusSerialConnectionService>();
            // MainWindow is a singleton, so this is the one window whose Closing, Closed and
            // Loaded handlers are attached in this class. Resolving it also builds its injected
            // dependencies.
            MainWindow window = unityContainer.Resolve<MainWindow>();
            ClosingWithPendingChangesViewModel closingWithPendingChangesViewModel = unityContainer.Resolve<ClosingWithPendingChangesViewModel>();
            UserMessageService userMessageService = unityContainer.Resolve<UserMessageService>();
            // The handler is attached before AutoConnect runs, so the automatic connection at
            // startup raises it as well.
            valveConnectService.PreviewConnected += userMessageService.DismissAllUserMessages;

            // Closing fires before Closed and carries a CancelEventArgs. If a handler cancels the
            // close, Closed never fires and none of the Dispose calls below run.
            window.Closing += closingWithPendingChangesViewModel.OnClosing;

            // Handlers run in the order they were attached. Disposal therefore goes: monitoring,
            // RPU monitoring, manufacturing, RPU manufacturing, the serial connection, and the
            // valve connect service last.
            window.Closed += (sender, args) => monitoringDataService.Dispose();
            window.Closed += (sender, args) => rpuMonitoringDataService.Dispose();
            window.Closed += (sender, args) => manufacturingDataService.Dispose();
            window.Closed += (sender, args) => rpuManufacturingDataService.Dispose();
            window.Closed += (sender, args) => modbusSerialConnectionService.Dispose();
            window.Closed += (sender, args) => valveConnectService.Dispose();

            // The version comes from the executing assembly's metadata. All four parts are written
            // in order, separated by dots, so a Build or Revision of zero still shows in the
            // title.
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            window.Title = string.Format("Valvovia easy-Drive™ Configurator {0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);

            // A zero fade time removes the splash at once instead of fading it out, before the
            // window appears centred.
            _splashScreen.Close(TimeSpan.FromMilliseconds(0));
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.Show();

            // Started only after Show. The container and window are passed in so the attempt can
            // resolve the invalidators and hook the window's Loaded event.
            WrapWithAsync.WrapAndStart(() => AttemptValveConnect(
                valveConnectService,
                updateFirmwareViewModel,
                rpuUpdateFirmwareViewModel,
                unityContainer,
                window));
        }

        /// <summary>
        /// Auto-connects, then refreshes both firmware view models, then checks the controller and
        /// the RPU separately. Each device that is connected and in Application run mode gets a
        /// data refresh when the window loads. Either device, both or neither may get one; for
        /// example, a connected controller in any other run mode is skipped.
        /// </summary>
        private static void AttemptValveConnect(
            ValveConnectService valveConnectService,
            UpdateFirmwareViewModel updateFirmwareViewModel,
            RpuUpdateFirmwareViewModel rpuUpdateFirmwareViewModel,
            IUnityContainer unityContainer,
            MainWindow mainWindow)
        {
            valveConnectService.AutoConnect();
            // These calls must come after AutoConnect and before the checks below, because those
            // checks read CurrentRunMode from these same singleton view models.
            updateFirmwareViewModel.RefreshData();
            rpuUpdateFirmwareViewModel.RefreshRpuData();

            if (valveConnectService.IsControllerConnected && updateFirmwareViewModel.CurrentRunMode == RunMode.Application)
            {
                var dataInvalidator = unityContainer.Resolve<DataInvalidator>();
                // Resolving returns the singleton DataInvalidator. The refresh is not run here; it
                // is attached to the window's Loaded event.
                mainWindow.Loaded += (sender, args) => dataInvalidator.AttemptRefreshes();
            }

            if (valveConnectService.IsRpuConnected && rpuUpdateFirmwareViewModel.CurrentRunMode == RpuRunMode.Application)
            {
                var rpuDataInvalidator = unityContainer.Resolve<RpuDataInvalidator>();
                // Same deferral as for the controller, using the separate RpuDataInvalidator
                // singleton.
                mainWindow.Loaded += (sender, args) => rpuDataInvalidator.AttemptRefreshes();
            }
        }

        /// <summary>
        /// Registered as the singleton IClosable. Close calls Environment.Exit, which ends the
        /// whole process directly with exit code 0 rather than closing the window through WPF.
        /// </summary>
        private class Closable : IClosable
        {
            public void Close()
            {
                Environment.Exit(0);
            }
        }
    }
}
