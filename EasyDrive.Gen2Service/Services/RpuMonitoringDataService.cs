/*
 * Polls the RPU monitoring registers through its periodic base (constructed with 500) and
 * publishes each successful non-null read as MonitoringData. ResetStatistics sends a write on
 * demand, and ReadMonitoringData forces a single poll.
 */
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.ViewModels;

namespace EasyDrive.Gen2Service.Services
{
    public class RpuMonitoringDataService :RpuPeriodicService, IRpuMonitoringDataService
    {
        private readonly RpuOperationFactory _operationFactory;
        private RpuMonitoringData _monitoringData;

        public RpuMonitoringData MonitoringData
        {
            get { return _monitoringData; }
            private set
            {
                if (_monitoringData == value)
                    return;
                _monitoringData = value;
                OnPropertyChanged("MonitoringData");
            }
        }

        public RpuMonitoringDataService(RpuOperationFactory operationFactory, RpuServicePauser pauser, RpuDataInvalidator dataInvalidator)
            : base(dataInvalidator, pauser, 500)
        {
            _operationFactory = operationFactory;
            MonitoringData = new RpuMonitoringData();
        }

        protected override void DoWork()
        {
            RpuMonitoringData result;
            var operation = _operationFactory.GetOperation<RpuReadMonitoringRegistersOperation, RpuMonitoringData>();

            // A failed or null read keeps the previous MonitoringData; no failures are counted and
            // nothing is invalidated.
            if (operation.ExecuteRead(out result, 250) && result != null)
                MonitoringData = result;
        }

        public void ResetStatistics(int millisecondsTimeout)
        {
            // A fresh operation is requested from the factory on each call, with a null payload.
            var operation = _operationFactory.GetOperation<RpuResetStatisticsOperation, object>();
            operation.ExecuteWrite(null, millisecondsTimeout);
        }

        public void ReadMonitoringData()
        {
            // Runs one poll synchronously on the caller's thread.
            DoWork();
        }
    }
}
