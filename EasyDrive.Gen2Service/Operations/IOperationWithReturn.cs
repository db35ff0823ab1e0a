using EasyDrive.Gen2Service.Services;
using EasyDrive.Modbus;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// A device operation that reads or writes one value. The factories set the three services
    /// after construction.
    /// </summary>
    public interface IOperationWithReturn<T>
    {
        ModbusDataAccess ModbusDataAccess { get; set; }
        UserMessageService UserMessageService { get; set; }
        ModbusSerialConnectionService ConnectionService { get; set; }

        bool ExecuteRead(out T valueRead, int millisecondsTimeout);
        bool ExecuteWrite(T valueToWrite, int millisecondsTimeout);
    }
}
