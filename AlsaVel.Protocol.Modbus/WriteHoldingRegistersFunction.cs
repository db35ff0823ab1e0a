using System;
using AlsaVel.Network;

namespace AlsaVel.Protocol.Modbus
{
    /// <summary>
    /// Builds a write-multiple-registers request and reports the device's result.
    /// </summary>
    class WriteHoldingRegistersFunction
    {
        public ModbusResponse WriteHoldingRegisters(IConnection connection
                                                  , ushort startingAddress
                                                  , ushort value
                                                  , int millisecondsTimeout)
        {
            return WriteHoldingRegisters(connection, startingAddress, new [] {value}, millisecondsTimeout);
        }

        public ModbusResponse WriteHoldingRegisters(IConnection connection
                                                  , ushort startingAddress
                                                  , ushort[] values
                                                  , int millisecondsTimeout)
        {
            var settings = (ModbusProtocolSettings) connection.ProtocolSettings;
            var format = settings.Conversions;

            // Two bytes per register, ordered by the connection's endianness.
            var data = new byte[sizeof(ushort) * values.Length];
            
            
            for (var i = 0; i < values.Length; i++)
            {
                format.PutUInt16(data, i*2, values[i]);
            }

            // Values beyond 65535 registers would be truncated by the ushort cast.
            var request = CreateWriteMessage(startingAddress, (ushort)values.Length, data, (ushort)data.Length);

            try
            {
                // Expected reply prefix length passed to the connection.
                const int preamble = 1 + // function byte
                                       1 + // number of bytes
                                       2;

                var rawResponse = connection.ExecuteCommand(request, preamble, millisecondsTimeout);

                var functionCode = rawResponse[0];
                // An echoed function code means the write was accepted; otherwise byte 1 is the
                // exception code.
                if (functionCode == ModbusFunctionCode.WriteMultipleRegisters.ByteValue())
                {
                    return new ModbusResponse(ModbusExceptionCode.Successful);
                }
                else
                {
                    var returnCode = rawResponse[1];
                    return new ModbusResponse(returnCode);
                }
            }
            catch (TimeoutException)
            {
                return new ModbusResponse(ModbusExceptionCode.CommunicationTimeout);
            }
        }


        /// <summary>
        /// Frame is six header bytes then the data, so three registers make a 12-byte message.
        /// </summary>
        private byte[] CreateWriteMessage(ushort startReg, ushort numReg, byte[] data, ushort length)
        {

            // Page 18, 11 of modbus app protocol spec
            // Title: Write multipl/e registers
            // +------------------+-------+-----+----+
            // |     Item         | Octet | Hex | Note |
            // +------------------+-------+-----+----+
            // | Write multiple registers |  1    |  0x10 |
            // | Starting Address Hi      |  1    |  0x00 |
            // | Starting Address Lo      |  1    |  0x00 |
            // | Quantity of Registers Hi |  1    |  0x00 |
            // | Quantity of Registers Lo |  1    |  0x17 |
            // | Byte Count               |  1    |  0x2E |
            // | Registers value          |  46   | <value bytes> | 
            // +------------------+-------+-----+----+
          

            var modbusMessage = new byte[6 + length];

            // Build the command broken into byte packets.
            // Function = 0x10
            modbusMessage[0] = ModbusFunctionCode.WriteMultipleRegisters.ByteValue();

            // Next will be the bytes for the
            // starting register location, so we need
            // to decrement the value first.
            startReg--;

            // Address is sent high byte first after converting to 0-based; 1 becomes 0x00 0x00.
            modbusMessage[2] = System.Convert.ToByte(startReg & 0xFF);
            modbusMessage[1] = System.Convert.ToByte((startReg >> 8) & 0xFF);

            // Next two bytes are to designate the number of 
            // registers to write, so we'll convert here
            modbusMessage[4] = System.Convert.ToByte(numReg & 0xFF);
            // Register count is sent high byte first, e.g. 23 registers becomes 0x00 0x17.
            modbusMessage[3] = System.Convert.ToByte((numReg >> 8) & 0xFF);

            // Next, we need to write how many bytes
            // of data that we intend to pass.  Remember, 
            // 2 bytes are required to represent a single register
            modbusMessage[5] = System.Convert.ToByte(numReg * 2);

            // Copy in the values that you wish to pass
            data.CopyTo(modbusMessage, 6);

            // Byte count at offset 5 overflows Convert.ToByte above 127 registers and throws.
            return modbusMessage;
        }
    }
}
