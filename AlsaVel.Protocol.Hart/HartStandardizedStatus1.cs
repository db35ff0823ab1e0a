using System.CodeDom.Compiler;
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    // Constructed Variable Type
    /// <summary>
    /// Standardized Status 1
    /// </summary>
    public class HartStandardizedStatus1
    {
        /// <summary>
        /// Raw status byte. Its accessors below follow the same single-mask pattern as the other
        /// status classes.
        /// </summary>
        private readonly byte _standardizedStatus1;

        /// <summary>Null</summary>
        /// <param name="standardizedStatus1"></param>
        public HartStandardizedStatus1(byte standardizedStatus1)
        {
            // Kept unchecked, so undefined bits survive a round trip through ByteValue.
            _standardizedStatus1 = standardizedStatus1;
        }

        /// <summary>
        /// Instance to combine Status1 values.
        /// </summary>
        /// <param name="standardizedStatus1Values">List of status values to combine.</param>
        public HartStandardizedStatus1(params Hart_Tables.StandardizedStatus1[] standardizedStatus1Values)
        {
            // Combining no values gives 0; repeated values OR to the same byte.
            _standardizedStatus1 =
                standardizedStatus1Values.Aggregate((byte) 0,
                                                    (current, t) => (byte) (current | t.ByteValue()));
        }

        /// <summary>
        /// Instance to assign single status1 value.
        /// </summary>
        /// <param name="standardizedStatus1">Single status1 value.</param>
        public HartStandardizedStatus1(Hart_Tables.StandardizedStatus1 standardizedStatus1)
        {
            _standardizedStatus1 = standardizedStatus1.ByteValue();
        }

        /// <summary>
        /// ByteValue
        /// </summary>
        /// <returns>Returns a Byte value of the Standardized Status 1.</returns>
        public byte ByteValue()
        {
            return _standardizedStatus1;
        }

        /// <summary>
        /// HasStandardizedStatus1
        /// </summary>
        public bool HasStandardizedStatus1 { get { return _standardizedStatus1 != 0; } }
        /// <summary>
        /// StatusSimulationActive
        /// </summary>
        public bool StatusSimulationActive
        {
            // True when the StatusSimulationActive bit is set; the other flags do not change this
            // result.
            get { return (_standardizedStatus1 & Hart_Tables.StandardizedStatus1.StatusSimulationActive.ByteValue()) != 0; }
        }
        /// <summary>
        /// DiscreteVariableSimulationActive
        /// </summary>
        public bool DiscreteVariableSimulationActive
        {
            // Tests the DiscreteVariableSimulationActive mask alone, apart from
            // StatusSimulationActive.
            get { return (_standardizedStatus1 & Hart_Tables.StandardizedStatus1.DiscreteVariableSimulationActive.ByteValue()) != 0; }
        }
        /// <summary>
        /// EventNotificationOverflow
        /// </summary>
        public bool EventNotificationOverflow
        {
            // This flag is independent of the simulation flags; more than one can be set.
            get { return (_standardizedStatus1 & Hart_Tables.StandardizedStatus1.EventNotificationOverflow.ByteValue()) != 0; }
        }
    }
}
