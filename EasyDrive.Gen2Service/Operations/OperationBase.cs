/*
 * Base for device operations that read or write a value of type T over an RS-485 serial
 * connection. ExecuteRead and ExecuteWrite take a shared lock, open a fresh connection, run the
 * subclass's ReadImplementation or WriteImplementation and dispose the connection. Both turn
 * exceptions into a false result. Subclasses override one of the two hooks and build it from the
 * protected register helpers, which call ModbusDataAccess and report the response's WasSuccessful
 * flag. ConnectionService has to be set before either Execute method can succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EasyDrive.Gen2Service.Services;
using EasyDrive.LicenseDongle;
using EasyDrive.Modbus;
using AlsaVel.Network.Serial;
using AlsaVel.Protocol.Modbus;
using System.Threading;

namespace EasyDrive.Gen2Service.Operations
{
    public abstract class OperationBase<T>: IOperationWithReturn<T>
    {
        public ModbusDataAccess ModbusDataAccess { get; set; }
        public UserMessageService UserMessageService { get; set; }
        public ModbusSerialConnectionService ConnectionService { get; set; }

        public bool ExecuteRead(out T valueRead, int millisecondsTimeout)
        {
            try
            {
                // Holding Lock.LockObject across open, exchange and dispose keeps operations that
                // share that lock from using the serial port at the same time.
                lock (Lock.LockObject)
                {
                    using (var connection = ConnectionService.OpenRs485SerialConnection())
                    {
                        return ReadImplementation(connection, out valueRead, millisecondsTimeout);
                    }
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // An UnauthorizedAccessException is shown to the user when a message service is
                // set, and in that case a ReadTestRegisterOperation rethrows it to its caller;
                // otherwise the read returns false with default(T).
                if (UserMessageService != null)
                {
                    UserMessageService.ShowUserMessage(e.Message);
                    if (this is ReadTestRegisterOperation) throw;
                }
                valueRead = default(T);
                return false;
            }
            catch (Exception)
            {
                // Any other exception from opening the port or from ReadImplementation is
                // swallowed, so for a reference type T the caller receives null.
                valueRead = default(T);
                return false;
            }
        }

        public bool ExecuteWrite(T valueToWrite, int millisecondsTimeout)
        {
            try
            {
                lock (Lock.LockObject)
                {
                    using (var connection = ConnectionService.OpenRs485SerialConnection())
                    {
                        return WriteImplementation(connection, valueToWrite, millisecondsTimeout);
                    }
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // Unlike ExecuteRead, no operation type rethrows here; the write always reports
                // false.
                if (UserMessageService != null)
                {
                    UserMessageService.ShowUserMessage(e.Message);
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Default hooks fail without any I/O, so an operation that overrides only one direction
        /// returns false for the other.
        /// </summary>
        protected virtual bool ReadImplementation(AlsaVel.Network.IConnection connection, out T valueRead, int millisecondsTimeout)
        {
            valueRead = default(T);
            return false;
        }

        protected virtual bool WriteImplementation(AlsaVel.Network.IConnection connection, T valueToWrite, int millisecondsTimeout)
        {
            return false;
        }

        protected virtual bool Read16BitRegister(AlsaVel.Network.IConnection connection, ushort register, out ushort value, int millisecondsTimeout)
        {
            value = 0;
            var readHoldingRegistersResponse = ModbusDataAccess.ReadRegister(connection, register, 1, millisecondsTimeout);
            // On failure value stays 0, so callers should check the returned flag rather than the
            // value.
            if (readHoldingRegistersResponse.WasSuccessful) value = readHoldingRegistersResponse.RegisterValues[0];
            return readHoldingRegistersResponse.WasSuccessful;
        }

        protected bool Read32BitRegister(AlsaVel.Network.IConnection connection, ushort startRegister, out uint value, int millisecondsTimeout)
        {
            value = 0;
            var readHoldingRegistersResponse = ModbusDataAccess.ReadRegister(connection, startRegister, 2, millisecondsTimeout);
            // The word order comes from the connection's ModbusProtocolSettings, so
            // ProtocolSettings needs to be that type; otherwise the null result throws, which
            // ExecuteRead or ExecuteWrite turn into false when this runs inside them.
            var conversions = (connection.ProtocolSettings as AlsaVel.Protocol.Modbus.ModbusProtocolSettings).Conversions;
            if (readHoldingRegistersResponse.WasSuccessful) value = To32BitRegister(readHoldingRegistersResponse.RegisterValues[0], readHoldingRegistersResponse.RegisterValues[1], conversions.IsLittleEndian);
            return readHoldingRegistersResponse.WasSuccessful;
        }

        protected bool ReadMultiple16BitRegisters(AlsaVel.Network.IConnection connection, ushort startRegister, ushort numberOfRegisters, out ushort[] values, int millisecondsTimeout)
        {
            values = null;
            var readHoldingRegistersResponse = ModbusDataAccess.ReadRegister(connection, startRegister, numberOfRegisters, millisecondsTimeout);
            if (readHoldingRegistersResponse.WasSuccessful) values = readHoldingRegistersResponse.RegisterValues.ToArray();
            return readHoldingRegistersResponse.WasSuccessful;
        }

        protected bool ReadMultiple32BitRegisters(AlsaVel.Network.IConnection connection, ushort startRegister, ushort numberOfRegisters, out string[] values, int millisecondsTimeout)
        {
            values = null;
            var isLSB = (connection.ProtocolSettings as AlsaVel.Protocol.Modbus.ModbusProtocolSettings).Conversions.IsLittleEndian;
            // numberOfRegisters counts 32-bit values, so twice as many 16-bit registers are read
            // and combined pairwise, and each result is returned as its decimal string.
            var readHoldingRegistersResponse = ModbusDataAccess.ReadRegister(connection, startRegister, (ushort)(2 * numberOfRegisters), millisecondsTimeout);
            if (readHoldingRegistersResponse.WasSuccessful)
            {
                var tempList = new List<string>();

                List<ushort> registerValues = readHoldingRegistersResponse.RegisterValues;
                for (int i = 0; i < registerValues.Count; i += 2)
                {
                    tempList.Add(To32BitRegister(registerValues[i], registerValues[i + 1], isLSB).ToString());
                }
                values = tempList.ToArray();
            }
            return readHoldingRegistersResponse.WasSuccessful;
        }

        protected bool Write16BitRegister(AlsaVel.Network.IConnection connection, ushort register, ushort value, int millisecondsTimeout)
        {
            var writeResponse = ModbusDataAccess.WriteRegister(connection, register, value, millisecondsTimeout);
            return writeResponse.WasSuccessful;
        }

        protected bool WriteMultipleRegisters(AlsaVel.Network.IConnection connection, ushort startRegister, ushort[] values, int millisecondsTimeout)
        {
            var writeResponse = ModbusDataAccess.WriteRegister(connection, startRegister, values, millisecondsTimeout);
            return writeResponse.WasSuccessful;
        }

        /// <summary>
        /// Combines two registers into one 32-bit value: with isLsb true, first = 0x1234 and second
        /// = 0x0001 give 0x00011234, and with isLsb false the same inputs give 0x12340001.
        /// </summary>
        protected uint To32BitRegister(ushort first, ushort second, bool isLsb)
        {
            ushort msb = isLsb ? second : first;
            ushort lsb = isLsb ? first : second;
            return (((uint) msb) << 16) | lsb;
        }
    }
}
