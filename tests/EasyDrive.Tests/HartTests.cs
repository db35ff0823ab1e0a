using System;
using System.Collections.Generic;
using System.Threading;
using AlsaVel.Network;
using AlsaVel.Protocol.Hart;
using AlsaVel.Protocol.Hart.Hart_Commands;
using AlsaVel.Protocol.Hart.Hart_Tables;
using HartDevice;
using Xunit;

namespace EasyDrive.Tests
{
    /// <summary>
    /// Runs the HART commands against an in-process HartFieldDevice. xUnit builds a new test
    /// instance per test, so every test starts on a freshly constructed device.
    /// </summary>
    public class HartTests
    {
        /// <summary>
        /// Device type 0x40A5 and 24-bit device identifier 0x123456. The identify test expects the
        /// unique address to be built from these.
        /// </summary>
        private readonly HartFieldDevice _device = new HartFieldDevice(0x40A5, new UInt24(0x123456));
        private readonly HartDataAccess _polling;
        private readonly ReadUniqueIdentifierResponse _identity;
        private readonly HartDataAccess _hart;

        public HartTests()
        {
            // Until the unique address is known, the device is reached through polling address 0.
            // Only the identify command is served there.
            _polling = new HartDataAccess(new HartDelimiter(AddressType.PollingAddress, 0, PhysicalLayerType.Asynchronous, FrameType.Stx),
                new HartPollingDeviceAddress(MasterAddress.PrimaryMaster, false, 0), _device);
            _identity = (ReadUniqueIdentifierResponse) _polling.EndExecute(_polling.BeginReadUniqueIdentifier(new ReadUniqueIdentifierRequest(), null, null));
            // Every test after identification reaches the device through this unique-address
            // accessor.
            _hart = new HartDataAccess(new HartDelimiter(AddressType.UniqueAddress, 0, PhysicalLayerType.Asynchronous, FrameType.Stx),
                _identity.HartUniqueDeviceAddress, _device);
        }

        /// <summary>
        /// Casts the completed response. A response of another type raises InvalidCastException
        /// rather than a failed assert.
        /// </summary>
        private T End<T>(IAsyncResult result) where T : BaseResponse
        {
            return (T) _hart.EndExecute(result);
        }

        [Fact]
        public void IdentifyBuildsTheUniqueAddressAndOnlyItServesOtherCommands()
        {
            Assert.Equal(0x123456u, (uint) _identity.DeviceIdentifier);
            // The first response after construction reports a cold start.
            Assert.True(_identity.HartFieldDeviceStatus.ColdStart);
            // The first byte 0x80 carries the primary-master bit, and the 0x40 of the device type
            // does not appear. Then come the low byte 0xA5 and the three identifier bytes.
            Assert.Equal(new byte[] { 0x80, 0xA5, 0x12, 0x34, 0x56 }, _identity.HartUniqueDeviceAddress.Address);
            // The refusal on the polling address is raised by Begin itself, not deferred to
            // EndExecute.
            Assert.Throws<GeneralHartException>(() => _polling.BeginReadMessage(new ReadMessageRequest(), null, null));

            var done = new ManualResetEventSlim();
            // Both the callback and the state object must come through the asynchronous path. The
            // 5 s wait fails the test if the callback never runs.
            var result = _hart.BeginReadMessage(new ReadMessageRequest(), r => done.Set(), "state");
            Assert.True(done.Wait(5000));
            Assert.Equal("state", result.AsyncState);
            Assert.Equal(ResponseCode.Success, End<ReadMessageResponse>(result).HartResponseCode.ResponseCode);
        }

        [Fact]
        public void TagsMessageAndFinalAssemblyNumberAreWrittenAndReadBack()
        {
            // Year 125 counts from 1900, so this is 14 December 2025.
            End<WriteTagDescriptorDateResponse>(_hart.BeginWriteTagDescriptorDate(new WriteTagDescriptorDateRequest
            {
                Tag = new PackedString("FV-101"), Descriptor = new PackedString("inlet valve"), DateCodeDay = 14, DateCodeMonth = 12, DateCodeYear = 125
            }, null, null));
            var tag = End<ReadTagDescriptorDateResponse>(_hart.BeginReadTagDescriptorDate(new ReadTagDescriptorDateRequest(), null, null));
            Assert.Equal("FV-101", tag.Tag.ToString());
            // The descriptor is a packed string, which holds upper case only, so the lower-case
            // input reads back in capitals.
            Assert.Equal("INLET VALVE", tag.Descriptor.ToString());
            Assert.Equal(new byte[] { 14, 12, 125 }, new[] { tag.DateCodeDay, tag.DateCodeMonth, tag.DateCodeYear });

            // The long tag is not packed, so mixed case survives the round trip.
            End<WriteLongTagResponse>(_hart.BeginWriteLongTag(new WriteLongTagRequest { LongTag = "Zulauf Kessel 3" }, null, null));
            Assert.Equal("Zulauf Kessel 3", End<ReadLongTagResponse>(_hart.BeginReadLongTag(new ReadLongTagRequest(), null, null)).LongTag);

            End<WriteMessageResponse>(_hart.BeginWriteMessage(new WriteMessageRequest { Message = new PackedString("CHECKED 2025-12-14") }, null, null));
            Assert.Equal("CHECKED 2025-12-14", End<ReadMessageResponse>(_hart.BeginReadMessage(new ReadMessageRequest(), null, null)).Message.ToString());

            End<WriteFinalAssemblyNumberResponse>(_hart.BeginWriteFinalAssemblyNumber(new WriteFinalAssemblyNumberRequest { FinalAssemblyNumber = new UInt24(0xABCDEF) }, null, null));
            var number = End<ReadFinalAssemblyNumberResponse>(_hart.BeginReadFinalAssemblyNumber(new ReadFinalAssemblyNumberRequest(), null, null));
            Assert.Equal(0xABCDEFu, (uint) number.FinalAssemblyNumber);
        }

        [Fact]
        public void RealTimeClockIsSetAndRead()
        {
            // Before the first set the clock reports itself uninitialized.
            Assert.True(End<ReadRealTimeClockResponse>(_hart.BeginReadRealTimeClock(new ReadRealTimeClockRequest(), null, null)).ClockUninitialized);
            // The clock counts 1/32 ms, so 10 × 3600 × 1000 × 32 = 1,152,000,000. A full day,
            // 2,764,800,000, still fits in uint.
            const uint tenOClock = 10 * 3600 * 1000 * 32u;
            End<SetRealTimeClockResponse>(_hart.BeginSetRealTimeClock(new SetRealTimeClockRequest
            {
                TimeSetCode = TimeSetCode.WriteDateTime, Day = 14, Month = 12, Year = 125, Time = tenOClock
            }, null, null));

            var clock = End<ReadRealTimeClockResponse>(_hart.BeginReadRealTimeClock(new ReadRealTimeClockRequest(), null, null));
            Assert.Equal(new byte[] { 14, 12, 125 }, new[] { clock.CurrentDay, clock.CurrentMonth, clock.CurrentYear });
            // Allows up to 5 s of running time between set and read, which is 5000 × 32 = 160,000
            // ticks.
            Assert.InRange(clock.CurrentTime, tenOClock, tenOClock + 5000 * 32);
            // LastSetTime keeps the written value exactly, while the current time moves on.
            Assert.Equal(tenOClock, clock.LastSetTime);
            Assert.False(clock.ClockUninitialized);
        }

        [Fact]
        public void ConfigurationChangedFlagIsResetOnlyWithTheCurrentCounter()
        {
            // A write with the default request still counts as a configuration change.
            var write = End<WriteFinalAssemblyNumberResponse>(_hart.BeginWriteFinalAssemblyNumber(new WriteFinalAssemblyNumberRequest(), null, null));
            Assert.True(write.HartFieldDeviceStatus.ConfigurationChanged);
            // The identify read in the constructor gave the counter before this write, and the
            // single write raises it by one.
            var counter = (ushort) (_identity.ConfigurationChangeCounter + 1);

            // A counter other than the current one is refused with response code 9, surfacing as
            // an exception from EndExecute.
            var error = Assert.Throws<GeneralHartException>(() => _hart.EndExecute(_hart.BeginResetConfigurationChangedFlag(
                new ResetConfigurationChangedFlagRequest { ConfigurationChangeCounter = (ushort) (counter + 1) }, null, null)));
            Assert.Contains("response code 9", error.Message);

            var reset = End<ResetConfigurationChangedFlagResponse>(_hart.BeginResetConfigurationChangedFlag(
                new ResetConfigurationChangedFlagRequest { ConfigurationChangeCounter = counter }, null, null));
            Assert.Equal(counter, reset.ConfigurationChangeCounter);
            Assert.False(reset.HartFieldDeviceStatus.ConfigurationChanged);
        }

        [Fact]
        public void SimulatedStatusBitsShowInAdditionalStatusAndFireTheirEvents()
        {
            // While simulation mode is off, simulating a status bit is refused.
            Assert.Throws<GeneralHartException>(() => _hart.EndExecute(_hart.BeginSimulateStatusBit(
                new SimulateStatusBitRequest { CondensedStatusIndexes = CondensedStatusIndex.DeviceMalfunction, SimulatedValueCode = SimulatedValueCode.Set }, null, null)));
            var mode = End<WriteStatusSimulationModeResponse>(_hart.BeginWriteStatusSimulationMode(
                new WriteStatusSimulationModeRequest { StatusSimulationModeCodes = StatusSimulationModeCode.Enabled }, null, null));
            Assert.Equal(StatusSimulationModeCode.Enabled, mode.StatusSimulationModeCodes);
            foreach (var index in new[] { CondensedStatusIndex.DeviceMalfunction, CondensedStatusIndex.PrimaryVariableOutOfLimits, CondensedStatusIndex.MaintenanceRequired })
                End<SimulateStatusBitResponse>(_hart.BeginSimulateStatusBit(
                    new SimulateStatusBitRequest { CondensedStatusIndexes = index, SimulatedValueCode = SimulatedValueCode.Set }, null, null));

            // Handlers are attached only after the simulation writes, so only the status read
            // below can raise events.
            var events = new List<string>();
            _hart.OnDeviceMalfunction += (h, s) => events.Add("Malfunction");
            _hart.OnConfigurationChanged += (h, s) => events.Add("Configuration");
            _hart.OnColdStart += (h, s) => events.Add("ColdStart");
            _hart.OnMoreStatusAvailable += (h, s) => events.Add("MoreStatus");
            _hart.OnLoopCurrentFixed += (h, s) => events.Add("Fixed");
            _hart.OnLoopCurrentSaturated += (h, s) => events.Add("Saturated");
            _hart.OnNonPrimaryVariableOutOfLimits += (h, s) => events.Add("NonPrimary");
            _hart.OnPrimaryVariableOutOfLimits += (h, s) => events.Add("Primary");
            var status = End<ReadAdditionalDeviceStatusResponse>(_hart.BeginReadAdditionalDeviceStatus(new ReadAdditionalDeviceStatusRequest(), null, null));
            // Pins both which events fire and their order. Cold start, configuration changed and
            // the loop-current events must not fire here.
            Assert.Equal(new[] { "Malfunction", "MoreStatus", "Primary" }, events);
            Assert.True(status.HartStandardizedStatus1.StatusSimulationActive);
            Assert.True(status.HartExtendedDeviceStatus.MaintenanceRequired);
        }

        [Fact]
        public void DeviceVariablesAreConfiguredFixedAndReleasedByAReset()
        {
            // The request field is typed Unit, so the device variable number is cast to it.
            var units = End<WriteDeviceVariableUnitsResponse>(_hart.BeginWriteDeviceVariableUnits(
                new WriteDeviceVariableUnitsRequest { DeviceVariable = (Unit) DeviceVariable.Pv, DeviceVariableUnitCode = Unit.kPa }, null, null));
            Assert.Equal(Unit.kPa, units.DeviceVariableUnitCode);
            End<WriteDeviceVariableDampingValueResponse>(_hart.BeginWriteDeviceVariableDampingValue(
                new WriteDeviceVariableDampingValueRequest { DeviceVariable = (Unit) DeviceVariable.Pv, DeviceVariableDampingValue = 2.5f }, null, null));
            // Writing a fixed value puts the primary variable into simulation. This shows in the
            // property code and in standardized status 0.
            End<WriteDeviceVariableResponse>(_hart.BeginWriteDeviceVariable(new WriteDeviceVariableRequest
            {
                DeviceVariable = DeviceVariable.Pv, WriteDeviceVariableCommandCode = WriteDeviceVariableCommandCode.Fixed, Unit = Unit.kPa, Value = 42.5f
            }, null, null));

            var read = End<ReadDeviceVariableUnitsResponse>(_hart.BeginReadDeviceVariableUnits(new ReadDeviceVariableUnitsRequest { DeviceVariable = (Unit) DeviceVariable.Pv }, null, null));
            Assert.Equal(2.5f, read.DampingValue);
            Assert.Equal(DeviceVariablePropertyCode.IsBeingSimulated, read.DeviceVariablePropertyCode);
            var status = End<ReadAdditionalDeviceStatusResponse>(_hart.BeginReadAdditionalDeviceStatus(new ReadAdditionalDeviceStatusRequest(), null, null));
            Assert.True(status.HartStandardizedStatus0.DeviceVariableSimulationActive);

            // The reset sets cold start and releases the fixed value, while the damping value
            // persists.
            End<PerformDeviceResetResponse>(_hart.BeginPerformDeviceReset(new PerformDeviceResetRequest(), null, null));
            read = End<ReadDeviceVariableUnitsResponse>(_hart.BeginReadDeviceVariableUnits(new ReadDeviceVariableUnitsRequest { DeviceVariable = (Unit) DeviceVariable.Pv }, null, null));
            Assert.True(read.HartFieldDeviceStatus.ColdStart);
            Assert.Equal(0, (byte) read.DeviceVariablePropertyCode);
            Assert.Equal(2.5f, read.DampingValue);
        }

        [Fact]
        public void AnotherDevicesAddressGetsNoReplyAndEndsInMaximumRetries()
        {
            // Same delimiter and device type byte but another 24-bit identifier. The device stays
            // silent, so every retry times out.
            var other = new HartDataAccess(_hart.HartDelimiter, new HartUniqueDeviceAddress(MasterAddress.PrimaryMaster, false, (DeviceType) 0xA5, new UInt24(0x654321)), _device);
            var error = Assert.Throws<HartMaximumRetriesExceededException>(() => other.EndExecute(other.BeginReadMessage(new ReadMessageRequest(), null, null)));
            Assert.IsType<TimeoutException>(error.InnerException);
        }
    }
}
