using System.Collections.ObjectModel;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Services
{
    /// <summary>
    /// The RPU's alert states and the list of its active alerts, as IAlertsService is for the
    /// actuator.
    /// </summary>
    public interface IRpuAlertsService
    {
        RpuAlertStatuses AlertStatuses { get; }
        ObservableCollection<Alert> ActiveAlerts { get; }

        void ReadAlertStatuses();
    }
}
