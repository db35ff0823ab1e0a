using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    #region Command 90: Read Real Time Clock

    // Generated Request Class
    public class ReadRealTimeClockRequest : BaseRequest
    {
        #region Constructors

        /// <summary>
        /// No payload; the device returns both the current time and the time it was last set.
        /// </summary>
        public ReadRealTimeClockRequest() { }

        #endregion
    }

    // Generated Response Data Class
    public class ReadRealTimeClockResponse : BaseHartResponse
    {
        //Day oh month
        [DataField(1)]
        public byte CurrentDay;
        //Month
        [DataField(2)]
        public byte CurrentMonth;
        //Year
        [DataField(3)]
        public byte CurrentYear;
        //MicroSecondsSince last sec int.
        [DataField(4)]
        public uint CurrentTime;
        //Day of Month
        [DataField(5)]
        public byte LastSetDay;
        //Month
        [DataField(6)]
        public byte LastSetMonth;
        //Year
        [DataField(7)]
        public byte LastSetYear;
        //Micro Seconds Since Last Second
        [DataField(8)]
        public uint LastSetTime;

        // Bonded to byte _clockInformation
        public bool NonVolatileClock
        {
            // Tests one bit of the clock information byte against the RealTimeClock mask; other
            // bits are ignored.
            get { return (_clockInformation & ((byte)RealTimeClock.NonVolatileClock)) != 0; }
        }
        /// <summary>
        /// Clear when the bit is zero, so a byte of zero reads as volatile and initialized.
        /// </summary>
        public bool ClockUninitialized
        {
            // Same bit test as NonVolatileClock, using the ClockUninitialized mask.
            get { return (_clockInformation & ((byte)RealTimeClock.ClockUninitialized)) != 0; }
        }
        // Bonded from byte _clockInformation
        //Bit0 0=Volatile
        //Bit1 0= Init
        [DataField(9)]
        private byte _clockInformation;
    }


    // Generated Command Class
    internal class ReadRealTimeClockCommand : HartBaseCommand<ReadRealTimeClockRequest, ReadRealTimeClockResponse>
    {
        #region Constructors

        public ReadRealTimeClockCommand()
            : base(Command.ReadRealTimeClock, true)
        { }

        #endregion
    }

    #endregion
}
