/*
 * Runs on the schedule of its periodic base, and on each tick asks the valve connect service to
 * connect with the active settings.
 */
namespace EasyDrive.Gen2Service.Services
{
    public class ReconnectService : PeriodicService
    {
        private readonly IValveConnectService _connectService;

        public ReconnectService(int period, IValveConnectService connectService) 
                : base(period)
        {
            _connectService = connectService;
        }

        protected override void DoWork()
        {
            _connectService.ConnectWithActiveSettings();
        }
    }
}
