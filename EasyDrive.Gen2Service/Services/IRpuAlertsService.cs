namespace EasyDrive.Gen2Service.Services
{
    /// <summary>
    /// The RPU's alert service, as IAlertsService is the actuator's.
    /// </summary>
    public interface IRpuAlertsService
    {
    }
}
