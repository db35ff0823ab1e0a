/*
 * Gives every named device value a fixed register index and a decimal scale factor, as required by
 * IRegisterDefinitions. Each property getter builds a new RegisterDefinition from two constants.
 * The class has no fields and no state, so reads do not depend on each other or on call order.
 * Indices from 40001 upward use factor 1 or 0.1; Ai is the only one with 0.01. Every property
 * whose name starts with Rpu returns index 65535 with factor 1, so those entries share one index
 * and cannot be told apart by it.
 */
namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// The class has no constructor logic and no mutable members, so one instance can be created
    /// once and shared freely. Every value it hands out is rebuilt from literals on each call.
    /// </summary>
    public class Gen2RegisterDefinitions : IRegisterDefinitions
    {
        /// <summary>
        /// Uses factor 0.1m. As a decimal, 0.1 is held exactly, which a double cannot do, so
        /// scaling by it adds no binary rounding error.
        /// </summary>
        public RegisterDefinition ModbusPositionCommand
        {
            get
            {
                // The int literal 40001 converts implicitly to the constructor's ushort parameter
                // because it is a constant between 0 and 65535. A constant above 65535 here would
                // fail to compile rather than wrap.
                return new RegisterDefinition(40001, 0.1m);
            }
        }
        /// <summary>
        /// A factor of 1 leaves the raw value unchanged in both directions. The same holds for
        /// every definition below that uses 1.
        /// </summary>
        public RegisterDefinition DigitalOutput
        {
            get
            {
                // The literal 1 converts implicitly to decimal. Each read returns a new object,
                // and RegisterDefinition defines no Equals, so two reads of DigitalOutput are not
                // reference-equal. To tell whether two definitions match, compare RegisterIndex
                // and RegisterToRealWorldScaleFactor.
                return new RegisterDefinition(40002, 1);
            }
        }
        public RegisterDefinition ResetErrorCodes
        {
            get
            {
                // Nothing in this class uses indices 40004 to 40009, so the next definition,
                // ActualPosition, starts at 40010.
                return new RegisterDefinition(40003, 1);
            }
        }
        public RegisterDefinition ActualPosition
        {
            get
            {
                // ActualPosition uses the same 0.1m factor as ModbusPositionCommand. Changing one
                // of them does not change the other, because each getter has its own literal.
                return new RegisterDefinition(40010, 0.1m);
            }
        }
        /// <summary>
        /// Unlike ActualPosition and ModbusPositionCommand, CommandedPosition uses factor 1, so it
        /// is not scaled the same way as those two position values.
        /// </summary>
        public RegisterDefinition CommandedPosition
        {
            get
            {
                return new RegisterDefinition(40011, 1);
            }
        }
        public RegisterDefinition DiagnosticFlags
        {
            get
            {
                return new RegisterDefinition(40012, 1);
            }
        }
        public RegisterDefinition DInputStatus
        {
            get
            {
                return new RegisterDefinition(40013, 1);
            }
        }
        /// <summary>
        /// From RunTime through Movements the indices step by two: 40014, 40016, 40018, 40020,
        /// 40022 and 40024. No property here uses 40015, 40017, 40019, 40021, 40023 or 40025.
        /// Moving one of these definitions to a skipped index would not clash with another property
        /// of this class.
        /// </summary>
        public RegisterDefinition RunTime
        {
            get
            {
                return new RegisterDefinition(40014, 1);
            }
        }
        public RegisterDefinition OpenTime
        {
            get
            {
                return new RegisterDefinition(40016, 1);
            }
        }
        public RegisterDefinition CloseTime
        {
            get
            {
                return new RegisterDefinition(40018, 1);
            }
        }
        public RegisterDefinition CycleCount
        {
            get
            {
                return new RegisterDefinition(40020, 1);
            }
        }
        public RegisterDefinition PowerCycles
        {
            get
            {
                return new RegisterDefinition(40022, 1);
            }
        }
        public RegisterDefinition Movements
        {
            get
            {
                return new RegisterDefinition(40024, 1);
            }
        }
        /// <summary>
        /// Ai is the only definition with factor 0.01m, which keeps two exact decimal places. Every
        /// other scaled definition uses 0.1m, which keeps one.
        /// </summary>
        public RegisterDefinition Ai
        {
            get
            {
                return new RegisterDefinition(40026, 0.01m);
            }
        }
        /// <summary>
        /// Voltage sits right after Ai at 40027 but uses factor 1, so the two adjacent registers
        /// are scaled differently.
        /// </summary>
        public RegisterDefinition Voltage
        {
            get
            {
                return new RegisterDefinition(40027, 1);
            }
        }
        /// <summary>
        /// NormallyOpenState and NormallyClosedState take the consecutive indices 40028 and 40029,
        /// and both use factor 1.
        /// </summary>
        public RegisterDefinition NormallyOpenState
        {
            get
            {
                return new RegisterDefinition(40028, 1);
            }
        }
        public RegisterDefinition NormallyClosedState
        {
            get
            {
                return new RegisterDefinition(40029, 1);
            }
        }
        /// <summary>
        /// Test16 (40040) and Test32 (40041) sit next to each other. No property uses 40042, so
        /// SpanCalibrationCommand starts at 40043.
        /// </summary>
        public RegisterDefinition Test16
        {
            get
            {
                return new RegisterDefinition(40040, 1);
            }
        }
        public RegisterDefinition Test32
        {
            get
            {
                return new RegisterDefinition(40041, 1);
            }
        }
        public RegisterDefinition SpanCalibrationCommand
        {
            get
            {
                return new RegisterDefinition(40043, 1);
            }
        }
        public RegisterDefinition AnalogCalibrationMode
        {
            get
            {
                return new RegisterDefinition(40044, 1);
            }
        }
        public RegisterDefinition AnalogCalibrationCommand
        {
            get
            {
                return new RegisterDefinition(40045, 1);
            }
        }
        /// <summary>
        /// AnalogCalibrationSetValue is the only calibration entry with factor 0.1m. The mode and
        /// command entries at 40044 and 40045 use 1.
        /// </summary>
        public RegisterDefinition AnalogCalibrationSetValue
        {
            get
            {
                return new RegisterDefinition(40046, 0.1m);
            }
        }
        /// <summary>
        /// LossOfSignalPosition uses factor 1, while the position entries from 40055 to 40058 use
        /// 0.1m. Check which factor applies before reusing one of these definitions for another
        /// position value.
        /// </summary>
        public RegisterDefinition LossOfSignalPosition
        {
            get
            {
                return new RegisterDefinition(40050, 1);
            }
        }
        public RegisterDefinition ModbusTimeout
        {
            get
            {
                return new RegisterDefinition(40051, 1);
            }
        }
        public RegisterDefinition DualContactTimeout
        {
            get
            {
                return new RegisterDefinition(40052, 1);
            }
        }
        /// <summary>
        /// Deadband through Analog420OpenPosition (40053 to 40058) all use 0.1m. The entries on
        /// either side, ModbusTimeout and DualContactTimeout at 40051–40052 and NumberOfRetries at
        /// 40059, use 1.
        /// </summary>
        public RegisterDefinition Deadband
        {
            get
            {
                return new RegisterDefinition(40053, 0.1m);
            }
        }
        public RegisterDefinition LowTravelCutoff
        {
            get
            {
                return new RegisterDefinition(40054, 0.1m);
            }
        }
        public RegisterDefinition AnalogOnOffClosePosition
        {
            get
            {
                return new RegisterDefinition(40055, 0.1m);
            }
        }
        public RegisterDefinition AnalogOnOffOpenPosition
        {
            get
            {
                return new RegisterDefinition(40056, 0.1m);
            }
        }
        public RegisterDefinition Analog420ClosePosition
        {
            get
            {
                return new RegisterDefinition(40057, 0.1m);
            }
        }
        public RegisterDefinition Analog420OpenPosition
        {
            get
            {
                return new RegisterDefinition(40058, 0.1m);
            }
        }
        public RegisterDefinition NumberOfRetries
        {
            get
            {
                return new RegisterDefinition(40059, 1);
            }
        }
        /// <summary>
        /// No property here uses indices 40060 to 40064. ControlType through CloseDirection then
        /// fill 40065 to 40069 in order.
        /// </summary>
        public RegisterDefinition ControlType
        {
            get
            {
                return new RegisterDefinition(40065, 1);
            }
        }
        public RegisterDefinition ControlMode
        {
            get
            {
                return new RegisterDefinition(40066, 1);
            }
        }
        /// <summary>
        /// ControlMethod, further down, returns this same index 40067 with the same factor 1.
        /// Reading either property gives equal RegisterIndex and scale values.
        /// </summary>
        public RegisterDefinition ControlSource
        {
            get
            {
                return new RegisterDefinition(40067, 1);
            }
        }
        public RegisterDefinition ValveType
        {
            get
            {
                return new RegisterDefinition(40068, 1);
            }
        }
        public RegisterDefinition CloseDirection
        {
            get
            {
                return new RegisterDefinition(40069, 1);
            }
        }
        /// <summary>
        /// Address through Endian take the consecutive indices 40074 to 40078, all with factor 1.
        /// No property uses 40070 to 40073 or 40079.
        /// </summary>
        public RegisterDefinition Address
        {
            get
            {
                return new RegisterDefinition(40074, 1);
            }
        }
        public RegisterDefinition Baud
        {
            get
            {
                return new RegisterDefinition(40075, 1);
            }
        }
        public RegisterDefinition Parity
        {
            get
            {
                return new RegisterDefinition(40076, 1);
            }
        }
        public RegisterDefinition StopBits
        {
            get
            {
                return new RegisterDefinition(40077, 1);
            }
        }
        public RegisterDefinition Endian
        {
            get
            {
                return new RegisterDefinition(40078, 1);
            }
        }
        /// <summary>
        /// DioSelection, DioOutputSetup and DioIntputSetup use 40080 to 40082. The next index
        /// assigned in this class is DeviceTag's 40094, which is declared much further down.
        /// </summary>
        public RegisterDefinition DioSelection
        {
            get
            {
                return new RegisterDefinition(40080, 1);
            }
        }
        public RegisterDefinition DioOutputSetup
        {
            get
            {
                return new RegisterDefinition(40081, 1);
            }
        }
        public RegisterDefinition DioIntputSetup
        {
            get
            {
                return new RegisterDefinition(40082, 1);
            }
        }
        /// <summary>
        /// ValveSerNum through PcbRevision step by two, from 40114 to 40122. No property uses
        /// 40115, 40117, 40119, 40121 or 40123.
        /// </summary>
        public RegisterDefinition ValveSerNum
        {
            get
            {
                return new RegisterDefinition(40114, 1);
            }
        }
        public RegisterDefinition MotorSerNum
        {
            get
            {
                return new RegisterDefinition(40116, 1);
            }
        }
        public RegisterDefinition MotorRev
        {
            get
            {
                return new RegisterDefinition(40118, 1);
            }
        }
        public RegisterDefinition PcbSerNum
        {
            get
            {
                return new RegisterDefinition(40120, 1);
            }
        }
        public RegisterDefinition PcbRevision
        {
            get
            {
                return new RegisterDefinition(40122, 1);
            }
        }
        /// <summary>
        /// From FlashMajor to BootBuild the indices step by one, from 40124 to 40131, so this run
        /// has no gaps.
        /// </summary>
        public RegisterDefinition FlashMajor
        {
            get
            {
                return new RegisterDefinition(40124, 1);
            }
        }
        public RegisterDefinition FlashMinor
        {
            get
            {
                return new RegisterDefinition(40125, 1);
            }
        }
        public RegisterDefinition FlashMod
        {
            get
            {
                return new RegisterDefinition(40126, 1);
            }
        }
        public RegisterDefinition FlashBuild
        {
            get
            {
                return new RegisterDefinition(40127, 1);
            }
        }
        public RegisterDefinition BootMajor
        {
            get
            {
                return new RegisterDefinition(40128, 1);
            }
        }
        public RegisterDefinition BootMinor
        {
            get
            {
                return new RegisterDefinition(40129, 1);
            }
        }
        public RegisterDefinition BootMod
        {
            get
            {
                return new RegisterDefinition(40130, 1);
            }
        }
        public RegisterDefinition BootBuild
        {
            get
            {
                return new RegisterDefinition(40131, 1);
            }
        }
        /// <summary>
        /// PcbTestDate, MotorTestDate and SysCompleteDate step by two: 40132, 40134, 40136. No
        /// property uses 40133 or 40135, and nothing is assigned between 40137 and 40145.
        /// </summary>
        public RegisterDefinition PcbTestDate
        {
            get
            {
                return new RegisterDefinition(40132, 1);
            }
        }
        public RegisterDefinition MotorTestDate
        {
            get
            {
                return new RegisterDefinition(40134, 1);
            }
        }
        public RegisterDefinition SysCompleteDate
        {
            get
            {
                return new RegisterDefinition(40136, 1);
            }
        }
        /// <summary>
        /// UpperOffset, LowerOffset, ResetFactoryDefaults and ResetStats take 40146 to 40149 in
        /// that order, all with factor 1.
        /// </summary>
        public RegisterDefinition UpperOffset
        {
            get
            {
                return new RegisterDefinition(40146, 1);
            }
        }
        public RegisterDefinition LowerOffset
        {
            get
            {
                return new RegisterDefinition(40147, 1);
            }
        }
        public RegisterDefinition ResetFactoryDefaults
        {
            get
            {
                return new RegisterDefinition(40148, 1);
            }
        }
        public RegisterDefinition ResetStats
        {
            get
            {
                return new RegisterDefinition(40149, 1);
            }
        }
        /// <summary>
        /// D3UpperOffset through AiOpenCnts fill 40300 to 40315 with no gaps, all with factor 1.
        /// </summary>
        public RegisterDefinition D3UpperOffset
        {
            get
            {
                return new RegisterDefinition(40300, 1);
            }
        }
        public RegisterDefinition D3LowerOffset
        {
            get
            {
                return new RegisterDefinition(40301, 1);
            }
        }
        public RegisterDefinition D4UpperOffset
        {
            get
            {
                return new RegisterDefinition(40302, 1);
            }
        }
        public RegisterDefinition D4LowerOffset
        {
            get
            {
                return new RegisterDefinition(40303, 1);
            }
        }
        public RegisterDefinition RotaryUpperOffset
        {
            get
            {
                return new RegisterDefinition(40304, 1);
            }
        }
        public RegisterDefinition RotaryLowerOffset
        {
            get
            {
                return new RegisterDefinition(40305, 1);
            }
        }
        /// <summary>
        /// CurrentPos uses factor 1, while ActualPosition uses 0.1m, so these two position-named
        /// definitions are not scaled alike.
        /// </summary>
        public RegisterDefinition CurrentPos
        {
            get
            {
                return new RegisterDefinition(40306, 1);
            }
        }
        public RegisterDefinition SpanCounts
        {
            get
            {
                return new RegisterDefinition(40307, 1);
            }
        }
        public RegisterDefinition MotorType
        {
            get
            {
                return new RegisterDefinition(40308, 1);
            }
        }
        public RegisterDefinition CurrentLimit
        {
            get
            {
                return new RegisterDefinition(40309, 1);
            }
        }
        public RegisterDefinition LastCnt0
        {
            get
            {
                return new RegisterDefinition(40310, 1);
            }
        }
        public RegisterDefinition LastCnt100
        {
            get
            {
                return new RegisterDefinition(40311, 1);
            }
        }
        public RegisterDefinition TimeToPos
        {
            get
            {
                return new RegisterDefinition(40312, 1);
            }
        }
        public RegisterDefinition Current
        {
            get
            {
                return new RegisterDefinition(40313, 1);
            }
        }
        public RegisterDefinition AiCloseCnts
        {
            get
            {
                return new RegisterDefinition(40314, 1);
            }
        }
        public RegisterDefinition AiOpenCnts
        {
            get
            {
                return new RegisterDefinition(40315, 1);
            }
        }
        /// <summary>
        /// PwrLostMoving jumps to 40318, so no property uses 40316 or 40317. The Perm entries that
        /// follow start at 40320.
        /// </summary>
        public RegisterDefinition PwrLostMoving
        {
            get
            {
                return new RegisterDefinition(40318, 1);
            }
        }
        /// <summary>
        /// PermRunTime through PermMovements step by two, from 40320 to 40330. They come in the
        /// same order as RunTime through Movements, which also step by two. Each block uses its own
        /// literals, so changing the spacing of one block leaves the other unchanged.
        /// </summary>
        public RegisterDefinition PermRunTime
        {
            get
            {
                return new RegisterDefinition(40320, 1);
            }
        }
        public RegisterDefinition PermOpenTime
        {
            get
            {
                return new RegisterDefinition(40322, 1);
            }
        }
        public RegisterDefinition PermCloseTime
        {
            get
            {
                return new RegisterDefinition(40324, 1);
            }
        }
        public RegisterDefinition PermCycleCount
        {
            get
            {
                return new RegisterDefinition(40326, 1);
            }
        }
        public RegisterDefinition PermPowerCycles
        {
            get
            {
                return new RegisterDefinition(40328, 1);
            }
        }
        public RegisterDefinition PermMovements
        {
            get
            {
                return new RegisterDefinition(40330, 1);
            }
        }
        /// <summary>
        /// ProductType (41000) and RunMode (41001) have the highest indices apart from the shared
        /// Rpu value.
        /// </summary>
        public RegisterDefinition ProductType
        {
            get
            {
                return new RegisterDefinition(41000, 1);
            }
        }
        public RegisterDefinition RunMode
        {
            get
            {
                return new RegisterDefinition(41001, 1);
            }
        }

        /// <summary>
        /// DeviceTag is declared after RunMode, but its index 40094 lies between DioIntputSetup
        /// (40082) and ValveSerNum (40114). Declaration order has no effect on any index, because
        /// each one is a fixed literal.
        /// </summary>
        public RegisterDefinition DeviceTag
        {
            get
            {
                return new RegisterDefinition(40094, 1);
            }
        }

        /// <summary>
        /// ControlMethod returns the same pair as ControlSource: index 40067, factor 1.
        /// </summary>
        public RegisterDefinition ControlMethod
        {
            get
            {
                // The blank lines around this return do not change behaviour. The getter works
                // like the compact single-line ones below.
                return new RegisterDefinition(40067, 1);

            }

        }

        /// <summary>
        /// 65535 is ushort.MaxValue, the largest index RegisterDefinition can hold. Every Rpu
        /// property from here to the end of the class returns it with factor 1. A lookup by
        /// RegisterIndex matches all of them at once, and giving any one its own index means
        /// editing that property's literal.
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
        /// RpuAddress does not reuse Address's 40074. It shares 65535 with every other Rpu entry,
        /// so the two address definitions stay separate.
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
        /// <summary>
        /// RpuEndianess returns 65535, like RpuStopBits before it. Endian keeps its own index
        /// 40078.
        /// </summary>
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
        /// The eight Rpu flash and boot revision properties all return 65535. FlashMajor through
        /// BootBuild have consecutive distinct indices, but these do not.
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

        /// <summary>
        /// RpuResetDefaults and RpuResetStatistics both return 65535, while ResetFactoryDefaults
        /// and ResetStats have separate indices 40148 and 40149.
        /// </summary>
        public RegisterDefinition RpuResetDefaults
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuResetStatistics
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// The ten RpuTimeTempDiv properties, from BelowNeg40 to Above80, differ only in name. Each
        /// returns index 65535 with factor 1.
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
        /// Hist groups 1 to 5 each have MaxCurrent, AvgCurrent, Duration and Temperature, which
        /// makes 20 properties. All of them return the same 65535 and factor 1.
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
        /// The five RpuLifetime properties also return 65535 with factor 1. No distinct scale is
        /// set for current, duration or temperature.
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

        /// <summary>
        /// The four RpuNr properties share 65535. PermRunTime and the other Perm entries, by
        /// contrast, each have their own index.
        /// </summary>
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
        /// The three RpuCap voltages and RpuOutVoltage all use factor 1 at 65535. Voltage, at
        /// 40027, also uses factor 1.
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

        /// <summary>
        /// The RpuLtc and RpuMeas entries through RpuMeasDieTemp keep the same pattern: index
        /// 65535, factor 1.
        /// </summary>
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
        /// Unlike ProductType (41000) and RunMode (41001), RpuProductType and RpuRunMode both
        /// return 65535, like every other Rpu property.
        /// </summary>
        public RegisterDefinition RpuProductType
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RpuRunMode
        {
            get { return new RegisterDefinition(65535, 1); }
        }
    }
}
