using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Services;
using AlsaVel.Utils.Wpf;
using System.Windows.Input;

namespace EasyDrive.Gen2Service.ViewModels
{
    /// <summary>
    /// The RPU's statistics for the view, as MonitoringDataViewModel is for the actuator, with the
    /// confirmed statistics reset.
    /// </summary>
    public class RpuMonitoringDataViewModel : ConfirmationDialogViewModel, IRpuDataInvalidatorClient
    {
        private readonly PreferencesViewModel _preferencesViewModel;
        private readonly RpuMonitoringDataService _monitoringDataService;
        private RpuMonitoringData _monitoringData;
        private bool _rpuDataInvalid;

        public RpuMonitoringData MonitoringData
        {
            get { return _monitoringData; }
            set
            {
                if (_monitoringData == value) return;
                _monitoringData = value;
                OnPropertyChanged();
            }
        }

        public int MillisecondsTimeout { get { return _preferencesViewModel.DefaultMillisecondsTimeout; } }

        public RpuMonitoringDataViewModel(RpuMonitoringDataService monitoringDataService, RpuDataInvalidator dataInvalidator,
            PreferencesViewModel preferencesViewModel)
        {
            _preferencesViewModel = preferencesViewModel;
            // Once registered, InvalidateRpuData marks the shown data stale until the service
            // publishes new data.
            dataInvalidator.Register(this);
            // The title and text reuse the actuator's reset-statistics strings.
            _confirmationDialogTitle = Gen2ServiceResources.MonitoringDataViewModel_MonitoringDataViewModel_Reset_Statistics;
            _confirmationDialogText = Gen2ServiceResources.MonitoringDataViewModel_MonitoringDataViewModel_Are_you_sure_you_would_like_to_reset_all_statistics_values_to_zero_;
            _monitoringDataService = monitoringDataService;
            // Only MonitoringData changes are taken. Other property changes from the service are
            // ignored.
            _monitoringDataService.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "MonitoringData")
                {
                    // Cleared before the new data is published, so new values never show as stale.
                    RpuDataInvalid = false;
                    MonitoringData = _monitoringDataService.MonitoringData;
                }
            };
        }

        public bool RpuDataInvalid
        {
            get { return _rpuDataInvalid; }
            private set
            {
                if (_rpuDataInvalid == value) return;
                _rpuDataInvalid = value;
                OnPropertyChanged();
            }
        }

        public void InvalidateRpuData()
        {
            RpuDataInvalid = true;
        }

        public void RefreshRpuData()
        {
        }

        /// <summary>
        /// Returns true whatever the reset does. The dialog closes either way.
        /// </summary>
        public bool ResetStatistics()
        {
            _monitoringDataService.ResetStatistics(MillisecondsTimeout);
            // Hidden once the reset returns, whatever its outcome.
            ConfirmationDialogVisibility = false;
            return true;
        }

        /// <summary>
        /// The reset runs through WrapWithAsync.WrapAndStart, not inside the command itself.
        /// </summary>
        public override ICommand Command()
        {
            return new DelegateCommand(() => WrapWithAsync.WrapAndStart(() => ResetStatistics()));
        }
    }
}
