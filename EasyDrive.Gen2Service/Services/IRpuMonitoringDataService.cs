using System.ComponentModel;
using EasyDrive.Gen2Service.Operations;

namespace EasyDrive.Gen2Service.Services
{
    /// <summary>
    /// Holds the RPU's latest monitoring data and raises PropertyChanged when it is replaced.
    /// </summary>
    public interface IRpuMonitoringDataService : INotifyPropertyChanged
    {
        RpuMonitoringData MonitoringData { get; }

        void ReadMonitoringData();
    }
}
