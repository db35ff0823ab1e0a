using System;
using System.Diagnostics;
using System.IO.Ports;
using AlsaVel.Protocol.Modbus;

namespace AlsaVel.Network.Serial.ModbusRs485
{
    /// <summary>
    /// One open serial port speaking Modbus RTU: the frame is the slave address, the PDU and the
    /// CRC-16, low byte first. The port closes on Dispose.
    /// </summary>
    class ModbusRs485Connection : IConnection
    {
        private const int DataBits = 8;
        private readonly SerialPort _serialPort;
        private readonly byte _slaveAddress;

        public IProtocolSettings ProtocolSettings { get; private set; }

        public ModbusRs485Connection(ModbusRs485Address address, ModbusProtocolSettings protocolSettings)
        {
            ProtocolSettings = protocolSettings;
            _slaveAddress = address.SlaveAddress;
            _serialPort = new SerialPort(address.PortName, address.BaudRate, address.Parity, DataBits, address.StopBits);
            _serialPort.Open();
        }

        /// <summary>
        /// Returns the reply from its function code on. An exception reply is the function code
        /// with its top bit set and the exception code. A reply that is incomplete in time or fails
        /// its CRC throws TimeoutException, as no valid reply came.
        /// </summary>
        public byte[] ExecuteCommand(byte[] pdu, int expectedLength, int millisecondsTimeout)
        {
            var request = new byte[pdu.Length + 3];
            request[0] = _slaveAddress;
            Array.Copy(pdu, 0, request, 1, pdu.Length);
            Crc(request, pdu.Length + 1).WriteBytesTo(request, pdu.Length + 1, 2);

            _serialPort.DiscardInBuffer();
            _serialPort.Write(request, 0, request.Length);

            var stopwatch = Stopwatch.StartNew();
            var reply = new byte[2 + expectedLength + 2];
            Read(reply, 0, 2, stopwatch, millisecondsTimeout);
            var replyLength = (reply[1] & 0x80) != 0 ? 5 : reply.Length;
            Read(reply, 2, replyLength - 2, stopwatch, millisecondsTimeout);

            var crc = new byte[2];
            Crc(reply, replyLength - 2).WriteBytesTo(crc, 0, 2);
            if (crc[0] != reply[replyLength - 2] || crc[1] != reply[replyLength - 1])
                throw new TimeoutException("The reply failed its CRC check.");

            var response = new byte[replyLength - 3];
            Array.Copy(reply, 1, response, 0, response.Length);
            return response;
        }

        private void Read(byte[] buffer, int offset, int count, Stopwatch stopwatch, int millisecondsTimeout)
        {
            while (count > 0)
            {
                var remaining = millisecondsTimeout - (int) stopwatch.ElapsedMilliseconds;
                if (remaining <= 0)
                    throw new TimeoutException();
                _serialPort.ReadTimeout = remaining;
                var read = _serialPort.Read(buffer, offset, count);
                offset += read;
                count -= read;
            }
        }

        private static AlsaVel.Protocol.HashCode Crc(byte[] bytes, int length)
        {
            return ModbusHashing.Instance.ModbusHashFunction().NewHasher().PutBytes(bytes, 0, length).Hash();
        }

        public void Dispose()
        {
            _serialPort.Close();
        }
    }
}
