/*
 * Supplies fixed register definitions through IRegisterDefinitions and holds no state. Each
 * property getter builds a new RegisterDefinition from two literals on every read, so two reads of
 * one property give separate objects, and changing one cannot affect later reads. The first
 * argument falls into one of four groups: 1 to 43, 40002 to 40315, 41000 and 41001, or 65535. File
 * order does not follow numeric order. The second argument is 1 for every property except Ai,
 * which passes 0.1m. Many properties share 65535, including all whose names start with Rpu, so
 * that value alone cannot tell which property produced a definition.
 */
namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// Because every getter allocates, code that reads a definition inside a loop creates one
    /// object per read; keep the returned value in a local when it is needed more than once.
    /// </summary>
    public class Gen1RegisterDefinitions : IRegisterDefinitions
    {
        /// <summary>
        /// 1 is the smallest first argument here. The low group fills 1, 3 to 5, 10 to 12, 23, 25,
        /// 28 and 32 to 43, which leaves 2, 6 to 9, 13 to 22, 24, 26, 27 and 29 to 31 without an
        /// entry.
        /// </summary>
        public RegisterDefinition ModbusPositionCommand
        {
            get { return new RegisterDefinition(1, 1); }
        }

        /// <summary>
        /// 40002 is the lowest value in the 40000 group, yet it appears in file order among
        /// low-group entries.
        /// </summary>
        public RegisterDefinition DigitalOutput
        {
            get { return new RegisterDefinition(40002, 1); }
        }

        /// <summary>
        /// After this 3, the next low values, 4 and 5, belong to Analog420ClosePosition and
        /// Analog420OpenPosition further down the file.
        /// </summary>
        public RegisterDefinition ResetErrorCodes
        {
            get { return new RegisterDefinition(3, 1); }
        }

        /// <summary>
        /// Starts the consecutive low run 10, 11, 12 that it forms with CommandedPosition and
        /// DiagnosticFlags.
        /// </summary>
        public RegisterDefinition ActualPosition
        {
            get { return new RegisterDefinition(10, 1); }
        }

        /// <summary>
        /// Nothing is cached, so a new value here reaches every caller on its next read.
        /// </summary>
        public RegisterDefinition CommandedPosition
        {
            get { return new RegisterDefinition(11, 1); }
        }

        /// <summary>
        /// 12 closes that run; no property takes 13 to 22.
        /// </summary>
        public RegisterDefinition DiagnosticFlags
        {
            get { return new RegisterDefinition(12, 1); }
        }

        /// <summary>
        /// 40013 is followed directly by RunTime at 40014, after which the spacing changes from one
        /// to two.
        /// </summary>
        public RegisterDefinition DInputStatus
        {
            get { return new RegisterDefinition(40013, 1); }
        }

        /// <summary>
        /// RunTime through Movements step by two: 40014, 40016, 40018, 40020, 40022, 40024. No
        /// property takes the odd values between them.
        /// </summary>
        public RegisterDefinition RunTime
        {
            get { return new RegisterDefinition(40014, 1); }
        }

        public RegisterDefinition OpenTime
        {
            get { return new RegisterDefinition(40016, 1); }
        }

        public RegisterDefinition CloseTime
        {
            get { return new RegisterDefinition(40018, 1); }
        }

        /// <summary>
        /// PermCycleCount, which has the same name after its prefix, sits at 40326 in the later
        /// two-step run.
        /// </summary>
        public RegisterDefinition CycleCount
        {
            get { return new RegisterDefinition(40020, 1); }
        }

        public RegisterDefinition PowerCycles
        {
            get { return new RegisterDefinition(40022, 1); }
        }

        /// <summary>
        /// 40024 ends the two-step run; no property takes 40025 or 40026, and Voltage resumes at
        /// 40027.
        /// </summary>
        public RegisterDefinition Movements
        {
            get { return new RegisterDefinition(40024, 1); }
        }

        /// <summary>
        /// This is the only property whose second argument is not 1. 0.1m is a decimal literal, so
        /// the constructor's second parameter accepts decimal. Its first argument, 25, lies in the
        /// low group.
        /// </summary>
        public RegisterDefinition Ai
        {
            get { return new RegisterDefinition(25, 0.1m); }
        }

        /// <summary>
        /// Starts the consecutive run 40027, 40028, 40029 that continues with the two state
        /// properties below.
        /// </summary>
        public RegisterDefinition Voltage
        {
            get { return new RegisterDefinition(40027, 1); }
        }

        public RegisterDefinition NormallyOpenState
        {
            get { return new RegisterDefinition(40028, 1); }
        }

        public RegisterDefinition NormallyClosedState
        {
            get { return new RegisterDefinition(40029, 1); }
        }

        /// <summary>
        /// Test16 and Test32 take the adjacent values 40040 and 40041.
        /// </summary>
        public RegisterDefinition Test16
        {
            get { return new RegisterDefinition(40040, 1); }
        }

        public RegisterDefinition Test32
        {
            get { return new RegisterDefinition(40041, 1); }
        }

        /// <summary>
        /// A low-group value listed between 40041 and 40044 in file order, so when checking whether
        /// a number is taken, search by value rather than by position.
        /// </summary>
        public RegisterDefinition SpanCalibrationCommand
        {
            get { return new RegisterDefinition(3, 1); }
        }
       
        /// <summary>
        /// 40044 to 40046 run consecutively across the three analog calibration properties.
        /// </summary>
        public RegisterDefinition AnalogCalibrationMode
        {
            get { return new RegisterDefinition(40044, 1); }
        }

        public RegisterDefinition AnalogCalibrationCommand
        {
            get { return new RegisterDefinition(40045, 1); }
        }

        public RegisterDefinition AnalogCalibrationSetValue
        {
            get { return new RegisterDefinition(40046, 1); }
        }

        /// <summary>
        /// Together with Deadband at 36, LowTravelCutoff at 37 and ModbusTimeout at 38, this 35
        /// fills 35 to 38, although the file lists them as 35, 38, 36, 37.
        /// </summary>
        public RegisterDefinition LossOfSignalPosition
        {
            get { return new RegisterDefinition(35, 1); }
        }

        public RegisterDefinition ModbusTimeout
        {
            get { return new RegisterDefinition(38, 1); }
        }

        /// <summary>
        /// 40052 stands alone in the 40000 group between 40046 and 40055.
        /// </summary>
        public RegisterDefinition DualContactTimeout
        {
            get { return new RegisterDefinition(40052, 1); }
        }

        public RegisterDefinition Deadband
        {
            get { return new RegisterDefinition(36, 1); }
        }

        public RegisterDefinition LowTravelCutoff
        {
            get { return new RegisterDefinition(37, 1); }
        }

        /// <summary>
        /// 40055 and 40056 form an adjacent pair with AnalogOnOffOpenPosition.
        /// </summary>
        public RegisterDefinition AnalogOnOffClosePosition
        {
            get { return new RegisterDefinition(40055, 1); }
        }

        public RegisterDefinition AnalogOnOffOpenPosition
        {
            get { return new RegisterDefinition(40056, 1); }
        }

        /// <summary>
        /// 4 and 5, with Analog420OpenPosition, continue the low values straight after 3.
        /// </summary>
        public RegisterDefinition Analog420ClosePosition
        {
            get { return new RegisterDefinition(4, 1); }
        }

        public RegisterDefinition Analog420OpenPosition
        {
            get { return new RegisterDefinition(5, 1); }
        }

        /// <summary>
        /// 40059 has no other value within two of it on either side; the nearest are 40056 and
        /// 40069.
        /// </summary>
        public RegisterDefinition NumberOfRetries
        {
            get { return new RegisterDefinition(40059, 1); }
        }

        /// <summary>
        /// 33 joins ValveType at 32 and ControlSource at 34 in a consecutive run, while
        /// ControlMode, listed in between, takes 43.
        /// </summary>
        public RegisterDefinition ControlType
        {
            get { return new RegisterDefinition(33, 1); }
        }

        /// <summary>
        /// 43 is the largest first argument in the low group.
        /// </summary>
        public RegisterDefinition ControlMode
        {
            get { return new RegisterDefinition(43, 1); }
        }

        public RegisterDefinition ControlSource
        {
            get { return new RegisterDefinition(34, 1); }
        }

        public RegisterDefinition ValveType
        {
            get { return new RegisterDefinition(32, 1); }
        }

        /// <summary>
        /// 40069 stands alone; the next value in the 40000 group is StopBits at 40077.
        /// </summary>
        public RegisterDefinition CloseDirection
        {
            get { return new RegisterDefinition(40069, 1); }
        }

        /// <summary>
        /// Address, Baud and Parity take 39, 40 and 41 consecutively, while StopBits and Endian
        /// continue in the 40000 group.
        /// </summary>
        public RegisterDefinition Address
        {
            get { return new RegisterDefinition(39, 1); }
        }

        public RegisterDefinition Baud
        {
            get { return new RegisterDefinition(40, 1); }
        }

        public RegisterDefinition Parity
        {
            get { return new RegisterDefinition(41, 1); }
        }

        /// <summary>
        /// 40077 and 40078 are adjacent, and DioSelection then starts at 40080.
        /// </summary>
        public RegisterDefinition StopBits
        {
            get { return new RegisterDefinition(40077, 1); }
        }

        public RegisterDefinition Endian
        {
            get { return new RegisterDefinition(40078, 1); }
        }

        /// <summary>
        /// 40080 to 40082 run consecutively across the three Dio properties.
        /// </summary>
        public RegisterDefinition DioSelection
        {
            get { return new RegisterDefinition(40080, 1); }
        }

        public RegisterDefinition DioOutputSetup
        {
            get { return new RegisterDefinition(40081, 1); }
        }

        public RegisterDefinition DioIntputSetup
        {
            get { return new RegisterDefinition(40082, 1); }
        }

        /// <summary>
        /// 23 lies in the low group between DiagnosticFlags at 12 and Ai at 25.
        /// </summary>
        public RegisterDefinition ValveSerNum
        {
            get { return new RegisterDefinition(23, 1); }
        }

        /// <summary>
        /// From 40096 the values step by two again: 40096, 40098, 40100, 40102. PcbRevision, listed
        /// inside that run, takes 65535 instead.
        /// </summary>
        public RegisterDefinition MotorRev
        {
            get { return new RegisterDefinition(40096, 1); }
        }

        public RegisterDefinition PcbSerNum
        {
            get { return new RegisterDefinition(40098, 1); }
        }

        /// <summary>
        /// 65535 is the largest 16-bit unsigned value. MotorTestDate, DeviceTag, ControlMethod and
        /// every Rpu property share it with this one.
        /// </summary>
        public RegisterDefinition PcbRevision
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition OtherMan
        {
            get { return new RegisterDefinition(40100, 1); }
        }

        public RegisterDefinition MotorSerNum
        {
            get { return new RegisterDefinition(40102, 1); }
        }

        /// <summary>
        /// 28 lies in the low group, while the remaining Flash and Boot properties take 40106 to
        /// 40111.
        /// </summary>
        public RegisterDefinition FlashMajor
        {
            get { return new RegisterDefinition(28, 1); }
        }

        public RegisterDefinition FlashMinor
        {
            get { return new RegisterDefinition(28, 1); }
        }

        /// <summary>
        /// FlashMod through BootBuild take six consecutive values, 40106 to 40111, in file order.
        /// </summary>
        public RegisterDefinition FlashMod
        {
            get { return new RegisterDefinition(40106, 1); }
        }

        public RegisterDefinition FlashBuild
        {
            get { return new RegisterDefinition(40107, 1); }
        }

        public RegisterDefinition BootMajor
        {
            get { return new RegisterDefinition(40108, 1); }
        }

        public RegisterDefinition BootMinor
        {
            get { return new RegisterDefinition(40109, 1); }
        }

        public RegisterDefinition BootMod
        {
            get { return new RegisterDefinition(40110, 1); }
        }

        public RegisterDefinition BootBuild
        {
            get { return new RegisterDefinition(40111, 1); }
        }

        /// <summary>
        /// The date properties step by two: 40112, 40114, 40116, 40118, 40120. MotorTestDate,
        /// listed second, takes 65535.
        /// </summary>
        public RegisterDefinition PcbTestDate
        {
            get { return new RegisterDefinition(40112, 1); }
        }

        public RegisterDefinition MotorTestDate
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition FuncTestDate
        {
            get { return new RegisterDefinition(40114, 1); }
        }

        public RegisterDefinition FinalTestDate
        {
            get { return new RegisterDefinition(40116, 1); }
        }

        public RegisterDefinition AssemCompleteDate
        {
            get { return new RegisterDefinition(40118, 1); }
        }

        public RegisterDefinition SysCompleteDate
        {
            get { return new RegisterDefinition(40120, 1); }
        }

        /// <summary>
        /// 40126, 40127 and ResetFactoryDefaults at 40128 run consecutively; no property takes
        /// 40121 to 40125.
        /// </summary>
        public RegisterDefinition UpperOffset
        {
            get { return new RegisterDefinition(40126, 1); }
        }

        public RegisterDefinition LowerOffset
        {
            get { return new RegisterDefinition(40127, 1); }
        }

        public RegisterDefinition ResetFactoryDefaults
        {
            get { return new RegisterDefinition(40128, 1); }
        }

        /// <summary>
        /// 42 places ResetStats in the low group, between Parity at 41 and ControlMode at 43.
        /// </summary>
        public RegisterDefinition ResetStats
        {
            get { return new RegisterDefinition(42, 1); }
        }

        /// <summary>
        /// Lock, the three Mfg properties and the two ManAi properties run consecutively from 40131
        /// to 40136; no property takes 40129 or 40130.
        /// </summary>
        public RegisterDefinition Lock
        {
            get { return new RegisterDefinition(40131, 1); }
        }
 
        public RegisterDefinition MfgEntry
        {
            get { return new RegisterDefinition(40132, 1); }
        }

        public RegisterDefinition MfgRead
        {
            get { return new RegisterDefinition(40133, 1); }
        }

        public RegisterDefinition MfgWrite
        {
            get { return new RegisterDefinition(40134, 1); }
        }

        public RegisterDefinition ManAiCloseCnts
        {
            get { return new RegisterDefinition(40135, 1); }
        }

        public RegisterDefinition ManAiOpenCnts
        {
            get { return new RegisterDefinition(40136, 1); }
        }

        /// <summary>
        /// 40300 to 40315 is the longest consecutive run in the class, 16 values. It opens with
        /// three offset pairs, each with upper before lower.
        /// </summary>
        public RegisterDefinition D3UpperOffset
        {
            get { return new RegisterDefinition(40300, 1); }
        }

        public RegisterDefinition D3LowerOffset
        {
            get { return new RegisterDefinition(40301, 1); }
        }

        public RegisterDefinition D4UpperOffset
        {
            get { return new RegisterDefinition(40302, 1); }
        }

        public RegisterDefinition D4LowerOffset
        {
            get { return new RegisterDefinition(40303, 1); }
        }

        public RegisterDefinition RotaryUpperOffset
        {
            get { return new RegisterDefinition(40304, 1); }
        }

        public RegisterDefinition RotaryLowerOffset
        {
            get { return new RegisterDefinition(40305, 1); }
        }

        /// <summary>
        /// CurrentPos at 40306 continues the run directly after RotaryLowerOffset.
        /// </summary>
        public RegisterDefinition CurrentPos
        {
            get { return new RegisterDefinition(40306, 1); }
        }

        public RegisterDefinition SpanCounts
        {
            get { return new RegisterDefinition(40307, 1); }
        }

        public RegisterDefinition MotorType
        {
            get { return new RegisterDefinition(40308, 1); }
        }

        public RegisterDefinition CurrentLimit
        {
            get { return new RegisterDefinition(40309, 1); }
        }

        public RegisterDefinition LastCnt0
        {
            get { return new RegisterDefinition(40310, 1); }
        }

        public RegisterDefinition LastCnt100
        {
            get { return new RegisterDefinition(40311, 1); }
        }

        public RegisterDefinition TimeToPos
        {
            get { return new RegisterDefinition(40312, 1); }
        }

        public RegisterDefinition Current
        {
            get { return new RegisterDefinition(40313, 1); }
        }

        /// <summary>
        /// AiCloseCnts and AiOpenCnts end the run at 40314 and 40315, in the same close-then-open
        /// order as ManAiCloseCnts and ManAiOpenCnts at 40135 and 40136.
        /// </summary>
        public RegisterDefinition AiCloseCnts
        {
            get { return new RegisterDefinition(40314, 1); }
        }

        public RegisterDefinition AiOpenCnts
        {
            get { return new RegisterDefinition(40315, 1); }
        }

        /// <summary>
        /// 40318 follows a gap at 40316 and 40317 and comes just before the Perm run.
        /// </summary>
        public RegisterDefinition PwrLostMoving
        {
            get { return new RegisterDefinition(40318, 1); }
        }

        /// <summary>
        /// PermRunTime through PermMovements step by two from 40320 to 40330. They keep the order
        /// and spacing of RunTime through Movements, each 306 higher; for example, 40014 plus 306
        /// gives 40320.
        /// </summary>
        public RegisterDefinition PermRunTime
        {
            get { return new RegisterDefinition(40320, 1); }
        }

        public RegisterDefinition PermOpenTime
        {
            get { return new RegisterDefinition(40322, 1); }
        }

        public RegisterDefinition PermCloseTime
        {
            get { return new RegisterDefinition(40324, 1); }
        }

        public RegisterDefinition PermCycleCount
        {
            get { return new RegisterDefinition(40326, 1); }
        }

        public RegisterDefinition PermPowerCycles
        {
            get { return new RegisterDefinition(40328, 1); }
        }

        public RegisterDefinition PermMovements
        {
            get { return new RegisterDefinition(40330, 1); }
        }

        /// <summary>
        /// ProductType and RunMode take 41000 and 41001, a group of their own above 40330.
        /// </summary>
        public RegisterDefinition ProductType
        {
            get { return new RegisterDefinition(41000, 1); }
        }

        public RegisterDefinition RunMode
        {
            get { return new RegisterDefinition(41001, 1); }
        }

        /// <summary>
        /// DeviceTag and ControlMethod begin the stretch of 65535 values that continues through
        /// every Rpu property to the last getter.
        /// </summary>
        public RegisterDefinition DeviceTag
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition ControlMethod
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// From here on every property passes 65535 and 1, so every definition built in this
        /// stretch has the same arguments. RpuResetErrCodes, for example, differs from
        /// ResetErrorCodes, which uses 3.
        /// </summary>
        public RegisterDefinition RpuResetErrCodes
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuDiagnosticFaultFlags
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuDigitalStatus
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTotalRunningTime
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuNumPowerCycles
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuNumBackupOps
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuVoltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTestRegister16
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTestRegister32
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuSingleLatchLossPos
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuPowerLossDetectTmo
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// RpuAddress through RpuEndianess all take 65535, unlike Address, Baud and Parity at 39 to
        /// 41 and StopBits and Endian at 40077 and 40078.
        /// </summary>
        public RegisterDefinition RpuAddress
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuBaudRate
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuParity
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuStopBits
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuEndianess
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuDeviceTag
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuPcbSerialNum
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuPcbRevision
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// The eight Rpu flash and boot revision properties all take 65535, whereas FlashMod
        /// through BootBuild use 40106 to 40111.
        /// </summary>
        public RegisterDefinition RpuFlashMajorRev
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuFlashMinorRev
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuFlashModRev
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuFlashBuildRev
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuBootMajorRev
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuBootMinorRev
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuBootModRev
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuBootBuildRev
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuPcbTestDate
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuAssemCompleteDate
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuResetDefaults
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuResetStatistics
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// The RpuTimeTempDiv series has ten properties, all at 65535.
        /// </summary>
        public RegisterDefinition RpuTimeTempDivBelowNeg40
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTimeTempDivNeg30
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTimeTempDivNeg20
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTimeTempDivNeg10
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTimeTempDivNeg10To40
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTimeTempDiv40
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTimeTempDiv50
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTimeTempDiv60
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTimeTempDiv70
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuTimeTempDivAbove80
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLastMoveIndex
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// The RpuHist properties come in five numbered sets of four (MaxCurrent, AvgCurrent,
        /// Duration, Temperature), all at 65535.
        /// </summary>
        public RegisterDefinition RpuHistMaxCurrent1
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistAvgCurrent1
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistDuration1
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistTemperature1
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistMaxCurrent2
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistAvgCurrent2
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistDuration2
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistTemperature2
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistMaxCurrent3
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistAvgCurrent3
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistDuration3
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistTemperature3
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistMaxCurrent4
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistAvgCurrent4
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistDuration4
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistTemperature4
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistMaxCurrent5
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistAvgCurrent5
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistDuration5
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuHistTemperature5
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// The RpuLifetime and RpuNr properties likewise take 65535.
        /// </summary>
        public RegisterDefinition RpuLifetimeMaxCurrent
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLifetimeAvgCurrent
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLifetimeMaxDuration
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLifetimeAvgDuration
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLifetimeAvgTemperature
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuNrTotalRunningTime
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuNrNumPowerCycles
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuNrNumFullPowerCycles
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuNrNumMovements
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// RpuCap1Voltage to RpuCap3Voltage and the later RpuLtcCap1Voltage to RpuLtcCap3Voltage
        /// are separate properties with identical arguments.
        /// </summary>
        public RegisterDefinition RpuCap1Voltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuCap2Voltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuCap3Voltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuOutVoltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuBoardTemp
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLoadCurrent
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuCapEsrPer
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuVcapDac
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuCapShuntVoltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLtcControlReg
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuNumCaps
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLtcChargerStatus
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLtcMonitorStatus
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLtcActiveAlarms
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuMeasStackCap
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuMeasStackEsr
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLtcCap1Voltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLtcCap2Voltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuLtcCap3Voltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuMeasGpiPinVoltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuMeasVinVoltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuMeasVcapVoltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuMeasVoutVoltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuMeasIinCurrent
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuMeasIchgCurrent
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuMeasDieTemp
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuInternalDiagnostic
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// RpuProductType and RpuRunMode take 65535, while ProductType and RunMode use 41000 and
        /// 41001.
        /// </summary>
        public RegisterDefinition RpuProductType
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuRunMode
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// The class has no fields, so nothing needs to be set up before a getter is called.
        /// </summary>
        public Gen1RegisterDefinitions()
        {
        }
        
    }
}
