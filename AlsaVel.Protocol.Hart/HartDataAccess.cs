using System;
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Commands;

namespace AlsaVel.Protocol.Hart
{
    /// <summary>
    /// Status message event handler for incomming status messages
    /// </summary>
    /// <param name="hartDataAccess">hart data access that invoked the event</param>
    /// <param name="hartFieldDeviceStatus">the status message that was intercepted</param>
    public delegate void HartFieldDeviceStatusHandler(HartDataAccess hartDataAccess, HartFieldDeviceStatus hartFieldDeviceStatus);

    /// <summary>
    /// Hart Data Access object, the hart technology engine is used to perform hart client work
    /// this is a utility layer above the engine that allows the engine to null catch field status messages
    /// it then encapuslates the messages for ease of reuse
    /// </summary>
    public class HartDataAccess : DataAccess
    {
        #region Fields
        /// <summary>
        /// The Delimiter used in the communication
        /// </summary>
        public HartDelimiter HartDelimiter;

        /// <summary>
        /// the Device Address used for Communication
        /// </summary>
        public HartDeviceAddress HartDeviceAddress;
        #endregion

        /// <summary>
        /// Occurs when a response reports a device malfunction.
        /// </summary>
        public event HartFieldDeviceStatusHandler OnDeviceMalfunction;
        /// <summary>
        /// Occurs when a response reports that the configuration changed.
        /// </summary>
        public event HartFieldDeviceStatusHandler OnConfigurationChanged;
        /// <summary>
        /// Occurs when a response reports a cold start.
        /// </summary>
        public event HartFieldDeviceStatusHandler OnColdStart;
        /// <summary>
        /// Occurs when a response reports that more status is available.
        /// </summary>
        public event HartFieldDeviceStatusHandler OnMoreStatusAvailable;
        /// <summary>
        /// Occurs when a response reports that the loop current is fixed.
        /// </summary>
        public event HartFieldDeviceStatusHandler OnLoopCurrentFixed;
        /// <summary>
        /// Occurs when a response reports that the loop current is saturated.
        /// </summary>
        public event HartFieldDeviceStatusHandler OnLoopCurrentSaturated;
        /// <summary>
        /// Occurs when a response reports a non primary variable out of limits.
        /// </summary>
        public event HartFieldDeviceStatusHandler OnNonPrimaryVariableOutOfLimits;
        /// <summary>
        /// Occurs when a response reports the primary variable out of limits.
        /// </summary>
        public event HartFieldDeviceStatusHandler OnPrimaryVariableOutOfLimits;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="hartDelimiter">the delimiter to use in the communication</param>
        /// <param name="hartDeviceAddress">the address to use in the communication</param>
        /// <param name="connection">the network connection for developing the transport card object</param>
        public HartDataAccess(HartDelimiter hartDelimiter, HartDeviceAddress hartDeviceAddress, IConnection connection) : base(connection) 
        {
            // Both fields are public and read on every Begin call, so changing them later
            // redirects every command issued afterwards, including those from other callers
            // sharing this object.
            HartDelimiter = hartDelimiter;
            HartDeviceAddress = hartDeviceAddress;
        }

        /// <summary>
        /// 0 - Identity Command for short address
        /// Read the Unique Identifier associated with a given polling address.
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginReadUniqueIdentifier(ReadUniqueIdentifierRequest request, AsyncCallback callback, object state)
        {
            // Every Begin method builds a new command object per call and passes the current
            // delimiter, address and connection, so no command state is kept between requests;
            // results come back through EndExecute.
            return new ReadUniqueIdentifierCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// Read the Tag, Descriptor, and Date.
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginReadTagDescriptorDate(ReadTagDescriptorDateRequest request, AsyncCallback callback, object state)
        {
            // Same pattern as the other Begin methods: the command sends on the shared connection,
            // and the caller must finish it with EndExecute so the status events fire.
            return new ReadTagDescriptorDateCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// 18 - Write the Tag, Descriptor, and date using a given polling address.
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginWriteTagDescriptorDate(WriteTagDescriptorDateRequest request, AsyncCallback callback, object state)
        {
            return new WriteTagDescriptorDateCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// 20 - (Opt) Read the Long Tag.
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginReadLongTag(ReadLongTagRequest request, AsyncCallback callback, object state)
        {
            return new ReadLongTagCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// (Opt) Writes the Long Tag.
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginWriteLongTag(WriteLongTagRequest request, AsyncCallback callback, object state)
        {
            return new WriteLongTagCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// 12 - (opt) Read the entire Message. 
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginReadMessage(ReadMessageRequest request, AsyncCallback callback, object state)
        {
            return new ReadMessageCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// 17 - (opt) Write the Message.
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginWriteMessage(WriteMessageRequest request, AsyncCallback callback, object state)
        {
            return new WriteMessageCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// (Opt) Read the Final Assembly Number. 
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginReadFinalAssemblyNumber(ReadFinalAssemblyNumberRequest request, AsyncCallback callback, object state)
        {
            return new ReadFinalAssemblyNumberCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// (Opt) Write the Final Assembly Number.
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginWriteFinalAssemblyNumber(WriteFinalAssemblyNumberRequest request, AsyncCallback callback, object state)
        {
            return new WriteFinalAssemblyNumberCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// 29 - Set Real Time Clock
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginSetRealTimeClock(SetRealTimeClockRequest request, AsyncCallback callback, object state)
        {
            return new SetRealTimeClockCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// 30 - Read Real Time Clock
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginReadRealTimeClock(ReadRealTimeClockRequest request, AsyncCallback callback, object state)
        {
            return new ReadRealTimeClockCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// 38 - Reset “Configuration Changed” Flag
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginResetConfigurationChangedFlag(ResetConfigurationChangedFlagRequest request, AsyncCallback callback, object state)
        {
            // Once this succeeds, later responses should stop raising OnConfigurationChanged, but
            // only because the device clears the bit; nothing here filters it.
            return new ResetConfigurationChangedFlagCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// 48 - Read Additional Device Status
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginReadAdditionalDeviceStatus(ReadAdditionalDeviceStatusRequest request, AsyncCallback callback, object state)
        {
            return new ReadAdditionalDeviceStatusCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// Write Device Variable Units
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginWriteDeviceVariableUnits(WriteDeviceVariableUnitsRequest request, AsyncCallback callback, object state)
        {
            return new WriteDeviceVariableUnitsCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// Read Device Variable Units
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginReadDeviceVariableUnits(ReadDeviceVariableUnitsRequest request, AsyncCallback callback, object state)
        {
            return new ReadDeviceVariableUnitsCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// Write Device Variable Damping Value
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginWriteDeviceVariableDampingValue(WriteDeviceVariableDampingValueRequest request, AsyncCallback callback, object state)
        {
            return new WriteDeviceVariableDampingValueCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// 58 - Write Status Simulation Mode
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginWriteStatusSimulationMode(WriteStatusSimulationModeRequest request, AsyncCallback callback, object state)
        {
            // While simulation mode is on, status bits in later responses may be simulated values,
            // and they still raise the matching events the same way as real ones.
            return new WriteStatusSimulationModeCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// 59 - Simulate Status Bit
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginSimulateStatusBit(SimulateStatusBitRequest request, AsyncCallback callback, object state)
        {
            return new SimulateStatusBitCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);

        }

        /// <summary>
        /// 42 - Perform Device Reset
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginPerformDeviceReset(PerformDeviceResetRequest request, AsyncCallback callback, object state)
        {
            // A device reset response may come back with the cold start bit set, and that bit is
            // reported through OnColdStart when EndExecute runs.
            return new PerformDeviceResetCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// Write Device Variable
        /// </summary>
        /// <param name="request">A structure containing command parameter (eg: input) data.</param>
        /// <param name="callback">A optional AsyncCallback delegate.</param>
        /// <param name="state">A optional state object associated with this request.</param>
        /// <returns>Returns an IAsyncResult that references the command request object.</returns>
        public IAsyncResult BeginWriteDeviceVariable(WriteDeviceVariableRequest request, AsyncCallback callback, object state)
        {
            return new WriteDeviceVariableCommand().Execute(HartDelimiter, HartDeviceAddress, Connection, request, callback, state);
        }

        /// <summary>
        /// Overridden to return a specific basereponse type
        /// </summary>
        /// <param name="asyncResult">async result</param>
        /// <returns>type specific base response (which then must be upcast by the user)</returns>
        public override BaseResponse EndExecute(IAsyncResult asyncResult)
        {
            // The cast assumes every command on this connection produced a BaseHartResponse; any
            // other response type throws InvalidCastException here, before any status handler
            // runs.
            BaseHartResponse response = (BaseHartResponse)Connection.EndExecute(asyncResult);
            // Status events are raised on the thread that calls EndExecute, and before the caller
            // gets the response, so a handler that throws keeps the response from being returned.
            CallHartFieldDeviceStatusHandlers(response.HartFieldDeviceStatus);
            return response;
        }

        /// <summary>
        /// If bits are raised call the associated handler if that handler is wired.
        /// </summary>
        /// <param name="hartFieldDeviceStatus"></param>
        public void CallHartFieldDeviceStatusHandlers(HartFieldDeviceStatus hartFieldDeviceStatus)
        {
            // Each raised bit fires its own event, in the fixed order below, so one response with
            // several bits set calls several handlers with the same status object. A null status
            // throws NullReferenceException.
            if (hartFieldDeviceStatus.DeviceMalfunction)
                if (OnDeviceMalfunction != null)
                    OnDeviceMalfunction(this, hartFieldDeviceStatus);
            if (hartFieldDeviceStatus.ConfigurationChanged)
                if (OnConfigurationChanged != null)
                    OnConfigurationChanged(this, hartFieldDeviceStatus);
            if (hartFieldDeviceStatus.ColdStart)
                if (OnColdStart != null)
                    OnColdStart(this, hartFieldDeviceStatus);
            if (hartFieldDeviceStatus.MoreStatusAvailable)
                if (OnMoreStatusAvailable != null)
                    OnMoreStatusAvailable(this, hartFieldDeviceStatus);
            if (hartFieldDeviceStatus.LoopCurrentFixed)
                if (OnLoopCurrentFixed != null)
                    OnLoopCurrentFixed(this, hartFieldDeviceStatus);
            if (hartFieldDeviceStatus.LoopCurrentSaturated)
                if (OnLoopCurrentSaturated != null)
                    OnLoopCurrentSaturated(this, hartFieldDeviceStatus);
            if (hartFieldDeviceStatus.NonPrimaryVariableOutOfLimits)
                if (OnNonPrimaryVariableOutOfLimits != null)
                    OnNonPrimaryVariableOutOfLimits(this, hartFieldDeviceStatus);
            if (hartFieldDeviceStatus.PrimaryVariableOutOfLimits)
                if (OnPrimaryVariableOutOfLimits != null)
                    OnPrimaryVariableOutOfLimits(this, hartFieldDeviceStatus);
        }
    }
}
