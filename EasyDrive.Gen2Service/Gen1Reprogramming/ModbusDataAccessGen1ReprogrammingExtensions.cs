/*
 * Builds and sends Gen1 reprogramming frames over a Modbus connection and checks the replies. Each
 * request overload encodes its argument as a leading count of 16-bit words followed by big-endian
 * bytes. SendCommand then puts the function code and command byte in front and runs the exchange.
 * ValidateResponse turns the raw reply into a Gen1ReprogrammingResponse, and a timeout is reported
 * as a failed response instead of being thrown.
 */
using System;
using System.Linq;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public static class ModbusDataAccessGen1ReprogrammingExtensions
    {
        private const int FunctionCode = 65;        //  Gen1 reprogramming has an "unknown" modbus function code.
        
        public static Gen1ReprogrammingResponse SendGen1Request(this ModbusDataAccess mda, IConnection connection, RequestId requestId, int millisecondsTimeout)
        {
            byte command = (byte) requestId;
            // The reply must echo the command with its top bit set, so command 0x12 expects 0x92.
            byte expectedResponseId = (byte) (command | 0x80);
            // Sends a count of one word whose value is zero.
            return SendCommand(connection, command, expectedResponseId, new byte[] {1, 0, 0}, millisecondsTimeout);
        }

        public static Gen1ReprogrammingResponse SendGen1RequestWithoutWords(this ModbusDataAccess mda, IConnection connection, RequestId requestId, int millisecondsTimeout)
        {
            byte command = (byte)requestId;
            byte expectedResponseId = (byte)(command | 0x80);
            // Sends only a word count of zero, with no data bytes.
            return SendCommand(connection, command, expectedResponseId, new byte[] { 0 }, millisecondsTimeout);
        }

        public static Gen1ReprogrammingResponse SendGen1Request(this ModbusDataAccess mda, IConnection connection, RequestId requestId, ushort data, int millisecondsTimeout)
        {
            byte command = (byte)requestId;
            byte expectedResponseId = (byte)(command | 0x80);
            var dataMsb = (byte) (data >> 8);
            var dataLsb = (byte) (data & 0xFF);
            // One word, most significant byte first: 0x1234 is sent as {1, 0x12, 0x34}.
            var bytes = new byte[] { 1, dataMsb, dataLsb };
            return SendCommand(connection, command, expectedResponseId, bytes, millisecondsTimeout);
        }

        public static Gen1ReprogrammingResponse SendGen1Request(this ModbusDataAccess mda, IConnection connection, RequestId requestId, byte[] data, int millisecondsTimeout)
        {
            byte command = (byte)requestId;
            byte expectedResponseId = (byte)(command | 0x80);
            // The leading count is in 16-bit words, so 8 data bytes give a count of 4, followed by
            // all the bytes unchanged.
            var number2BytesOfData = (byte)(data.Length / 2);
            var bytes = new byte[data.Length+1];
            bytes[0] = number2BytesOfData;
            Array.Copy(data, 0, bytes, 1, data.Length);

            return SendCommand(connection, command, expectedResponseId, bytes, millisecondsTimeout);
        }

        public static Gen1ReprogrammingResponse SendGen1Request(this ModbusDataAccess mda, IConnection connection, RequestId requestId, uint data, int millisecondsTimeout)
        {
            byte command = (byte)requestId;
            byte expectedResponseId = (byte)(command | 0x80);
            var dataHi = (byte) (data >> 24);
            var dataHiMed = (byte) ((data >> 16) & 0xFF);
            var dataLoMed = (byte) ((data >> 8) & 0xFF);
            var dataLo = (byte) (data & 0xFF);
            // Two words, big-endian: 0x01020304 is sent as {2, 1, 2, 3, 4}.
            var bytes = new byte[] { 2, dataHi, dataHiMed, dataLoMed, dataLo };
            return SendCommand(connection, command, expectedResponseId, bytes, millisecondsTimeout);
        }

        public static Gen1ReprogrammingResponse SendCommand(IConnection connection, byte command, byte expectedResponseId, byte[] data, int millisecondsTimeout)
        {
            // The frame is the function code, then the command byte, then the encoded data.
            var frame = new byte[2 + data.Length];
            frame[0] = FunctionCode;
            frame[1] = command;
            Array.Copy(data, 0, frame, 2, data.Length);

            try
            {
                var response = connection.ExecuteCommand(frame, 4, millisecondsTimeout);
                return ValidateResponse(expectedResponseId, response);
            }
            catch (TimeoutException)
            {
                // Only a timeout becomes a failed response; any other exception from the
                // connection reaches the caller.
                return new Gen1ReprogrammingResponse(false, Gen1ReprogrammingErrorCode.Unspecified);
            }
        }

        private static Gen1ReprogrammingResponse ValidateResponse(byte expectedResponseId, byte[] responseBytes)
        {
            // Starts as a failure with an unspecified error, which every check that rejects the
            // reply returns unchanged.
            var response = new Gen1ReprogrammingResponse(false, Gen1ReprogrammingErrorCode.Unspecified);

            // The reply needs at least five bytes: function code, response ID, one byte not
            // examined here, then the two payload bytes.
            if (responseBytes.Length < 5)
                return response;

            var actualFunctionCode = responseBytes[0];
            var actualResponseId = responseBytes[1];

            if (actualFunctionCode != FunctionCode
                       || actualResponseId != expectedResponseId)
                return response;

            // The payload is bytes 3 and 4, big-endian.
            var returnedPayload = (ushort)((responseBytes[3] << 8) | responseBytes[4]);

            var commandsThatReturnNonZeroPayload = new[] { RequestId.SecuritySeed, RequestId.AppVerify, RequestId.GetLastError }
                                                                .Select(id => (byte)id | 0x80);
            var returnsNonZeroPayload = commandsThatReturnNonZeroPayload.Any(id => actualResponseId == id);

            // Seed, verify and last-error replies succeed with any payload, and every other reply
            // succeeds only with a zero payload. For example, an erase reply carrying 3 is a
            // failure.
            if (returnsNonZeroPayload || returnedPayload == 0)
                response = new Gen1ReprogrammingResponse(true, Gen1ReprogrammingErrorCode.None, returnedPayload);

            return response;
        }

    }
}
