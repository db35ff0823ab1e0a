/*
 * Reads sixteen consecutive registers, starting at the RPU PCB serial number register, and unpacks
 * them into RpuManufacturingData. A failed read, or a count other than sixteen, returns false with
 * null. Each 32-bit field takes two registers, combined in the word order given by the
 * connection's Modbus conversions. The layout is: serial number (2 registers), PCB revision as
 * four characters (2), eight single-register flash and boot revisions, then the test and
 * completion dates (2 each), each stored as seconds after the reference date.
 */
using System;
using System.Linq;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// Collects manufacturing data from the RPU
    /// </summary>
    public class RpuReadManufacturingRegistersOperation : OperationBase<RpuManufacturingData>
    {
        private readonly IRegisterDefinitions _regDefs;
        /// <summary>
        /// Both date fields count seconds from this reference, so a stored 86400 means one day
        /// after it.
        /// </summary>
        private readonly DateTime _referenceDate = new DateTime(2000, 1, 1);

        public RpuReadManufacturingRegistersOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        protected override bool ReadImplementation(IConnection connection, out RpuManufacturingData valueRead, int millisecondsTimeout)
        {
            return ReadData(connection, out valueRead, millisecondsTimeout);
        }

		private bool ReadData(IConnection connection, out RpuManufacturingData valueRead, int millisecondsTimeout)
        {
            valueRead = null;
			ushort[] regVals;
			if (!ReadMultiple16BitRegisters(connection, _regDefs.RpuPcbSerialNum.RegisterIndex, 16, out regVals, millisecondsTimeout))
				return false;
			if(regVals.Length != 16)
				return false;

            // The connection's protocol settings must be ModbusProtocolSettings. For any other
            // type the as-cast gives null, and reading Conversions then throws.
            var conv = (connection.ProtocolSettings as ModbusProtocolSettings).Conversions;

            valueRead = ParseData(regVals, conv);

			return true;
        }
 
        private RpuManufacturingData ParseData(ushort[] data, AlsaVel.Network.Conversions conversions)
        {
            bool isLittleEndian = conversions.IsLittleEndian;


            // C# evaluates initializers and arguments left to right, so each ndx++ takes the next
            // register in order. The counts 2+2+8+2+2 use exactly the sixteen registers that were
            // checked.
            var ndx = 0;
		    return new RpuManufacturingData()
				{
                    PcbSerialNumber = To32BitRegister(data[ndx++], data[ndx++], isLittleEndian),
                    PcbRevision = FourCharRegisterToString(To32BitRegister(data[ndx++], data[ndx++], isLittleEndian)),
		            FlashMajorRevision = data[ndx++],
		            FlashMinorRevision = data[ndx++],
		            FlashModRevision = data[ndx++],
		            FlashBuildRevision = data[ndx++],
		            BootMajorRevision = data[ndx++],
		            BootMinorRevision = data[ndx++],
		            BootModRevision = data[ndx++],
		            BootBuildRevision = data[ndx++],
		            PcbTestDate = _referenceDate.AddSeconds(To32BitRegister(data[ndx++], data[ndx++], isLittleEndian)),
		            SystemCompletionDate = _referenceDate.AddSeconds(To32BitRegister(data[ndx++], data[ndx++], isLittleEndian))
				};

        }

        /// <summary>
        /// Splits the value into four bytes, most significant first, with one character per byte.
        /// For example, 0x41420000 gives "A", "B" and then two spaces, because zero bytes become
        /// spaces.
        /// </summary>
        private string FourCharRegisterToString(uint reg)
        {
            // This converts a 32-bit register to a string, one character per byte
            char[] chars = new[]
                {
                    (char) (reg >> 24),
                    (char) ((reg >> 16) & 0xFF),
                    (char) ((reg >> 8) & 0xFF),
                    (char) ((reg >> 0) & 0xFF),
                };

            // Convert all the '\0's to be blank spaces.
            var allChars = chars.Select(c => (c == '\0') ? ' ' : c);
            return string.Join("", allChars);
        }

    }

    /// <summary>
    /// This is a plain holder filled by ParseData. The revision fields are single register values
    /// widened to uint.
    /// </summary>
    public class RpuManufacturingData
    {
        public uint PcbSerialNumber { get; set; }
        public string PcbRevision { get; set; }
        public uint FlashMajorRevision { get; set; }
        public uint FlashMinorRevision { get; set; }
        public uint FlashModRevision { get; set; }
        public uint FlashBuildRevision { get; set; }
        public uint BootMajorRevision { get; set; }
        public uint BootMinorRevision { get; set; }
        public uint BootModRevision { get; set; }
        public uint BootBuildRevision { get; set; }
        public DateTime PcbTestDate { get; set; }
        public DateTime SystemCompletionDate { get; set; }
    }

}
