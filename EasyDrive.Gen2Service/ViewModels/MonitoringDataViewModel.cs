/*
 * Presents a monitoring-data snapshot for binding and offers a confirmed reset of its statistics.
 * The constructor subscribes to the service's PropertyChanged event. When the service publishes
 * new MonitoringData, the handler clears the invalid flag and copies the snapshot, which raises
 * notifications for the derived flags and the units text. A registered data invalidator can mark
 * the shown values stale through InvalidateData until the next snapshot arrives.
 */
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Services;
using AlsaVel.Utils.Wpf;
using System.Windows.Input;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class MonitoringDataViewModel : ConfirmationDialogViewModel, IDataInvalidatorClient
    {
        private readonly PreferencesViewModel _preferencesViewModel;
        private MonitoringData _monitoringData;
        private MonitoringDataService _monitoringDataService;
        private bool _dataInvalid;

        public MonitoringData MonitoringData
        {
            get { return _monitoringData; }
            set
            {
                if (_monitoringData == value) return;
                _monitoringData = value;
                // The derived properties read MonitoringData, so their bindings are notified on
                // each new snapshot. Assigning the same reference again is skipped and raises
                // nothing.
                OnPropertyChanged("ShowGen2SpecificData");
                OnPropertyChanged("ClosedCyclesAboveThreshold");
                OnPropertyChanged("Units");
                OnPropertyChanged();
            }
        }

        public MonitoringDataService MonitoringDataService
        {
            get { return _monitoringDataService; }
            set
            {
                if (_monitoringDataService == value) return;
                _monitoringDataService = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True while no data is loaded, so the Gen2 fields stay visible by default. It is false
        /// only for a snapshot of another generation.
        /// </summary>
        public bool ShowGen2SpecificData { get { return (MonitoringData == null || MonitoringData.Gen == Gen.Gen2); } }

        public int MillisecondsTimeout { get { return _preferencesViewModel.DefaultMillisecondsTimeout; } }

        /// <summary>
        /// The comparison is strict, so exactly 700000 closed cycles gives false, and so does null
        /// data.
        /// </summary>
        public bool ClosedCyclesAboveThreshold { get { return (MonitoringData != null && MonitoringData.NumberOfCloseCycles > new decimal(700000)); } }

        public string Units
        {
            get
            {
                var units = Gen2ServiceResources.MonitoringDataViewModel_Units_minutes;
                // Falls back to the minutes text when the data is null or UnitsAreHours is false.
                if ((MonitoringData != null) && MonitoringData.UnitsAreHours) units = Gen2ServiceResources.MonitoringDataViewModel_Units_hours;
                return units;
            }
        }

        public MonitoringDataViewModel(MonitoringDataService monitoringDataService, DataInvalidator dataInvalidator,
            PreferencesViewModel preferencesViewModel)
        {
            _preferencesViewModel = preferencesViewModel;
            // Registering lets the invalidator call InvalidateData on this instance.
            dataInvalidator.Register(this);
            _confirmationDialogTitle = Gen2ServiceResources.MonitoringDataViewModel_MonitoringDataViewModel_Reset_Statistics;
            _confirmationDialogText = Gen2ServiceResources.MonitoringDataViewModel_MonitoringDataViewModel_Are_you_sure_you_would_like_to_reset_all_statistics_values_to_zero_;
            MonitoringDataService = monitoringDataService;
            // The handler is attached to the service passed in here. It reads the
            // MonitoringDataService property when it runs, so a later replacement of that property
            // changes where the snapshot is read from, not which service is listened to.
            MonitoringDataService.PropertyChanged +=
                 (sender, args) =>
                 {
                     if (args.PropertyName == "MonitoringData")
                     {
                         // DataInvalid is cleared even when the snapshot is the same reference and
                         // the MonitoringData setter returns early.
                         DataInvalid = false;
                         MonitoringData = MonitoringDataService.MonitoringData;
                     }
                 };

        }

        public void InvalidateData()
        {
            DataInvalid = true;
        }

        public bool DataInvalid
        {
            get { return _dataInvalid; }
            private set
            {
                if (_dataInvalid == value) return;
                _dataInvalid = value;
                OnPropertyChanged();
            }
        }


        public void RefreshData()
        {
        }

        public bool ResetStatistics()
        {
            MonitoringDataService.ResetStatistics(MillisecondsTimeout);
            // The dialog is hidden only after the service call returns.
            ConfirmationDialogVisibility = false;
            return true;
        }

        public override ICommand Command()
        {
            // Each call builds a new command whose action starts ResetStatistics through
            // WrapWithAsync.WrapAndStart.
            return new DelegateCommand(() => WrapWithAsync.WrapAndStart(() => ResetStatistics()));
        }
    }
}
