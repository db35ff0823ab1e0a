/*
 * Converts the enum to its byte code; Convert.ToByte throws OverflowException above 255.
 */
using System;

namespace AlsaVel.Protocol.Hart.Hart_Tables
{
    public static class CondensedStatusIndexExtensionMethods
    {
        public static byte ByteValue(this CondensedStatusIndex argEnum)
        {
            return Convert.ToByte(argEnum);
        }

    }
}
