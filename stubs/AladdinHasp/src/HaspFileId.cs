// Stand-in for the USB licence dongle's .NET API (Aladdin.HASP): which memory file of a key to
// open.
namespace Aladdin.HASP
{
	public enum HaspFileId
	{
		ReadWrite,
	}
}
