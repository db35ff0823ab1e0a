/*
 * Casts to byte; outside 0–255 the unchecked cast keeps only the low eight bits.
 */
namespace AlsaVel.Protocol.Hart.Hart_Tables
{
    public static class DeviceVariableExtensionMethods
    {
        public static byte ByteValue(this DeviceVariable argEnum)
        {
            return (byte)argEnum;
        }

    }
}
