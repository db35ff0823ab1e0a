/*
 * Sends a read-holding-registers request over a connection and turns the reply into one of three
 * things: register values, the device's exception code, or a timeout code. The request holds the
 * function code, a zero-based start address and the register count. The reply's first byte decides
 * whether it is read as payload or as an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlsaVel.Network;

namespace AlsaVel.Protocol.Modbus
{
    class ReadHoldingRegistersFunction
    {
        public ReadHoldingRegistersResponse ReadHoldingRegisters(IConnection connection
                                                               , ushort startingAddress
                                                               , ushort quantityOfRegisters
                                                               , int millisecondsTimeout)
        {
            var settings = (ModbusProtocolSettings) connection.ProtocolSettings;
            var format = settings.Conversions;

            var data = new byte[sizeof (byte) + sizeof (ushort) + sizeof (ushort)];
            // For 10 registers, this is 1 + 10*2 = 21 bytes, passed to ExecuteCommand as the
            // expected length.
            var expectedResponseLength = sizeof (byte) + (quantityOfRegisters*sizeof (ushort));

            var index = 0;
            index += format.PutByte(data, index, ModbusFunctionCode.ReadHoldingRegisters.ByteValue());
            // Callers pass one-based addresses, so address 1 goes on the wire as 0. Under
            // unchecked ushort arithmetic, 0 would wrap to 65535.
            index += MsbConversions.PutUInt16(data, index, (ushort) (startingAddress-1));
            MsbConversions.PutUInt16(data, index, quantityOfRegisters);

            try
            {
                var rawResponse = connection.ExecuteCommand(data, expectedResponseLength, millisecondsTimeout);

                var functionCode = rawResponse[0];
                if (functionCode == ModbusFunctionCode.ReadHoldingRegisters.ByteValue())
                {
                    // The second byte is the payload byte count. For a count of 4, the loop copies
                    // indices 2 to 5, which make two registers.
                    var numOfBytesInResponse = (sizeof (byte) * rawResponse[1]);
                    var allModbusPayloadDataBytes = new List<byte>();
                    for (var i = 2; i < 2 + numOfBytesInResponse; ++i)
                    {
                        allModbusPayloadDataBytes.Add(rawResponse[i]);
                    }

                    var registers = format.PutRegistersInAscendingOrder(allModbusPayloadDataBytes).ToArray();

                    return new ReadHoldingRegistersResponse(registers);
                }
                
                // Any other function code is read as an exception reply, whose second byte is the
                // exception code.
                return new ReadHoldingRegistersResponse(rawResponse[1]);
            }
            catch (TimeoutException)
            {
                // Only timeouts are turned into a response; any other exception from
                // ExecuteCommand or from indexing the reply propagates to the caller.
                return new ReadHoldingRegistersResponse(ModbusExceptionCode.CommunicationTimeout);
            }
        }
    }
}
