using System;

namespace AlsaVel.Protocol.Hart.Hart_Tables
{
    /// <summary>
    /// Amplifies the Version enum
    /// ie not really an enum because its determined by command values and reserves, thus not enumerable
    /// </summary>
    public static class VersionExtensionMethods
    {
        /// <summary>
        /// Gets the byte value of a specific hart version
        /// </summary>
        /// <param name="argEnum">the versoin to get the byte value for</param>
        /// <returns>the hart byte value</returns>
        public static byte ByteValue(this Version argEnum)
        {
            // Convert.ToByte works on the enum's numeric value, so a member whose value is above
            // 255 throws OverflowException rather than being truncated.
            return Convert.ToByte(argEnum);
        }
    }
}
