/*
 * Carries a Modbus exception code as the outcome of a request. Success means the code equals
 * Successful, and any other code counts as an exception.
 */
namespace AlsaVel.Protocol.Modbus
{
    public class ModbusResponse
    {
        public ModbusExceptionCode ModbusExceptionCode { get; set; }

        public bool WasSuccessful
        {
            get { return ModbusExceptionCode == ModbusExceptionCode.Successful; }
        }

        public bool ContainsException
        {
            get { return !WasSuccessful; }
        }

        protected ModbusResponse()
        {
            ModbusExceptionCode = ModbusExceptionCode.Successful;
        }

        /// <summary>
        /// A byte that is not a defined enum value becomes Unknown rather than an unnamed enum
        /// value. Enum.IsDefined needs the byte to match the enum's underlying type.
        /// </summary>
        public ModbusResponse(byte modbusExceptionCode)
        {
            if (System.Enum.IsDefined(typeof (ModbusExceptionCode), modbusExceptionCode))
            {
                ModbusExceptionCode = (ModbusExceptionCode) modbusExceptionCode;
            }
            else
            {
                ModbusExceptionCode = ModbusExceptionCode.Unknown;
            }
        }

        public ModbusResponse(ModbusExceptionCode modbusExceptionCode)
        {
            ModbusExceptionCode = modbusExceptionCode;
        }
    }
}
