using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// This class holds the monitoring data read from the actuator
    /// </summary>
    public class MonitoringData
    {
        /// <summary>
        /// Nothing here checks or links the values. Each property holds only what the code filling
        /// it set.
        /// </summary>
        public AlertStatuses AlertStatuses { get; set; }
        public bool DigitalStatus { get; set; }
        public decimal NumberOfCloseCycles { get; set; }
        public decimal AnalogInputControlValue { get; set; }
        public ushort NormallyOpenState { get; set; }
        public ushort NormallyClosedState { get; set; }
        public Gen Gen { get; set; }
        public bool UnitsAreHours { get; set; }
    }
}
