/*
 * Casts the command code to byte; the unchecked cast keeps only the low eight bits.
 */
namespace AlsaVel.Protocol.Hart.Hart_Tables
{
    public static class WriteDeviceVariableCommandCodeExtensionMethods
    {
        public static byte ByteValue(this WriteDeviceVariableCommandCode argEnum)
        {
            return (byte)argEnum;
        }
    }
}
