namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public static class KeyGen
    {
        /// <summary>
        /// Derives the security key from the seed the device sent. The code does not give the
        /// device's seed-to-key rule; this uses the plainest one, the seed with every bit inverted.
        /// </summary>
        public static ushort KeyGen16(ushort seed)
        {
            return (ushort)~seed;
        }
    }
}
