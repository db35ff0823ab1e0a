// Stand-in for the USB licence dongle's .NET API (Aladdin.HASP): a memory file on a key. No key is
// attached here, so reads and writes are refused and the buffers are left as they are.
namespace Aladdin.HASP
{
	public class HaspFile
	{
		/// <summary>
		/// Byte offset in the file where the next Write starts.
		/// </summary>
		public int FilePos { get; set; }

		public HaspStatus Read(byte[] buffer, int offset, int length)
		{
			return HaspStatus.ContainerNotFound;
		}

		public HaspStatus Write(byte[] buffer, int offset, int length)
		{
			return HaspStatus.ContainerNotFound;
		}
	}
}
