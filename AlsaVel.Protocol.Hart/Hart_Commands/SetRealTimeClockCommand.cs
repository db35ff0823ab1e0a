using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    #region Command 89: Set Real Time Clock

    // Generated Request Class
    public class SetRealTimeClockRequest : BaseRequest
    {
        /// <summary>
        /// Kept private and written only through the TimeSetCode setter, so the payload always gets
        /// the enum's byte value.
        /// </summary>
        [DataField(1)]
        private byte _timeSetCode; // Bonded to property TimeSetCode
        
        //Day of month
        [DataField(2)]
        public byte Day;
        //Month
        [DataField(3)]
        public byte Month;
        //Year
        [DataField(4)]
        public byte Year;

        //microseconds since last sec intr
        [DataField(5)]
        public uint Time;
        // Bonded from byte _timeSetCode
        public TimeSetCode TimeSetCode
        {
            // Write-only on the request; Convert.ToByte throws OverflowException if the enum holds
            // a value above 255.
            set { _timeSetCode = value.ByteValue(); }
        }

        /// <summary>
        /// Filler0 is numbered 6 and so is encoded after Time, even though it is declared after the
        /// property.
        /// </summary>
        [DataField(6)]
        public ushort Filler0;
    }

    // Generated Response Data Class
    public class SetRealTimeClockResponse : BaseHartResponse
    {
        /// <summary>
        /// Read through the TimeSetCode getter, which casts the raw byte without checking, so a
        /// code not in the enum still comes back.
        /// </summary>
        [DataField(1)]
        private byte _timeSetCode; // Bonded to property TimeSetCode
        
        //Day of month
        [DataField(2)]
        public byte Day;
        //Month
        [DataField(3)]
        public byte Month;
        //Year
        [DataField(4)]
        public byte Year;

        //microseconds since last sec intr
        [DataField(5)]
        public uint Time;

        // Bonded to byte _timeSetCode
        public TimeSetCode TimeSetCode
        {
            // The cast never fails; an undefined byte gives an enum value with no name.
            get { return (TimeSetCode)_timeSetCode; }
        }
    }

    // Generated Command Class
    internal class SetRealTimeClockCommand : HartBaseCommand<SetRealTimeClockRequest, SetRealTimeClockResponse>
    {
        #region Constructors

        public SetRealTimeClockCommand()
            : base(Command.SetRealTimeClock, true)
        { }

        #endregion
    }

    #endregion
}
