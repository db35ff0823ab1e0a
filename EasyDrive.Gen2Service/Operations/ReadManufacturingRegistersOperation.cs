using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// Collects manufacturing data from the actuator
    /// </summary>
    public class ReadManufacturingRegistersOperation : OperationBase<ManufacturingData>
    {
        /// <summary>
        /// The map picks the register index for each value, so the same operation works with any
        /// IRegisterDefinitions.
        /// </summary>
        private readonly IRegisterDefinitions _regDefs;

        public ReadManufacturingRegistersOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        /// <summary>
        /// Each value is read through its own definition, because the Gen1 map does not keep them
        /// in one block. Serial numbers take two registers each. Any failed read returns false with
        /// valueRead left null.
        /// </summary>
        protected override bool ReadImplementation(IConnection connection, out ManufacturingData valueRead, int millisecondsTimeout)
        {
            // Assigned first, so every early return leaves null and the out parameter is always
            // set.
            valueRead = null;
            uint valveSerialNumber, motorSerialNumber, pcbSerialNumber;
            ushort flashMajor, flashMinor, flashMod, flashBuild, bootMajor, bootMinor, bootMod, bootBuild;
            // The || chain stops at the first failed read. Later registers are not read, and no
            // partial data is returned. The order is three serial numbers, then four flash
            // revisions, then four boot revisions.
            if (!Read32BitRegister(connection, _regDefs.ValveSerNum.RegisterIndex, out valveSerialNumber, millisecondsTimeout)
                || !Read32BitRegister(connection, _regDefs.MotorSerNum.RegisterIndex, out motorSerialNumber, millisecondsTimeout)
                || !Read32BitRegister(connection, _regDefs.PcbSerNum.RegisterIndex, out pcbSerialNumber, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.FlashMajor.RegisterIndex, out flashMajor, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.FlashMinor.RegisterIndex, out flashMinor, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.FlashMod.RegisterIndex, out flashMod, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.FlashBuild.RegisterIndex, out flashBuild, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.BootMajor.RegisterIndex, out bootMajor, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.BootMinor.RegisterIndex, out bootMinor, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.BootMod.RegisterIndex, out bootMod, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.BootBuild.RegisterIndex, out bootBuild, millisecondsTimeout))
                return false;

            // Built only after all eleven reads succeed. The ushort revisions widen to uint
            // implicitly.
            valueRead = new ManufacturingData()
                {
                    ValveSerialNumber = valveSerialNumber,
                    MotorSerialNumber = motorSerialNumber,
                    PcbSerialNumber = pcbSerialNumber,
                    FlashMajorRevision = flashMajor,
                    FlashMinorRevision = flashMinor,
                    FlashModRevision = flashMod,
                    FlashBuildRevision = flashBuild,
                    BootMajorRevision = bootMajor,
                    BootMinorRevision = bootMinor,
                    BootModRevision = bootMod,
                    BootBuildRevision = bootBuild
                };
            return true;
        }
    }
}
