using System;
using System.Threading;
using System.Threading.Tasks;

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

        /// <summary>
        /// Sends a frame that carries its own address and checksum and returns the whole reply
        /// frame. No complete reply in time throws TimeoutException. A connection that frames
        /// the PDUs itself (ExecuteCommand) carries no such frames.
        /// </summary>
        byte[] ExecuteFrame(byte[] frame, int millisecondsTimeout)
        {
            throw new NotSupportedException("This connection does not carry whole frames.");
        }

        /// <summary>
        /// Runs a command's exchange on a worker thread, one command at a time on this
        /// connection; callback, if given, is called when it is done. The response, or the
        /// exception the command threw, comes from EndExecute.
        /// </summary>
        IAsyncResult BeginExecute(Func<BaseResponse> command, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(s => { lock (this) return command(); }, state,
                CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            if (callback != null)
                task.ContinueWith(t => callback(t), TaskScheduler.Default);
            return task;
        }

        BaseResponse EndExecute(IAsyncResult asyncResult)
        {
            return ((Task<BaseResponse>) asyncResult).GetAwaiter().GetResult();
        }
    }
}
