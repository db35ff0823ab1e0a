/*
 * Holds HART code tables as enums whose underlying byte or ushort values are the protocol codes:
 * command numbers, clock and time-set codes, device profiles, two-bit quality and limit fields,
 * single-bit masks and indexes of condensed status bits. There is no logic or state, and a raw
 * byte casts to any of these types even when no member matches, in which case it prints as a bare
 * number.
 */
namespace AlsaVel.Protocol.Hart.Hart_Tables {
    public enum Command : byte {
        ReadUniqueIdentifier = 0x0,
        ReadMessage = 0xC,
        ReadTagDescriptorDate = 0xD,
        ReadFinalAssemblyNumber = 0x10,
        WriteMessage = 0x11,
        WriteTagDescriptorDate = 0x12,
        WriteFinalAssemblyNumber = 0x13,
        ReadLongTag = 0x14,
        WriteLongTag = 0x16,
        CommandNumberExpansionFlag = 0x1f,
        ResetConfigurationChangedFlag = 0x26,
        PerformDeviceReset = 0x2a,
        ReadAdditionalDeviceStatus = 0x30,
        WriteDeviceVariableUnits = 0x35,
        ReadDeviceVariableUnits = 0x36,
        WriteDeviceVariableDampingValue = 0x37,
        WriteDeviceVariable = 0x4f,
        SetRealTimeClock = 0x59,
        ReadRealTimeClock = 0x5a
    }

    public enum TimeSetCode : byte {
        ReadReceiveTime = 0x0,
        WriteDateTime = 0x1
    }

    public enum RealTimeClock : byte {
        /// <summary>
        /// These are separate bits, so both can be set in one byte; without a Flags attribute a
        /// combined 0x3 prints as a number.
        /// </summary>
        ClockUninitialized = 0x2,
        NonVolatileClock = 0x1
    }

    public enum DeviceProfileCode : byte {
        /// <summary>
        /// Each WirelessHART profile is its wired counterpart with bit 0x80 set: 0x01 | 0x80 = 0x81
        /// and 0x02 | 0x80 = 0x82.
        /// </summary>
        ProcessAutomationDevice = 0x1,
        DiscreteDevice = 0x2,
        HybridProcessAutomationPlusDiscrete = 0x3,
        IoSystem = 0x4,
        WirelessHartProcessAutomationDevice = 0x81,
        WirelessHartDiscreteDevice = 0x82,
        WirelessHartHybridProcessAutomationPlusDiscrete = 0x83,
        WirelessHartGateway = 0x84,
        WirelessHartAccessPoint = 0x8C,
        WirelessHartProcessAdapter = 0x8D,
        WirelessHartDiscreteAdapter = 0x8E,
        WirelessHartEnableHandheldOrPortableMaintenanceTool = 0x90
    }

    public enum OperatingModeCode : byte {
        Reserved = 0x00,
    }

    public enum WriteDeviceVariableCommandCode : byte {
        Normal = 0x0,
        Fixed = 0x1
    }

    public enum StatusSimulationModeCode : byte {
        Disabled = 0x0,
        Enabled = 0x1
    }

    public enum DeviceVariablePropertyCode : byte {
        NotCalculated = 0x1,
        IsBeingSimulated = 0x80,
    }

    public enum CommunicationStatus : byte {
        /// <summary>
        /// Each member is one bit, and bits 0x04 and 0x01 have no member; several errors OR
        /// together, so framing plus overflow is 0x10 | 0x02 = 0x12.
        /// </summary>
        VerticalParityError = 0x40,
        OverrunError = 0x20,
        FramingError = 0x10,
        LongitudinalParityError = 0x08,
        BufferOverflow = 0x02
    }

    public enum LimitStatus : byte
    {
        /// <summary>
        /// Unlike the bit masks, these values fill a two-bit range 0–3, as ProcessDataStatus does,
        /// so compare them for equality rather than testing bits.
        /// </summary>
        Constant = 0x3,
        HighLimited = 0x2,
        LowLimited = 0x1,
        Notlimited = 0x0
    }

    public enum ProcessDataStatus : byte {
        Good = 0x3,
        Manual_Fixed = 0x2,
        PoorAccuracy = 0x1,
        Bad = 0x0
    }

    public enum Version : byte {
        Version7 = 0x7
    }

    public enum DeviceVariable : byte {
        BatteryLife = 0xF3,
        PercentRange = 0xF4,
        LoopCurrent = 0xF5,
        Pv = 0xF6,
        Sv = 0xF7,
        Tv = 0xF8,
        Qv = 0xF9,
        NotUsed = 0xFA
    }

    public enum AnalogChannelFixed : byte {
        /// <summary>
        /// Channel n is bit 1 &lt;&lt; (n - 1), so channels 1 and 3 together are 0x01 | 0x04 =
        /// 0x05; AnalogChannelSaturated has the same layout.
        /// </summary>
        AnalogChannel1 = 0x1,
        AnalogChannel2 = 0x2,
        AnalogChannel3 = 0x4,
        AnalogChannel4 = 0x8
    }

    public enum AnalogChannelSaturated : byte {
        AnalogChannel1 = 0x1,
        AnalogChannel2 = 0x2,
        AnalogChannel3 = 0x4,
        AnalogChannel4 = 0x8
    }

    public enum ManufacturerIdentificationCode : ushort {
        FisherControls = 0x13
    }

    public enum DeviceType : ushort {
        Broadcast = 0x0,
        Dpc9600 = 0x130D
    }

    public enum ExpandedCommand : ushort {
        /// <summary>
        /// These exceed a byte (0x20E is 526, 0x20F is 527), so this enum needs ushort where
        /// Command is byte.
        /// </summary>
        WriteStatusSimulationMode = 0x20E,
        SimulateStatusBitCommand = 0x20F
    }

    public enum CondensedStatusIndex : byte {
        /// <summary>
        /// Each index equals byte * 8 + bit. Indexes 0x00–0x07 line up with FieldDeviceStatus bits
        /// 0–7. 0x3b = 59 gives byte 7 bit 3, which matches ExtendedDeviceStatus.Failure 0x08. 0x49
        /// = 73 gives byte 9 bit 1, which matches StandardizedStatus0.NonVolatileMemoryDefect 0x02.
        /// </summary>
        PrimaryVariableOutOfLimits				= 0x00,
        NonPrimaryVariableOutOfLimits				= 0x01,
        LoopCurrentSaturated						= 0x02,
        LoopCurrentFixed							= 0x03,
        MoreStatus								= 0x04,
        ColdStart								= 0x05,
        ConfigurationChanged						= 0x06,
        DeviceMalfunction							= 0x07,
        RtcLost									= 0x08,
        LowVoltageWarning							= 0x09,
        MaintenanceRequired						= 0x38,
        DeviceVariableAlert						= 0x39,
        CriticalPowerFailure						= 0x3a,
        Failure									= 0x3b,
        OutofSpec								= 0x3c,
        FunctionCheck								= 0x3d,
        DeviceVariableSimulation					= 0x48,
        NvmDefect								= 0x49,
        WatchdogReset								= 0x4b,
        EnvironmentalConditionsOutofRange				= 0x4d,
        ElectronicDefect							= 0x4e,
        StatusSimulation							= 0x50,
        DiscreteVariablesimulation					= 0x51
    }
}
