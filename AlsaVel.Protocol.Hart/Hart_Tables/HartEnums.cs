namespace AlsaVel.Protocol.Hart.Hart_Tables {
    /// <summary>
    /// Only three frame-type codes are named. Any other value casts to this type without error but
    /// is not a defined member.
    /// </summary>
    public enum FrameType : byte {
        Back = 0x1,
        Stx = 0x2,
        Ack = 0x6
    }

    public enum AddressType : byte {
        PollingAddress = 0x0,
        UniqueAddress = 0x1
    }

    public enum PhysicalLayerType : byte
    {
        Asynchronous = 0x0,
        Synchronous = 0x1
    }

    public enum PhysicalSignalingCode : byte {
        Bell202Current = 0x0,
        Bell202Voltage = 0x1,
        Rs485 = 0x2,
        Rs232 = 0x3,
        Wireless = 0x4,
        Special = 0x6
    }

    /// <summary>
    /// PrimaryMaster is 1 and SecondaryMaster is 0, so default(MasterAddress) is SecondaryMaster.
    /// </summary>
    public enum MasterAddress : byte {
        PrimaryMaster =	0x1,
        SecondaryMaster = 0x0
    }

    /// <summary>
    /// Each member is a single bit mask, so test a received byte with a bitwise AND. The type has
    /// no Flags attribute, so ToString on a combined value such as 0x05 prints a number instead of
    /// names.
    /// </summary>
    public enum Flag : byte {
        C8PskInMultiDropOnly = 0x80,
        C8PskCapableFieldDevice = 0x40,
        Ieee80215424GHzDsssWithOqpskModulation = 0x08,
        ProtocolBridgeDevice = 0x04,
        EepromControl =	0x02,
        MultiSensorFieldDevice = 0x01
    }

    /// <summary>
    /// The six members cover bits 0x01 through 0x20. Bits 0x40 and 0x80 have no member, so test
    /// each bit on its own rather than comparing the whole byte.
    /// </summary>
    public enum ExtendedDeviceStatus : byte {
        MaintenanceRequired = 0x01,
        DeviceVariableAlert = 0x02,
        CriticalPowerFailure = 0x04,
        Failure =	0x08,
        OutOfSpecification = 0x10,
        FunctionCheck = 0x20
    }

    /// <summary>
    /// The value 0 means not classified. The codes 0x5B through 0x5F have no member. The
    /// classification decides which name applies to a shared expansion unit code in Unit, for
    /// example 0x41 for the pressure names.
    /// </summary>
    public enum DeviceVariableClassificationCode : byte {
        NotClassified = 0x0,
        Temperature =	0x40,
        Pressure = 0x41,
        VolumetricFlow = 0x42,
        Velocity =	0x43,
        Volume = 0x44,
        Length = 0x45,
        Time = 0x46,
        Mass = 0x47,
        MassFlow = 0x48,
        MassPerVolume =	0x49,
        Viscosity =	0x4a,
        AngularVelocity = 0x4b,
        Area =	0x4c,
        EnergyWork = 0x4d,
        Force =	0x4e,
        Power =	0x4f,
        Frequency = 0x50,
        Analytical = 0x51,
        Capacitance =	0x52,
        ElectromotiveForce_ElectricPotential = 0x53,
        Current = 0x54,
        Resistance = 0x55,
        Angle =	0x56,
        Conductance = 0x57,
        VolumePerVolume = 0x58,
        VolumePerMass = 0x59,
        Concentration = 0x5a,
        Acceleration = 0x60,
        Turbidity = 0x61,
        TemperatureDifference =	0x62,
        VolumetricGasFlowPerSecond = 0x63,
        VolumetricGasFlowPerMinute = 0x64,
        VolumetricGasFlowPerHour = 0x65,
        VolumetricGasFlowPerDay = 0x66,
        VolumetricLiquidFlowPerSecond =	0x67,
        VolumetricLiquidFlowPerMinute = 0x68,
        VolumetricLiquidFlowPerHour = 0x69,
        VolumetricLiquidFlowPerDay = 0x6a,
        ThermalExpansion = 0x6b,
        Volumetric_Energy_Density = 0x6c
    }

    /// <summary>
    /// The value 0x9 is the same number as 0x09. The gap from 0x00 to 0x03 has no member, and
    /// NotUsed is 0xFA (250), the same number as Unit.Not_Used.
    /// </summary>
    public enum DeviceVariableFamilyCode : byte {
        Temperature = 0x04,
        Pressure = 0x05,
        ValveActuator =	0x06,
        SimplePidControl = 0x07,
        Ph = 0x08,
        Conductivity =	0x9,
        Totalizer = 0x0a,
        Level =	0x0b,
        VortexFlow = 0x0C,
        MagFlow = 0x0d,
        CoriolisFlow = 0x0E,
        NotUsed	= 0xFA
    }

    /// <summary>
    /// default(SimulatedValueCode) is Reset.
    /// </summary>
    public enum SimulatedValueCode : byte {
        Reset =	0x0,
        Set = 0x1
    }

    /// <summary>
    /// The Field Device Status byte returned in Response Code is defined as follows:
    /// Returns the Device-specific status, as described in Table 3 on page 40.
    /// </summary>
    public enum FieldDeviceStatus : byte {
        DeviceMalfunction = 0x80,
        ConfigurationChanged = 0x40,
        ColdStart =	0x20,
        MoreStatusAvailable	= 0x10,
        LoopCurrentFixed = 0x08,
        LoopCurrentSaturated = 0x04,
        NonPrimaryVariableOutOfLimits = 0x02,
        PrimaryVariableOutOfLimits = 0x01
    }

    /// <summary>
    /// Each standardized status byte is defined in the Common Tables specification as follows:
    /// </summary>
    public enum StandardizedStatus0 : byte {
        DeviceVariableSimulationActive = 0x01,
        NonVolatileMemoryDefect	= 0x02,
        VolatileMemoryDefect = 0x04,
        WatchdogResetExecuted =	0x08,
        PowerSupplyConditionsOutOfRange	= 0x10,
        EnvironmentalConditionsOutOfRange = 0x20,
        ElectronicDefect = 0x40,
        DeviceConfigurationLocked =	0x80,
    }

    /// <summary>
    /// Bits 0x01 and 0x02 map to CondensedStatusIndex 0x50 and 0x51, which are 10 × 8 + 0 and 10 ×
    /// 8 + 1.
    /// </summary>
    public enum StandardizedStatus1 : byte {
        StatusSimulationActive = 0x01,
        DiscreteVariableSimulationActive = 0x02,
        EventNotificationOverflow =	0x04
    }

    public enum StandardizedStatus2 : byte {
        SubDeviceListChanged = 0x01,
        DuplicateMasterDetected = 0x02,
        SubDeviceMismatch =	0x04,
        SubDevicesWithDuplicateIdsFound = 0x08,
        StaleDataNotice = 0x10
    }

    /// <summary>
    /// The bit 0x02 has no member in this byte.
    /// </summary>
    public enum StandardizedStatus3 : byte {
        CapacityDenied = 0x01,
        BandwidthAllocationPending = 0x04,
        BlockTransferPending = 0x08,
        RadioFailure = 0x10
    }

    /// <summary>
    /// Many names share one value. Codes 8 to 15, 28, 30 and 65 to 71 mean different things
    /// depending on the command that was sent, so compare the numeric value together with that
    /// command rather than comparing names. ToString may return any alias. Values with no member,
    /// such as 1, still cast from a received byte.
    /// </summary>
    public enum ResponseCode : byte {
        /// <summary>
        /// Success covers communication only. The field device status byte can still carry set bits
        /// alongside it.
        /// </summary>
        Success = 0, //Indicates that there are no additional communication errors. Field device status may have significant bits set.
        InvalidSelection = 2, //The value sent as requested by the host for transmission is not valid for the current state of the slave device. 
        PassedParameterTooLarge = 3, //The value sent as requested by the host for transmission is not valid because it is too large or too high. 
        PassedParameterTooSmall = 4, //The value sent as requested by the host for transmission is not valid because it is too small or low. 
        TooFewDataBytesReceived = 5, //One or more Request byte is missing, but none violate the protocol.
        DeviceSpecificCommandError = 6, //Flags an error to the host about commands that are implemented by a device manufacturer. 
        InWriteProtectMode = 7, //Value for this response code is defined by the command tables.
        MultipleDefinition8 = 8,// Value for this response code is defined by the command tables.
        MultipleDefinition9 = 9,// Value for this response code is defined by the command tables.
        MultipleDefinition10 = 10,// Value for this response code is defined by the command tables.
        MultipleDefinition11 = 11,// Value for this response code is defined by the command tables.
        MultipleDefinition12 = 12,// Value for this response code is defined by the command tables.
        MultipleDefinition13 = 13,// Value for this response code is defined by the command tables.
        MultipleDefinition14 = 14,// Value for this response code is defined by the command tables.
        MultipleDefinition15 = 15,// Value for this response code is defined by the command tables.
        AccessRestricted = 16, //The device is in operating mode where a host is banned from writing data. 
        InvalidDeviceVariableIndex = 17, //The requested host value for the device variables is not valid.
        InvalidUnitsCode18 = 18, //The host requested a device unit code not described in the Unit Code table in the Common Tables. For the Slot/Unit Code combinations used by the HART Block Data function “Read Number of Slots,” “Write Detailed Block Header,” “Write View Header,” and “Write View Definition,” see the “Block Data” chapter on page 573. 
        DeviceVariableIndexNotAllowed = 19, //Command does not accept the device variable from the host in the last command. 
        InvalidExtendedCommandNumber = 20, //The requested value for the expansion command to be read/written is not valid.
        InvalidIoCardNumber = 21, //The host requested an invalid IO card number.
        InvalidChannelNumber = 22, //The host requested an invalid channel number. 
        SubDeviceResponseTooLong = 23, //The PDU (command number of the sub-device response plus the number of bytes in the sub device response body) exceeds the limit for the output buffer.
        MultipleDefinition28 = 28,// Value for this response code is defined by the command tables.
        MultipleDefinition30 = 30,// Value for this response code is defined by the command tables.
        Busy = 32, //Slave device cannot accept request from master. Burst/Delay messages may be blocked due to other internal activities.
        DelayedResponseInitiated = 33, //slave will not respond, as a task must be performed before a response is created.
        DelayedResponseRunning = 34, //The device is working on the same request most recently received. 
        DelayedResponseDead = 35, //The device is unable to return.
        DelayedResponseConflict = 36,//The request was rejected.
        PayloadTooLong = 60, //Indicates the request does not follow the maximum Payload size. It could indicate an SOT (Start of Transfer) frame that declares an SOT limit larger than the device supports.
        NoBuffersAvailable = 61, //The device cannot accept request. In this state the device’s internal processing storage is full.
        NoAlarmOrEventBuffersAvailable = 62, // The device cannot accept the request. The internal processing storage for alerts and events is full.
        PriorityTooLow = 63, //Attempt to move a non-movable state, etc.
        CommandNotImplemented = 64, //The device does not include this command.
        MultipleDefinition65 = 65,// Value for this response code is defined by the command tables.
        MultipleDefinition66 = 66,// Value for this response code is defined by the command tables.
        MultipleDefinition67 = 67,// Value for this response code is defined by the command tables.
        MultipleDefinition68 = 68,// Value for this response code is defined by the command tables.
        MultipleDefinition69 = 69,// Value for this response code is defined by the command tables.
        MultipleDefinition70 = 70,// Value for this response code is defined by the command tables.
        MultipleDefinition71 = 71,// Value for this response code is defined by the command tables.
        /// <summary>
        /// The names from here down are aliases of the MultipleDefinition members above. For
        /// example, UpdateFailure and LowerRangeValueTooHigh are only readable names for 8 and 9.
        /// </summary>
        UpdateFailure = 8,//Set, reset or update operation has not occurred due to an outside influence such as reject limit value exceeded.
        UpdateTimesAdjusted = 8,//Adjustments were made to Dead Time and Refresh Rate values. Read back values to determine the actual values used.
        UpdatePeriodIncreased = 8,//The requested publish period could not be met even if Dead Time was reduced to zero. The Update Communication Tuning Parameters command should be used to redefine parameters, or various optional device components may not be published.
        SetToNearestPossibleValue = 8,//Duplicate values detected or the requested value was less than a device’s minimum.
        AllButRunningDelayedResponsesFlushed = 8,//The flushing of delayed request queue was successful.
        LowerRangeValueTooHigh = 9,//The new low value causes the high/ low range to exceed the minimum range restriction.
        AppliedProcessTooHigh = 9,//Zero input may be too high for desired calibration accuracy. Not used with digital sensors.
        InvalidBurstMessage = 9,//Burst mode not supported or is set to 150 mode.
        ConfigurationChangeCounterMismatch = 9,//The requested operation failed because the device Configuration Change Counter value did not match the device’s internal counter value.
        InsufficientBandwidth = 9,//Could not complete the requested operation due to exceeding the device’s schedule capacity.
        NotInProperCurrentMode = 9,//The current mode of the device does not allow the specified operation.
        LowerRangeValueTooLow = 10,//To set the URV, the LRV must be set first.
        AppliedProcessTooLow = 10,//Span values, LRV or URV required for trim were perhaps incorrect due to bad input. Not used with digital sensors.
        InvalidLocalPanelLockCode = 10,//A device on the loop is not permitted to lock the panel or a different device has already locked the panel.
        UpperRangeValueTooHigh = 11,//Reject change due to excessive URV.
        InMultiDropMode = 11,//Configuring data other than address was attempted while in multidrop. The poll address must be reset to zero.
        InvalidDeviceVariableCode = 11,//Controller busy or acknowledging setting.
        InvalidDeviceVariableClassification = 11,//The device variable does not have an assigned classification.
        TrimErrorExcessCorrectionAttempted = 11,//Trim error-excessive correction attempted. Trim scale correction outside of 0.8 – 1.2 of nominal value.
        CannotLockPanel = 11,//The device does not have local panel lock capabilities.
        UpperRangeValueTooLow = 12,//Reject change due to an incorrect URV.
        InvalidUnitsCode12 = 12,//Since the UPV, PV and SV functions have no units command, these errors should only occur in special circumstance such as alarm on last unit supported etc. Failure resulted from the use of an obsolete or unsupported primary process variable unit.
        InvalidSlotNumber12 = 12,//The operation was not completed due to an issue in the requested block Instance/Slot id.
        InvalidModeSelection = 12,//Loop may not be in manual mode.
        InvalidTransferFunctionCode = 13,//The requested transfer function is not supported by the device. 
        UpperAndLowerRangeValuesOutOfLimits = 13,//Entries out of range. Device returned to sensor range limits. Not used with continuous measurement devices.
        ComputationError = 13,//The settings have led to a non-computable device state.
        CommandNumberNotSupported = 13,//The command is not currently executable with the current device settings.
        SpanTooSmall = 14,//Span operation failed due to a minimum span violation.
        DynamicVariablesReturnedForDeviceVariables = 14,//Configuring data other than address and then set back before using device variable.
        UpdateRateUncertain = 14,//This response code will occur if the time required to update a device variable exceeds the Maximum Update Time assigned to the Device Variable.
        NewLowerRangeValuePushedUpperRangeValueOverTransducerLimit = 14,//Pushing the lower range value out of limits.
        InvalidAnalogChannelCodeNumber = 15,//The requested analog channel is not found.
        /// <summary>
        /// InvalidRangeUnitsCode is 28 and CommandResponseTruncated is 30, the same values as
        /// MultipleDefinition28 and MultipleDefinition30.
        /// </summary>
        InvalidRangeUnitsCode = 28,//The host requested a unit code which is not permitted for the specified sub-device and device variable range value.
        CommandResponseTruncated = 30,//The response exceeded the maximum response byte count that was specified by the command.
        /*
        Fast Keep Alive (FKA) Command Specific Responses:
        */
        DeclinedOperatorOverridden = 65,//Execution of Command 529 declined because it would overwrite manually-configured values.
        ForceJoinDeclined = 65,// The Force Join was declined.
        InvalidNetworkId = 65,// The value of the Network ID set or requested is invalid.
        InvalidTimerType = 65,// The Timer Type is invalid.
        InvalidTimeToLive = 65,// The time to restart sending advertisements in the timeToLive is invalid.
        InvalidJoinPriority = 65,// The join priority is invalid.
        InknownNickname = 65,// The nickname is unknown.
        InvalidNickname = 65,// The nickname is invalid.
        ServiceRequestDenied = 65,// The requested service was denied.
        LinkNotFound = 65,// The specified link was not found.
        NoMoreEntriesAvailable = 65,// No more entries were available.
        EntryNotFound = 65,// The specified entry was not found.
        IllegalFrequencyChannelBits = 65,// The values in the Frequency Channel Bits were incompatible with the mode values, or illegal.
        UnknownUniqueId = 65,// The unknown unique ID.
        KeyChangeFailed = 65,// The key change failed.
        SessionWithGivenPeerDeviceDoesNotExist = 65,// The session with given Peer Device does not exist.
        InvalidSuspendTime = 65,// The invalid suspend time.
        InvalidNumberOfSlots = 66,// The number of slots is invalid.
        SessionTypeInvalid = 66,// The session type is invalid.
        InvalidExecutionTime66 = 66,// The execution time is invalid.
        UnknownNotificationFlag = 66,// One or more of the bits in the Notification Flags data byte were not understood by the device.
        DeviceListConflict = 66,// The device list received contains a device that conflicts or is out of sequence with the list already written.
        InvalidNeighborProperty = 66,// The invalid neighbor's property.
        InvalidServiceId = 66,// The service ID is invalid.
        InvalidGraphId66 = 66,// The graph ID is invalid.
        InvalidResumeTime = 66,// The invalid resume time.
        LinkAlreadyExists = 66,// The requested link already exists.
        InvalidReasonCode = 66,// The Reason Code is invalid.
        UnknownServiceFlag = 66,// One or more of the bits in the Service Flags data byte were not understood by the device.
        InvalidTimerInterval = 66,// The timer interval invalid.
        InvalidGraphId67 = 67,// The graph ID invalid.
        UnknownSuperframeId = 67,// The Superframe ID is unknown.
        InvalidSuperframeMode = 67,// The Superframe Mode is invalid since it was either already inactive or already active.
        ReasonCodeRejectedServiceNotDeleted = 67,// The Reason Code was rejected so no service was deleted.
        UnknownApplicationDomain = 67,// The Application Domain value is unknown.
        UnknownNickname = 68,// The nickname is unknown.
        InvalidExecutionTime68 = 68,// The execution time is invalid.
        InvalidSlotNumber68 = 68,// The slot number is invalid.
        UnknownLinkOptions = 69,// One or more of the link option bits is un-decipherable to the device.
        InvalidChannelOffset = 70,// The channel offset is invalid.
        InvalidLinkType = 71,// The link type is invalid.
    }
}
