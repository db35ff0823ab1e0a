using System;

namespace AlsaVel.Protocol
{
    /// <summary>
    /// An error of a protocol exchange; each protocol derives its own errors from it.
    /// </summary>
    public class ProtocolException : Exception
    {
        public ProtocolException()
            : base() {}
        public ProtocolException(string message)
            : base(message) {}
        public ProtocolException(string message, Exception inner)
            : base(message, inner) { }
    }
}
