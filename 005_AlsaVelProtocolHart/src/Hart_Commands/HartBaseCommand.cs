using System;
using System.Linq;
using AlsaVel.Network;
using AlsaVel.Network.Conversions;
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
            : this(Command.ExpandedCommand, expandedCommand, false)
        {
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
