using EasyDrive.Gen2Service.Services;
using EasyDrive.Modbus;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// A device operation that writes one type of value and returns another.
    /// </summary>
    public interface IOperationWithDifferentReturnType<TWrite, TReturn>
    {
        ModbusDataAccess ModbusDataAccess { get; set; }
        UserMessageService UserMessageService { get; set; }
        ModbusSerialConnectionService ConnectionService { get; set; }

        bool ExecuteWrite(TWrite valueToWrite, out TReturn valueReturned, int millisecondsTimeout);
    }
}
