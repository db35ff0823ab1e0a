using System;

namespace AlsaVel.Network
{
    /// <summary>
    /// An open link to one device. ExecuteCommand takes a PDU that starts with the function code;
    /// the connection adds the device address and checksum and strips them from the reply.
    /// expectedLength counts the reply bytes after the function code. No complete reply in time
    /// throws TimeoutException.
    /// </summary>
    public interface IConnection : IDisposable
    {
        IProtocolSettings ProtocolSettings { get; }

        byte[] ExecuteCommand(byte[] pdu, int expectedLength, int millisecondsTimeout);
    }
}
