// Stand-in for the USB licence dongle's .NET API (Aladdin.HASP), which no registry serves: the
// status every call returns.
namespace Aladdin.HASP
{
	public enum HaspStatus
	{
		StatusOk = 0,
		/// <summary>
		/// No key is attached; the stand-in has none, so every call that needs one returns this.
		/// </summary>
		ContainerNotFound = 7,
	}
}
