using System.Collections.ObjectModel;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Services
{
    /// <summary>
    /// The actuator's alert states and the list of its active alerts.
    /// </summary>
    public interface IAlertsService
    {
        AlertStatuses AlertStatuses { get; }
        ObservableCollection<Alert> ActiveAlerts { get; }

        void ReadAlertStatuses();
    }
}
