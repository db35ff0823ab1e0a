/*
 * Adds register values to a Modbus response. Only the value-list constructor sets them, so
 * responses built from an exception code leave RegisterValues null.
 */
using System.Collections.Generic;
using System.Linq;

namespace AlsaVel.Protocol.Modbus
{
    public class ReadHoldingRegistersResponse : ModbusResponse
    {
        public List<ushort> RegisterValues { get; set; }

        public ReadHoldingRegistersResponse(byte modbusExceptionCode) : base(modbusExceptionCode)
        {
        }

        public ReadHoldingRegistersResponse(ModbusExceptionCode modbusExceptionCode) : base(modbusExceptionCode)
        {
        }

        public ReadHoldingRegistersResponse(IEnumerable<ushort> registerValues)
            : base(ModbusExceptionCode.Successful)
        {

            if (registerValues == null)
            {
                ModbusExceptionCode = ModbusExceptionCode.Unknown;
            }
            else
            {
                // ToList copies the sequence, so later changes to the source do not affect this
                // response. A null sequence instead marks the response Unknown.
                RegisterValues = registerValues.ToList();
            }
        }
    }
}
