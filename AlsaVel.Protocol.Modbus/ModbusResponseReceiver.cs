/*
 * Lets one thread block until another delivers a response: the handler stores the bytes and then
 * signals a manual-reset event, and Receive waits on that event.
 */
using System;
using System.Threading;

namespace AlsaVel.Protocol.Modbus
{
    public class ModbusResponseReceiver
    {
        private readonly ManualResetEvent _resetEvent;
        private byte[] Response { get; set; }

        public ModbusResponseReceiver()
        {
            _resetEvent = new ManualResetEvent(false);
        }


        public byte[] Receive(int millisecondsTimeout)
        {
            // Only Response decides the outcome: if it is still null after the wait, whether from
            // a timeout or a null delivery, a TimeoutException is thrown.
            _resetEvent.WaitOne(millisecondsTimeout);

            if (Response == null)
            {
                throw new TimeoutException();
            }

            return Response;
        }

        public void ReadPduEventHandler(byte[] response)
        {
            Response = response;
            _resetEvent.Set();
        }
    }
}
