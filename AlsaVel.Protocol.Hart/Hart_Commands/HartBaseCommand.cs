using System;
using System.Linq;
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;
using AlsaVel.Utils;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Shared base for every command here, binding a request type to a response type whose replies
    /// carry the protocol response code and device status.
    /// </summary>
    public class HartBaseCommand<TR, TS> : BaseCommand<TR, TS>
        where TR : BaseRequest
        where TS : BaseHartResponse
    {
        protected readonly Command Command;
        protected readonly ExpandedCommand ExpandedCommand;
        private readonly bool _uniqueAddressOnly;
        protected byte[] RequestBytes;

        /// <summary>
        /// Both public constructors funnel through here, so Command, ExpandedCommand and the
        /// address flag are always set together.
        /// </summary>
        private HartBaseCommand(Command command, ExpandedCommand expandedCommand, bool uniqueAddressOnly)
        {
            Command = command;
            ExpandedCommand = expandedCommand;
            _uniqueAddressOnly = uniqueAddressOnly;
        }

        /// <summary>
        /// Plain commands carry no expanded number, so 0 is passed for it.
        /// </summary>
        protected HartBaseCommand(Command command, bool uniqueAddressOnly = true)
            : this(command, 0, uniqueAddressOnly)
        {
        }

        /// <summary>
        /// Expanded commands always send the ExpandedCommand marker as the command byte and never
        /// require the unique address.
        /// </summary>
        protected HartBaseCommand(ExpandedCommand expandedCommand)
            : this(Command.CommandNumberExpansionFlag, expandedCommand, false)
        {
        }

        /// <summary>
        /// Tries after the first; the code does not give the number.
        /// </summary>
        private const int MaximumRetries = 3;

        /// <summary>
        /// Time a reply may take; the code does not give it.
        /// </summary>
        private const int MillisecondsTimeout = 1000;

        /// <summary>
        /// Sends the request to the device at hartDeviceAddress; the response comes from the
        /// connection's EndExecute. A command that needs the unique address refuses a polling
        /// address before anything is sent. A response code that is an error throws
        /// GeneralHartException; no reply, a bad checksum or a communication error is tried again
        /// MaximumRetries times and then throws HartMaximumRetriesExceededException.
        /// </summary>
        public IAsyncResult Execute(HartDelimiter hartDelimiter, HartDeviceAddress hartDeviceAddress, IConnection connection,
            TR request, AsyncCallback callback, object state)
        {
            if (_uniqueAddressOnly && hartDeviceAddress is HartPollingDeviceAddress)
                throw new GeneralHartException("Command " + Command + " needs the unique address of the device.");

            RequestBytes = Serialize(request);
            var data = BuildPdu(Command == Command.CommandNumberExpansionFlag ? GetExpansionCommandBytes() : null, RequestBytes);
            var frame = BuildPdu(new[] { hartDelimiter.Delimiter }, hartDeviceAddress.Address,
                new[] { Command.ByteValue(), (byte) data.Length }, data, new byte[1]);
            frame[frame.Length - 1] = Checksum(frame, frame.Length - 1);
            return connection.BeginExecute(() => Exchange(connection, frame), callback, state);
        }

        /// <summary>
        /// Reply: delimiter, address, expansion bytes, command, byte count, response code, field
        /// device status, the echoed expanded command number if there is one, data, checksum.
        /// </summary>
        private TS Exchange(IConnection connection, byte[] frame)
        {
            var name = Command == Command.CommandNumberExpansionFlag ? ExpandedCommand.ToString() : Command.ToString();
            Exception lastError = null;
            for (var tries = 0; tries <= MaximumRetries; tries++)
            {
                byte[] reply;
                try
                {
                    reply = connection.ExecuteFrame(frame, MillisecondsTimeout);
                }
                catch (TimeoutException e)
                {
                    lastError = e;
                    continue;
                }
                var delimiter = new HartDelimiter(reply[0]);
                var index = 1 + (delimiter.AddressType == AddressType.UniqueAddress ? 5 : 1) + delimiter.ExpansionBytes + 1;
                int count = reply[index++];
                var responseCode = new HartResponseCode(reply[index]);
                if (Checksum(reply, index + count) != reply[index + count])
                    lastError = new GeneralHartException("The reply to " + name + " has a bad checksum.");
                else if (responseCode.IsCommunicationError)
                    lastError = new GeneralHartException("The device reports communication error 0x" + responseCode.ByteValue().ToString("X2") + " for " + name + ".");
                else if (responseCode.ResponseCode.IsError())
                    throw new GeneralHartException("The device answers " + name + " with response code " + responseCode.ByteValue() + ".");
                else
                {
                    var skip = Command == Command.CommandNumberExpansionFlag ? 4 : 2;
                    var response = Deserialize(reply, index + skip, count - skip);
                    response.HartResponseCode = responseCode;
                    response.HartFieldDeviceStatus = new HartFieldDeviceStatus(reply[index + 1]);
                    return response;
                }
                Logger.Debug(lastError.Message);
            }
            throw new HartMaximumRetriesExceededException("No valid reply to " + name + " after " + (MaximumRetries + 1) + " tries.", lastError);
        }

        /// <summary>
        /// XOR of the first length bytes of frame.
        /// </summary>
        private static byte Checksum(byte[] frame, int length)
        {
            return frame.Take(length).Aggregate((byte) 0, (x, b) => (byte) (x ^ b));
        }

        /// <summary>
        /// Two bytes, most significant first; for example 0x0201 becomes 02 01.
        /// </summary>
        protected byte[] GetExpansionCommandBytes()
        {
            var expansionCommandBytes = new byte[2];
            MsbConversions.PutUInt16(expansionCommandBytes, 0, ExpandedCommand.UInt16Value());
            return expansionCommandBytes;
        }

        /// <summary>
        /// Each argument must be a byte array or null; any other type throws an
        /// InvalidCastException. Nulls add no bytes, so parts such as 2, null and 3 bytes give a
        /// 5-byte PDU, in argument order.
        /// </summary>
        protected byte[] BuildPdu(params object[] list)
        {
            var length = list.Sum(o => (((byte[]) o) != null) ? ((byte[]) o).Length : 0);

            var pdu = new byte[length];

            int index = 0;
            foreach (var o in list)
            {
                if (o != null)
                {
                    var array = (byte[])o;
                    int count = array.Length;

                    Logger.Debug("Request Component: " + count + " bytes: " + ByteToStringConverter.ByteArrayToString(array, " "));
                    Array.Copy(array, 0, pdu, index, array.Length);
                    index += count;
                }
                else
                {
                    Logger.Debug("Request Component: skipping null component");
                }
            }

            return pdu;
        }
    }
}
