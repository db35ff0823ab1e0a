using System;

namespace AlsaVel.Network
{
    /// <summary>
    /// Base of the objects that send a protocol's commands on one connection.
    /// </summary>
    public abstract class DataAccess
    {
        protected DataAccess(IConnection connection)
        {
            Connection = connection;
        }

        public IConnection Connection { get; private set; }

        /// <summary>
        /// Waits for a command begun on Connection and returns its response; an error of the
        /// command is thrown here.
        /// </summary>
        public virtual BaseResponse EndExecute(IAsyncResult asyncResult)
        {
            return Connection.EndExecute(asyncResult);
        }
    }
}
