/*
 * Converts the flag to a byte; Convert.ToByte throws OverflowException outside 0–255.
 */
using System;

namespace AlsaVel.Protocol.Hart.Hart_Tables
{
    public static class FlagExtensionMethods
    {
        public static byte ByteValue(this Flag argEnum)
        {
            return Convert.ToByte(argEnum);
        }

    }
}
