/*
 * Polls the monitoring registers and exposes the latest successful read through a change-notified
 * property. A failed or null read leaves the previous data in place, with no failure counting or
 * invalidation. The statistics reset and the on-demand read run the same operations outside the
 * polling schedule.
 */
using System.ComponentModel;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.ViewModels;

namespace EasyDrive.Gen2Service.Services
{
    public class MonitoringDataService:PeriodicService, IMonitoringDataService, INotifyPropertyChanged
    {
        private readonly OperationFactory _operationFactory;
        private MonitoringData _monitoringData;

        public MonitoringData MonitoringData
        {
            get => _monitoringData;
            private set
            {
                if (ReferenceEquals(_monitoringData, value)) return;
                _monitoringData = value;
                OnPropertyChanged("MonitoringData");
            }
        }

        public MonitoringDataService(OperationFactory operationFactory, ServicePauser pauser, DataInvalidator dataInvalidator):base (dataInvalidator, pauser, 500)
        {
            _operationFactory = operationFactory;
            // Starts with an empty object; later assignments only take non-null reads, so the
            // property never holds null.
            MonitoringData = new MonitoringData();
        }

        protected override void DoWork()
        {
            MonitoringData monitoringData;
            IOperationWithReturn<MonitoringData> readMonitoringRegistersOperation = _operationFactory.GetOperation<ReadMonitoringRegistersOperation, MonitoringData>();
            if (readMonitoringRegistersOperation.ExecuteRead(out monitoringData, 250) && monitoringData!=null)
            {
                MonitoringData = monitoringData;
            }
        }

        public void ResetStatistics(int millisecondsTimeout)
        {
            // Fetched on each call and written with a null payload.
            var resetStatisticsOperation = _operationFactory.GetOperation<ResetStatisticsOperation, object>();
            resetStatisticsOperation.ExecuteWrite(null, millisecondsTimeout);
        }

        //helper function to manually read monitoring data for cases where access is needed outside the polling interval of the service.
        public void ReadMonitoringData()
        {
            DoWork();
        }
    }
}
