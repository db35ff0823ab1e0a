/*
 * Keeps a list of periodic services and stops or starts all of them together, recording the latest
 * call in IsStarted.
 */
using System.Collections.Generic;

namespace EasyDrive.Gen2Service.Services
{
	public class ServicePauser
	{
		/// <summary>
		/// Static, so the list is shared across all instances, and registering twice runs a service
		/// twice.
		/// </summary>
		private static readonly List<PeriodicService> _services = new List<PeriodicService>();

		public bool IsStarted { get; private set; }
		
		public ServicePauser()
		{
			IsStarted = false;
		}

		public void Register(PeriodicService service)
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
