using System.Security.Cryptography;

namespace EasyDrive.Gen2Service.Licensing.Services
{
    /// <summary>
    /// Takes its bytes from the system's cryptographic random number generator.
    /// </summary>
    public class NumberGenerator : INumberGenerator
    {
        public byte[] GetNumber(int numberOfBytes)
        {
            return RandomNumberGenerator.GetBytes(numberOfBytes);
        }
    }
}
