/*
 * A read-only operation that fetches a number through ModbusDataAccess.ReadNumber and assembles a
 * 32-bit unsigned value from the first four data bytes of the response.
 */
using System;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Modes;
using AlsaVel.Network;
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Reprogramming
{
    public class RpuGetNumberOperation : OperationBase<UInt32>
    {
        public RpuGetNumberOperation(IRegisterDefinitions unused) { }

        protected override bool ReadImplementation(IConnection connection, out uint value, int millisecondsTimeout)
        {  
            // The out value stays 0 whenever the read is not successful.
            value = 0;
            var response = ModbusDataAccess.ReadNumber(connection);

            bool success = response.WasSuccessful;
            if (!success)
                return false;
            // Bytes are taken most significant first and need at least four data bytes; for
            // example 00 01 02 03 gives 0x00010203, which is 66051.
            value = (uint)((response.DataBytes[0] << 24) | (response.DataBytes[1] << 16) | (response.DataBytes[2] << 8) | response.DataBytes[3]);
            return true;
        }
    }
}
