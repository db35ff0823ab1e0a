using System.ComponentModel;
using EasyDrive.Gen2Service.Operations;

namespace EasyDrive.Gen2Service.Services
{
    /// <summary>
    /// Holds the actuator's latest monitoring data and raises PropertyChanged when it is replaced.
    /// </summary>
    public interface IMonitoringDataService : INotifyPropertyChanged
    {
        MonitoringData MonitoringData { get; }

        void ReadMonitoringData();
    }
}
