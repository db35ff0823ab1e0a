namespace AlsaVel.Protocol
{
    /// <summary>
    /// A checksum value.
    /// </summary>
    public abstract class HashCode
    {
        public abstract int Bits();

        public abstract int AsInt();

        /// <summary>
        /// Writes the checksum bytes to dest at offset and returns how many there are.
        /// </summary>
        public abstract int WriteBytesTo(byte[] dest, int offset, int maxLength);
    }

    /// <summary>
    /// A checksum algorithm; each NewHasher starts a fresh computation.
    /// </summary>
    public abstract class HashFunction
    {
        public abstract int Bits();

        public abstract Hasher NewHasher();
    }

    /// <summary>
    /// Takes bytes in and gives the checksum of all bytes put so far.
    /// </summary>
    public abstract class Hasher
    {
        public abstract Hasher PutBytes(byte[] bytes, int offset, int length);

        public abstract HashCode Hash();
    }

    /// <summary>
    /// Base of the sources of hash functions.
    /// </summary>
    public abstract class Hashing
    {
    }
}
