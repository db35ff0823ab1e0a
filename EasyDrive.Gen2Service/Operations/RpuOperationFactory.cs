/*
 * Builds operation objects by reflection and gives each one the Modbus data access, serial
 * connection service and user message service that the factory was constructed with. One overload
 * looks for a constructor that takes register definitions and falls back to a parameterless one. A
 * second needs a constructor taking register definitions plus one extra argument. A third, for
 * operations whose write and return types differ, uses only a parameterless constructor. Every
 * operation built by one factory shares that factory's single RpuRegisterDefinitions instance.
 */
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;
using EasyDrive.Modbus;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Operations
{
    public class RpuOperationFactory
    {
        /// <summary>
        /// This single register map is passed to every operation whose constructor accepts one.
        /// </summary>
        private IRegisterDefinitions _regDefs = new RpuRegisterDefinitions();

        private readonly ModbusDataAccess _modbusDataAccess;
        private readonly ModbusSerialConnectionService _modbusSerialConnectionService;
        private readonly UserMessageService _userMessageService;


        public RpuOperationFactory(ModbusDataAccess modbusDataAccess, ModbusSerialConnectionService modbusSerialConnectionService, UserMessageService userMessageService)
        {
            _modbusDataAccess = modbusDataAccess;
            _modbusSerialConnectionService = modbusSerialConnectionService;
            _userMessageService = userMessageService;
        }

        public virtual IOperationWithReturn<T_value> GetOperation<T_op, T_value>() where T_op:IOperationWithReturn<T_value>
        {
            var t = typeof (T_op);

            // This finds only a public constructor whose single parameter is IRegisterDefinitions,
            // such as ReadBootVersionOperation's. If none exists, T_op must have a public
            // parameterless constructor.
            var cons = t.GetConstructor(new[] {typeof (IRegisterDefinitions)});
            T_op op;
            if (cons != null)
                op = (T_op) cons.Invoke(new object[] {_regDefs});
            else
            {
                cons = t.GetConstructor(System.Type.EmptyTypes);
                op = (T_op) cons.Invoke(new object[] {});
            }

            // These services are assigned after construction, so an operation's constructor cannot
            // use them.
            op.ModbusDataAccess = _modbusDataAccess;
            op.ConnectionService = _modbusSerialConnectionService;
            op.UserMessageService = _userMessageService;
            return op;
        }

        public virtual IOperationWithReturn<T_value> GetOperation<T_op, T_value, T_parm>(T_parm parm) 
            where T_op : IOperationWithReturn<T_value>
        {
            var t = typeof(T_op);
            // T_op must declare a public constructor taking IRegisterDefinitions followed by
            // T_parm.
            var cons = t.GetConstructor(new[] { typeof(IRegisterDefinitions), typeof(T_parm) });

            var op = (T_op)cons.Invoke(new object[] {_regDefs, parm});
                
            op.ModbusDataAccess = _modbusDataAccess;
            op.ConnectionService = _modbusSerialConnectionService;
            op.UserMessageService = _userMessageService;
            return op;
        }

        public virtual IOperationWithDifferentReturnType<T_write, T_return> GetOperation<T_op, T_write, T_return>()
            where T_op : IOperationWithDifferentReturnType<T_write,T_return>
        {
            var t = typeof(T_op);
            // Only a public parameterless constructor is used here, and no register definitions
            // are passed in.
            var cons = t.GetConstructor(System.Type.EmptyTypes);

            T_op op = (T_op)cons.Invoke(null);

            op.ModbusDataAccess = _modbusDataAccess;
            op.ConnectionService = _modbusSerialConnectionService;
            op.UserMessageService = _userMessageService;
            return op;
        }

    }
}
