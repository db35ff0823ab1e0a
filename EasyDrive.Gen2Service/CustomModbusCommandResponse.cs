/*
 * Acknowledgement flag and returned data bytes of a custom Modbus command; the parameterless form,
 * used on a timeout or a mismatched reply, leaves DataBytes null.
 */
namespace EasyDrive.Gen2Service
{
    public class CustomModbusCommandResponse
    {
        public const byte Accepted = 0x80;
        public bool ReceivedAck { get; private set; }
        public bool WasSuccessful
        {
            get { return ReceivedAck; }
        }
        public byte[] DataBytes { get; private set; }

        public CustomModbusCommandResponse(byte ackByte, byte[] dataBytes)
        {
            // Only an ack byte of exactly 0x80 counts as acknowledged.
            ReceivedAck = ackByte == Accepted;
            DataBytes = dataBytes;
        }

        public CustomModbusCommandResponse()
        {
            ReceivedAck = false;
        }
    }
}
