using System;
using System.Reflection;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;
using EasyDrive.Modbus;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Operations {

  /// <summary>
  /// Factory that create modbus operations
  /// </summary>
  public class OperationFactory {

    private readonly ModbusDataAccess _modbusDataAccess;
    private readonly ModbusSerialConnectionService _modbusSerialConnectionService;
    private readonly UserMessageService _userMessageService;
    private readonly IRegisterDefinitions _gen2RegDefs = new Gen2RegisterDefinitions();
    private readonly IRegisterDefinitions _gen1RegDefs = new Gen1RegisterDefinitions();
    /// <summary>
    /// Each operation receives its register definitions when it is constructed, so changing this
    /// affects only operations created afterwards.
    /// </summary>
    public Gen ConnectedValveGen { get; set; }

    private IRegisterDefinitions _regDefsForConnectedValve
    {
      get{ 
        // Every value other than Gen.Gen1 selects the Gen2 definitions.
        return (ConnectedValveGen== Gen.Gen1) ? _gen1RegDefs : _gen2RegDefs;
      }
    }

    public OperationFactory(ModbusDataAccess modbusDataAccess, ModbusSerialConnectionService modbusSerialConnectionService, UserMessageService userMessageService) {
      _modbusDataAccess = modbusDataAccess;
      _modbusSerialConnectionService = modbusSerialConnectionService;
      _userMessageService = userMessageService;
    }

    /// <summary>
    /// Creates a read or write operation
    /// </summary>
    /// <typeparam name="T_value">Value that the operation should return</typeparam>
    /// <typeparam name="T_op">Object that implements the IOperationWithReturn interface</typeparam>
    /// <returns>Object that implements the IOperationWithReturn interface</returns>
    public virtual IOperationWithReturn<T_value> GetOperation<T_op, T_value>() where T_op : IOperationWithReturn<T_value> {
      var operationType = typeof(T_op);
      // An operation with an IRegisterDefinitions constructor gets the connected generation's
      // definitions. Otherwise the parameterless constructor is used, and if that is also missing,
      // constructor is null and the Invoke call throws.
      var constructor = operationType.GetConstructor(new Type[] { typeof(IRegisterDefinitions) });

      T_op operation;
      if (constructor != null) {
        operation = (T_op)constructor.Invoke(new object[] { _regDefsForConnectedValve });
      } else {
        constructor = operationType.GetConstructor(Type.EmptyTypes);
        operation = (T_op)constructor.Invoke(new object[0]);
      }

      // Services are set as properties after construction, so operation constructors cannot use
      // them.
      operation.ModbusDataAccess = _modbusDataAccess;
      operation.ConnectionService = _modbusSerialConnectionService;
      operation.UserMessageService = _userMessageService;

      return operation;
    }

    /// <summary>
    /// Creates a read or write operation
    /// </summary>
    /// <typeparam name="T_value">Value that the operation should return</typeparam>
    /// <typeparam name="T_op">Object that implements the IOperationWithReturn interface</typeparam>
    /// <returns>Object that implements the IOperationWithReturn interface</returns>
    public virtual IOperationWithReturn<T_value> GetOperation<T_op, T_value, T_parm>(T_parm parm) where T_op : IOperationWithReturn<T_value> {
      var operationType = typeof(T_op);
      // T_op needs a public (IRegisterDefinitions, T_parm) constructor, such as
      // ModbusConnectionSettingsOperation with its settings service. Without one, constructor is
      // null and Invoke throws.
      var constructor = operationType.GetConstructor(new Type[] { typeof(IRegisterDefinitions), typeof(T_parm) });

      var operation = (T_op)constructor.Invoke(new object[] { _regDefsForConnectedValve, parm });

      operation.ModbusDataAccess = _modbusDataAccess;
      operation.ConnectionService = _modbusSerialConnectionService;
      operation.UserMessageService = _userMessageService;

      return operation;
    }


    /// <summary>
    /// Creates a write and read operation
    /// </summary>
    /// <typeparam name="T_op">Object that implements the IOperationWithDifferentReturnType interface</typeparam>
    /// <typeparam name="T_write">Value being written</typeparam>
    /// <typeparam name="T_return">Value being returned</typeparam>
    /// <returns>Object that implements the IOperationWithDifferentReturnType interface</returns>
    public virtual IOperationWithDifferentReturnType<T_write, T_return> GetOperation<T_op, T_write, T_return>() where T_op : IOperationWithDifferentReturnType<T_write, T_return> {
      var operationType = typeof(T_op);
      // Only a parameterless constructor is looked up here, so no register definitions and no
      // generation reach these operations.
      var constructor = operationType.GetConstructor(Type.EmptyTypes);

      var operation = (T_op)constructor.Invoke(null);

      operation.ModbusDataAccess = _modbusDataAccess;
      operation.ConnectionService = _modbusSerialConnectionService;
      operation.UserMessageService = _userMessageService;

      return operation;
    }
  }
}
