/*
 * Gives callers register reads and writes over a connection, creating a fresh read or write
 * function object for each call and returning that object's response. A single lock object per
 * instance serializes every call. On one instance, a read and a write never overlap, but separate
 * instances do not share the lock.
 */
namespace AlsaVel.Protocol.Modbus
{
    public class ModbusDataAccess
    {
        /// <summary>
        /// Held for the whole request and reply, including any wait up to the timeout, so a slow
        /// device blocks other callers of this instance for that long.
        /// </summary>
        private readonly object _enforceOneOperationAtATime = new object();

        public virtual ReadHoldingRegistersResponse ReadRegister(Network.IConnection connection
                                                               , ushort startingAddress
                                                               , ushort quantityOfRegisters
                                                               , int millisecondsTimeout)
        {
            lock (_enforceOneOperationAtATime)
            {
                var readHoldingRegistersFunction = new ReadHoldingRegistersFunction();

                var response = readHoldingRegistersFunction.ReadHoldingRegisters(connection, startingAddress,
                    quantityOfRegisters, millisecondsTimeout);

                return response;
            }
        }

        public virtual ModbusResponse WriteRegister(Network.IConnection connection
                                                  , ushort registerAddress
                                                  , ushort data
                                                  , int millisecondsTimeout)
        {
            lock (_enforceOneOperationAtATime)
            {
                var writeHoldingRegistersFunction = new WriteHoldingRegistersFunction();

                var response = writeHoldingRegistersFunction.WriteHoldingRegisters(connection, registerAddress, data,
                    millisecondsTimeout);

                return response;
            }
        }

        /// <summary>
        /// Writes consecutive registers from startRegister. The single-value overload above reaches
        /// the same write path through a one-element array.
        /// </summary>
        public virtual ModbusResponse WriteRegister(Network.IConnection connection
                                                  , ushort startRegister
                                                  , ushort[] data
                                                  , int millisecondsTimeout)
        {
            lock (_enforceOneOperationAtATime)
            {
                var writeMultipleRegistersFunction = new WriteHoldingRegistersFunction();

                var response = writeMultipleRegistersFunction.WriteHoldingRegisters(connection, startRegister, data,
                    millisecondsTimeout);

                return response;
            }
        }
    }
}
