using System;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service
{
    public static class CustomModbusCommandHelper
    {
        /// <summary>
        /// The frame is function code, command code, then data. The last parameter counts only the
        /// reply's data bytes. Passing a null data array throws before the try block.
        /// </summary>
        public static CustomModbusCommandResponse SendCommand(IConnection connection, byte functionCode, byte command, byte[] data, int millisecondsTimeout, int responseSize_Excluding_AddressFunctionCodeCommandAckCrc = 0)
        {
            CustomModbusCommandResponse response;
            var outData = new byte[2 + data.Length];
            outData[0] = functionCode;  //Function Code for this APM specific command
            outData[1] = command; //actual calibration protocol command code (ex. 0 = Enter Calibration)
            Array.Copy(data, 0, outData, 2, data.Length);

            try
            {   //ReceiveBufSize does not include: Slave Address, FunctionCode, CmdCode, ACK, CRC:         
                int totalReceiveBufSize = 2 + responseSize_Excluding_AddressFunctionCodeCommandAckCrc;
                byte[] receivedData = connection.ExecuteCommand(outData, totalReceiveBufSize, millisecondsTimeout);

                byte receivedFunctionCode = receivedData[0];
                // A reply is accepted only if it has exactly total + 1 bytes (the extra byte is
                // the ack) and echoes both codes. For example, one data byte means four bytes:
                // function, command, ack, data.
                if (receivedData.Length == totalReceiveBufSize + 1 && receivedFunctionCode == functionCode && receivedData[1] == command)  //Slave
                {
                    var receivedAck = receivedData[2];
                    var receivedDataBytes = new byte[responseSize_Excluding_AddressFunctionCodeCommandAckCrc];
                    Array.Copy(receivedData, 3, receivedDataBytes, 0, responseSize_Excluding_AddressFunctionCodeCommandAckCrc);

                    response = new CustomModbusCommandResponse(receivedAck, receivedDataBytes);
                }
                else
                {   //Slave response does not match master request:
                    response = new CustomModbusCommandResponse();
                }
            }
            catch (System.TimeoutException)
            {//Slave not responding
                response = new CustomModbusCommandResponse();
            }

            return response;
        }
    } // End of CustomModbusCommandHelper
} // End of namespace
