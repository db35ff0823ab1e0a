// Stand-in for the USB licence dongle's .NET API (Aladdin.HASP): listing the attached keys and a
// session on one. No key is ever attached here: the list is empty and every call that needs a key
// returns ContainerNotFound, so no licence can be read from or written to a dongle.
namespace Aladdin.HASP
{
	public class Hasp
	{
		public Hasp(HaspFeature feature)
		{
		}

		/// <summary>
		/// Lists the attached keys into info; with none attached, info is left as it is.
		/// </summary>
		public static HaspStatus GetInfo(string scope, string format, string vendorCode, ref string info)
		{
			return HaspStatus.ContainerNotFound;
		}

		public HaspStatus Login(string vendorCode, string scope)
		{
			return HaspStatus.ContainerNotFound;
		}

		public HaspStatus Logout()
		{
			return HaspStatus.ContainerNotFound;
		}

		public HaspFile GetFile(HaspFileId fileId)
		{
			return new HaspFile();
		}

		public HaspStatus Encrypt(byte[] data)
		{
			return HaspStatus.ContainerNotFound;
		}

		public HaspStatus Decrypt(byte[] data)
		{
			return HaspStatus.ContainerNotFound;
		}
	}
}
