namespace EasyDrive.Gen2Service.Licensing.Services
{
    public interface INumberGenerator
    {
        /// <summary>
        /// Returns numberOfBytes random bytes.
        /// </summary>
        byte[] GetNumber(int numberOfBytes);
    }
}
