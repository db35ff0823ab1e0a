/*
 * Keeps a list of RPU periodic services and stops or starts all of them together, recording the
 * latest call in IsStarted.
 */
using System.Collections.Generic;

namespace EasyDrive.Gen2Service.Services
{
	public class RpuServicePauser
    {
        /// <summary>
        /// Static, so every pauser instance shares one list, while IsStarted stays per instance.
        /// </summary>
        private static readonly List<RpuPeriodicService> _services = new List<RpuPeriodicService>();

        public bool IsStarted { get; private set; }
		
		public RpuServicePauser()
		{
			IsStarted = false;
		}

        public void Register(RpuPeriodicService service)
        {
            _services.Add(service);
        }

        public void Pause()
        {
            IsStarted = false;
            foreach (var service in _services)
                service.Stop();
        }

        public void Start()
        {
            IsStarted = true;
            foreach (var service in _services)
                service.Start();
        }
    }
}
