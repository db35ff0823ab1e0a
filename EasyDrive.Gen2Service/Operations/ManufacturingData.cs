namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// This class holds the manufacturing data read from the actuator
    /// </summary>
    public class ManufacturingData
    {
        /// <summary>
        /// The serial numbers are read from two registers each, which is why they are uint.
        /// </summary>
        public uint ValveSerialNumber { get; set; }
        public uint MotorSerialNumber { get; set; }
        public uint PcbSerialNumber { get; set; }
        /// <summary>
        /// The revisions are read as 16-bit registers and widened to uint, so each stays at most
        /// 65535.
        /// </summary>
        public uint FlashMajorRevision { get; set; }
        public uint FlashMinorRevision { get; set; }
        public uint FlashModRevision { get; set; }
        public uint FlashBuildRevision { get; set; }
        public uint BootMajorRevision { get; set; }
        public uint BootMinorRevision { get; set; }
        public uint BootModRevision { get; set; }
        public uint BootBuildRevision { get; set; }
    }
}
