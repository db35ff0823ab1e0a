// Stand-in for the USB licence dongle's .NET API (Aladdin.HASP): the feature a session is opened
// for.
namespace Aladdin.HASP
{
	public class HaspFeature
	{
		/// <summary>
		/// The default feature, which every key has.
		/// </summary>
		public static readonly HaspFeature Default = new HaspFeature();
	}
}
