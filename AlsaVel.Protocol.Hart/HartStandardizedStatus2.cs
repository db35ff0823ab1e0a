using System.CodeDom.Compiler;
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    // Constructed Variable Type
    /// <summary>
    /// Standardized Status 2
    /// </summary>
    public class HartStandardizedStatus2
    {
        /// <summary>
        /// Raw status byte. The properties below each test one enum mask against it.
        /// </summary>
        private readonly byte _standardizedStatus2;

        /// <summary>Null</summary>
        /// <param name="standardizedStatus2"></param>
        public HartStandardizedStatus2(byte standardizedStatus2)
        {
            // Takes any byte unchecked, so bits with no named property are kept and still count
            // toward HasStandardizedStatus2.
            _standardizedStatus2 = standardizedStatus2;
        }

        /// <summary>
        /// Instance to combine Status2 values.
        /// </summary>
        /// <param name="standardizedStatus2Values">List of status values to combine.</param>
        public HartStandardizedStatus2(params Hart_Tables.StandardizedStatus2[] standardizedStatus2Values)
        {
            // ORs the values together starting from zero, so passing no values gives 0 and
            // HasStandardizedStatus2 is false.
            _standardizedStatus2 =
                standardizedStatus2Values.Aggregate((byte) 0,
                                                    (current, t) => (byte) (current | t.ByteValue()));
        }

        /// <summary>
        /// Instance to assign single status2 value.
        /// </summary>
        /// <param name="standardizedStatus2">Single status2 value.</param>
        public HartStandardizedStatus2(Hart_Tables.StandardizedStatus2 standardizedStatus2)
        {
            // Stores the enum's byte as is; Convert.ToByte throws if the value is over 255.
            _standardizedStatus2 = standardizedStatus2.ByteValue();
        }
        /// <summary>
        /// ByteValue
        /// </summary>
        /// <returns>Returns a Byte value of the Standardized Status 2.</returns>
        public byte ByteValue()
        {
            return _standardizedStatus2;
        }

        /// <summary>
        /// HasStandardizedStatus2
        /// </summary>
        public bool HasStandardizedStatus2 { get { return _standardizedStatus2 != 0; } }
        /// <summary>
        /// SubDeviceListChanged
        /// </summary>
        public bool SubDeviceListChanged
        {
            // Each flag property is a single bitwise AND, so several flags can be true at once.
            get { return (_standardizedStatus2 & Hart_Tables.StandardizedStatus2.SubDeviceListChanged.ByteValue()) != 0; }
        }
        /// <summary>
        /// DuplicateMasterDetected
        /// </summary>
        public bool DuplicateMasterDetected
        {
            // Depends only on its own mask bit and stays the same whatever the other bits hold.
            get { return (_standardizedStatus2 & Hart_Tables.StandardizedStatus2.DuplicateMasterDetected.ByteValue()) != 0; }
        }
        /// <summary>
        /// SubDeviceMismatch
        /// </summary>
        public bool SubDeviceMismatch
        {
            get { return (_standardizedStatus2 & Hart_Tables.StandardizedStatus2.SubDeviceMismatch.ByteValue()) != 0; }
        }
        /// <summary>
        /// SubDevicesWithDuplicateIdsFound
        /// </summary>
        public bool SubDevicesWithDuplicateIdsFound
        {
            get { return (_standardizedStatus2 & Hart_Tables.StandardizedStatus2.SubDevicesWithDuplicateIdsFound.ByteValue()) != 0; }
        }
        /// <summary>
        /// StaleDataNotice
        /// </summary>
        public bool StaleDataNotice
        {
            // Test the mask of the enum member named here; changing the enum changes which bit
            // this reads.
            get { return (_standardizedStatus2 & Hart_Tables.StandardizedStatus2.StaleDataNotice.ByteValue()) != 0; }
        }
    }
}
