/*
 * Converts the process data status to a byte; throws OverflowException outside 0–255.
 */
using System;

namespace AlsaVel.Protocol.Hart.Hart_Tables
{
    public static class ProcessDataStatusExtensionMethods
    {
        public static byte ByteValue(this ProcessDataStatus argEnum)
        {
            return Convert.ToByte(argEnum);
        }

    }
}
