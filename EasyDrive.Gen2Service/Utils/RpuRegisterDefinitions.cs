/*
 * Supplies a fixed table of RegisterDefinition values through read-only properties, each of which
 * builds a new RegisterDefinition from two integer literals on every read. Nothing is stored, so
 * no call order is needed and no read changes what a later read returns. The properties fall into
 * two sets. In the unprefixed set every getter passes the same pair, 65535 and 1. In the
 * Rpu-prefixed set the first argument is a distinct number between 44009 and 45001, and every
 * property in the class passes 1 as the second argument. Because the class implements
 * IRegisterDefinitions, an instance can be handed to code typed against that interface.
 */
namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// The class has no fields and only the implicit parameterless constructor, so any two
    /// instances return identical constructor arguments for every property and can be used
    /// interchangeably.
    /// </summary>
    public class RpuRegisterDefinitions : IRegisterDefinitions
    {
        /// <summary>
        /// Opens the unprefixed set. This getter and every one after it down to ControlMethod
        /// return new RegisterDefinition(65535, 1), so within this set the constructor arguments do
        /// not tell one property from another. Giving one name its own number means editing only
        /// that getter, and the rest keep 65535. Because each read constructs a fresh object, a
        /// caller that alters a returned instance does not change what the next read of the same
        /// property returns.
        /// </summary>
        public RegisterDefinition ModbusPositionCommand
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition DigitalOutput
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// ResetErrorCodes and DiagnosticFlags give 65535 here, while RpuResetErrCodes and
        /// RpuDiagnosticFaultFlags further down give 44009 and 44010. Neither getter reads the
        /// other, so a change to one set is not reflected in the other.
        /// </summary>
        public RegisterDefinition ResetErrorCodes
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition ActualPosition
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition CommandedPosition
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition DiagnosticFlags
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition DInputStatus
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// RunTime, PowerCycles and Voltage return 65535, whereas RpuTotalRunningTime,
        /// RpuNumPowerCycles and RpuVoltage in the Rpu set return 44012, 44014 and 44018
        /// respectively.
        /// </summary>
        public RegisterDefinition RunTime
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition OpenTime
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition CloseTime
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition CycleCount
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition PowerCycles
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition Movements
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition Ai
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition Voltage
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition NormallyOpenState
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition NormallyClosedState
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// Test16 and Test32 both return 65535 and so match each other. RpuTestRegister16 and
        /// RpuTestRegister32 below take the adjacent numbers 44037 and 44038.
        /// </summary>
        public RegisterDefinition Test16
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition Test32
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition SpanCalibrationCommand
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition AnalogCalibrationMode
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition AnalogCalibrationCommand
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition AnalogCalibrationSetValue
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition LossOfSignalPosition
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition ModbusTimeout
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition DualContactTimeout
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition Deadband
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition LowTravelCutoff
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition AnalogOnOffClosePosition
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition AnalogOnOffOpenPosition
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition Analog420ClosePosition
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition Analog420OpenPosition
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition NumberOfRetries
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition ControlType
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition ControlMode
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition ControlSource
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition ValveType
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition CloseDirection
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// Address, Baud, Parity, StopBits and Endian all give 65535. RpuAddress through
        /// RpuEndianess give the consecutive numbers 44071 to 44075, so the two sets differ for
        /// every one of these names.
        /// </summary>
        public RegisterDefinition Address
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition Baud
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition Parity
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition StopBits
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition Endian
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition DioSelection
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition DioOutputSetup
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition DioIntputSetup
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition ValveSerNum
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition MotorSerNum
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition MotorRev
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition PcbSerNum
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition PcbRevision
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// FlashMajor through BootBuild all return 65535. The Rpu revision properties number the
        /// same eight fields consecutively, from 44115 for RpuFlashMajorRev to 44122 for
        /// RpuBootBuildRev.
        /// </summary>
        public RegisterDefinition FlashMajor
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition FlashMinor
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition FlashMod
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition FlashBuild
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition BootMajor
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition BootMinor
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition BootMod
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition BootBuild
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition PcbTestDate
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition MotorTestDate
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition SysCompleteDate
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition UpperOffset
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition LowerOffset
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// ResetFactoryDefaults and ResetStats return 65535, whereas RpuResetDefaults and
        /// RpuResetStatistics return 44148 and 44149.
        /// </summary>
        public RegisterDefinition ResetFactoryDefaults
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition ResetStats
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition D3UpperOffset
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition D3LowerOffset
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition D4UpperOffset
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition D4LowerOffset
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RotaryUpperOffset
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RotaryLowerOffset
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition CurrentPos
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition SpanCounts
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition MotorType
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition CurrentLimit
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition LastCnt0
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition LastCnt100
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition TimeToPos
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition Current
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition AiCloseCnts
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition AiOpenCnts
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition PwrLostMoving
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition PermRunTime
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition PermOpenTime
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition PermCloseTime
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition PermCycleCount
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition PermPowerCycles
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition PermMovements
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// ProductType, RunMode and DeviceTag end the unprefixed names that also appear with an Rpu
        /// prefix. Here they return 65535, against 45000, 45001 and 44077 in the Rpu set.
        /// </summary>
        public RegisterDefinition ProductType
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition RunMode
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition DeviceTag
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        public RegisterDefinition ControlMethod
        {
            get { return new RegisterDefinition(65535, 1); }
        }

        /// <summary>
        /// Opens the Rpu-prefixed set, written one property per line. Its first arguments rise
        /// strictly down the file, from 44009 here to 45001 at RpuRunMode, so no two Rpu properties
        /// share a number and a new entry can be placed by its value. The first three take the
        /// consecutive numbers 44009, 44010 and 44011.
        /// </summary>
        public RegisterDefinition RpuResetErrCodes { get { return new RegisterDefinition(44009, 1); } }
        public RegisterDefinition RpuDiagnosticFaultFlags { get { return new RegisterDefinition(44010, 1); } }
        public RegisterDefinition RpuDigitalStatus { get { return new RegisterDefinition(44011, 1); } }
        /// <summary>
        /// From here the first argument advances by two per property, 44012, 44014, 44016 and
        /// 44018, so the odd number after each one is not assigned to any property in this class.
        /// The second argument stays 1 throughout.
        /// </summary>
        public RegisterDefinition RpuTotalRunningTime { get { return new RegisterDefinition(44012, 1); } }
        public RegisterDefinition RpuNumPowerCycles { get { return new RegisterDefinition(44014, 1); } }
        public RegisterDefinition RpuNumBackupOps { get { return new RegisterDefinition(44016, 1); } }
        public RegisterDefinition RpuVoltage { get { return new RegisterDefinition(44018, 1); } }
        /// <summary>
        /// After a jump from 44018, the two test properties sit on adjacent numbers, 44037 and
        /// 44038. Like every other property, both pass 1 as the second argument.
        /// </summary>
        public RegisterDefinition RpuTestRegister16 { get { return new RegisterDefinition(44037, 1); } }
        public RegisterDefinition RpuTestRegister32 { get { return new RegisterDefinition(44038, 1); } }
        /// <summary>
        /// RpuSingleLatchLossPos and RpuPowerLossDetectTmo take 44040 and 44041, and no property
        /// here uses 44039.
        /// </summary>
        public RegisterDefinition RpuSingleLatchLossPos { get { return new RegisterDefinition(44040, 1); } }
        public RegisterDefinition RpuPowerLossDetectTmo { get { return new RegisterDefinition(44041, 1); } }
        /// <summary>
        /// RpuAddress through RpuEndianess take five consecutive numbers, 44071 to 44075.
        /// RpuDeviceTag follows at 44077, leaving 44076 unused.
        /// </summary>
        public RegisterDefinition RpuAddress { get { return new RegisterDefinition(44071, 1); } }
        public RegisterDefinition RpuBaudRate { get { return new RegisterDefinition(44072, 1); } }
        public RegisterDefinition RpuParity { get { return new RegisterDefinition(44073, 1); } }
        public RegisterDefinition RpuStopBits { get { return new RegisterDefinition(44074, 1); } }
        public RegisterDefinition RpuEndianess { get { return new RegisterDefinition(44075, 1); } }
        public RegisterDefinition RpuDeviceTag { get { return new RegisterDefinition(44077, 1); } }
        /// <summary>
        /// RpuPcbSerialNum at 44111 and RpuPcbRevision at 44113 step by two. The revision group
        /// after them has no gaps: flash major, minor, mod and build take 44115 to 44118, and boot
        /// major, minor, mod and build take 44119 to 44122. Boot field k, counted from 0 for Major
        /// to 3 for Build, is therefore 44119 + k. For example, RpuBootModRev is 44119 + 2 = 44121.
        /// </summary>
        public RegisterDefinition RpuPcbSerialNum { get { return new RegisterDefinition(44111, 1); } }
        public RegisterDefinition RpuPcbRevision { get { return new RegisterDefinition(44113, 1); } }
        public RegisterDefinition RpuFlashMajorRev { get { return new RegisterDefinition(44115, 1); } }
        public RegisterDefinition RpuFlashMinorRev { get { return new RegisterDefinition(44116, 1); } }
        public RegisterDefinition RpuFlashModRev { get { return new RegisterDefinition(44117, 1); } }
        public RegisterDefinition RpuFlashBuildRev { get { return new RegisterDefinition(44118, 1); } }
        public RegisterDefinition RpuBootMajorRev { get { return new RegisterDefinition(44119, 1); } }
        public RegisterDefinition RpuBootMinorRev { get { return new RegisterDefinition(44120, 1); } }
        public RegisterDefinition RpuBootModRev { get { return new RegisterDefinition(44121, 1); } }
        public RegisterDefinition RpuBootBuildRev { get { return new RegisterDefinition(44122, 1); } }
        /// <summary>
        /// The two date properties step by two, taking 44123 and 44125, with 44124 unused here.
        /// </summary>
        public RegisterDefinition RpuPcbTestDate { get { return new RegisterDefinition(44123, 1); } }
        public RegisterDefinition RpuAssemCompleteDate { get { return new RegisterDefinition(44125, 1); } }
        /// <summary>
        /// RpuResetDefaults and RpuResetStatistics take the adjacent numbers 44148 and 44149. These
        /// are the last values before the jump to the 44500s.
        /// </summary>
        public RegisterDefinition RpuResetDefaults { get { return new RegisterDefinition(44148, 1); } }
        public RegisterDefinition RpuResetStatistics { get { return new RegisterDefinition(44149, 1); } }

        /// <summary>
        /// Ten temperature-band properties are spaced by two, from 44501 to 44519. Counting band i
        /// from 0 at RpuTimeTempDivBelowNeg40, its number is 44501 + 2i. For example,
        /// RpuTimeTempDiv50 is band 6 and gives 44501 + 12 = 44513, and RpuTimeTempDivAbove80 is
        /// band 9 and gives 44519.
        /// </summary>
        public RegisterDefinition RpuTimeTempDivBelowNeg40 { get { return new RegisterDefinition(44501, 1); } }
        public RegisterDefinition RpuTimeTempDivNeg30 { get { return new RegisterDefinition(44503, 1); } }
        public RegisterDefinition RpuTimeTempDivNeg20 { get { return new RegisterDefinition(44505, 1); } }
        public RegisterDefinition RpuTimeTempDivNeg10 { get { return new RegisterDefinition(44507, 1); } }
        public RegisterDefinition RpuTimeTempDivNeg10To40 { get { return new RegisterDefinition(44509, 1); } }
        public RegisterDefinition RpuTimeTempDiv40 { get { return new RegisterDefinition(44511, 1); } }
        public RegisterDefinition RpuTimeTempDiv50 { get { return new RegisterDefinition(44513, 1); } }
        public RegisterDefinition RpuTimeTempDiv60 { get { return new RegisterDefinition(44515, 1); } }
        public RegisterDefinition RpuTimeTempDiv70 { get { return new RegisterDefinition(44517, 1); } }
        public RegisterDefinition RpuTimeTempDivAbove80 { get { return new RegisterDefinition(44519, 1); } }
        /// <summary>
        /// RpuLastMoveIndex at 44521 is the only number between the temperature bands, which end at
        /// 44519, and the history entries, which start at 44522.
        /// </summary>
        public RegisterDefinition RpuLastMoveIndex { get { return new RegisterDefinition(44521, 1); } }
        /// <summary>
        /// The five history entries each take four consecutive numbers, in the order max current,
        /// average current, duration and temperature. Entry n, from 1 to 5, starts at 44522 + 4(n −
        /// 1). For n = 3 that gives 44530 for RpuHistMaxCurrent3, and RpuHistTemperature3 is 44530
        /// + 3 = 44533. Entry 5 ends at 44541, and the lifetime properties take 44542 onward, so a
        /// sixth entry in this pattern would overlap them.
        /// </summary>
        public RegisterDefinition RpuHistMaxCurrent1 { get { return new RegisterDefinition(44522, 1); } }
        public RegisterDefinition RpuHistAvgCurrent1 { get { return new RegisterDefinition(44523, 1); } }
        public RegisterDefinition RpuHistDuration1 { get { return new RegisterDefinition(44524, 1); } }
        public RegisterDefinition RpuHistTemperature1 { get { return new RegisterDefinition(44525, 1); } }
        public RegisterDefinition RpuHistMaxCurrent2 { get { return new RegisterDefinition(44526, 1); } }
        public RegisterDefinition RpuHistAvgCurrent2 { get { return new RegisterDefinition(44527, 1); } }
        public RegisterDefinition RpuHistDuration2 { get { return new RegisterDefinition(44528, 1); } }
        public RegisterDefinition RpuHistTemperature2 { get { return new RegisterDefinition(44529, 1); } }
        public RegisterDefinition RpuHistMaxCurrent3 { get { return new RegisterDefinition(44530, 1); } }
        public RegisterDefinition RpuHistAvgCurrent3 { get { return new RegisterDefinition(44531, 1); } }
        public RegisterDefinition RpuHistDuration3 { get { return new RegisterDefinition(44532, 1); } }
        public RegisterDefinition RpuHistTemperature3 { get { return new RegisterDefinition(44533, 1); } }
        public RegisterDefinition RpuHistMaxCurrent4 { get { return new RegisterDefinition(44534, 1); } }
        public RegisterDefinition RpuHistAvgCurrent4 { get { return new RegisterDefinition(44535, 1); } }
        public RegisterDefinition RpuHistDuration4 { get { return new RegisterDefinition(44536, 1); } }
        public RegisterDefinition RpuHistTemperature4 { get { return new RegisterDefinition(44537, 1); } }
        public RegisterDefinition RpuHistMaxCurrent5 { get { return new RegisterDefinition(44538, 1); } }
        public RegisterDefinition RpuHistAvgCurrent5 { get { return new RegisterDefinition(44539, 1); } }
        public RegisterDefinition RpuHistDuration5 { get { return new RegisterDefinition(44540, 1); } }
        public RegisterDefinition RpuHistTemperature5 { get { return new RegisterDefinition(44541, 1); } }
        /// <summary>
        /// The five lifetime values run with no gaps from 44542 to 44546, directly after
        /// RpuHistTemperature5 at 44541.
        /// </summary>
        public RegisterDefinition RpuLifetimeMaxCurrent { get { return new RegisterDefinition(44542, 1); } }
        public RegisterDefinition RpuLifetimeAvgCurrent { get { return new RegisterDefinition(44543, 1); } }
        public RegisterDefinition RpuLifetimeMaxDuration { get { return new RegisterDefinition(44544, 1); } }
        public RegisterDefinition RpuLifetimeAvgDuration { get { return new RegisterDefinition(44545, 1); } }
        public RegisterDefinition RpuLifetimeAvgTemperature { get { return new RegisterDefinition(44546, 1); } }

        /// <summary>
        /// The four Nr properties step by two: 44547, 44549, 44551 and 44553. This is the same
        /// spacing used by RpuTotalRunningTime and RpuNumPowerCycles near the top of the Rpu set.
        /// </summary>
        public RegisterDefinition RpuNrTotalRunningTime { get { return new RegisterDefinition(44547, 1); } }
        public RegisterDefinition RpuNrNumPowerCycles { get { return new RegisterDefinition(44549, 1); } }
        public RegisterDefinition RpuNrNumFullPowerCycles { get { return new RegisterDefinition(44551, 1); } }
        public RegisterDefinition RpuNrNumMovements { get { return new RegisterDefinition(44553, 1); } }

        /// <summary>
        /// From RpuCap1Voltage at 44555 to RpuInternalDiagnostic at 44581, each property takes the
        /// next number with no gap, 27 properties in all. Inserting one in the middle does not
        /// renumber the others; each literal must be edited in its own getter. The number 44554,
        /// between this block and RpuNrNumMovements, is not used here.
        /// </summary>
        public RegisterDefinition RpuCap1Voltage { get { return new RegisterDefinition(44555, 1); } }
        public RegisterDefinition RpuCap2Voltage { get { return new RegisterDefinition(44556, 1); } }
        public RegisterDefinition RpuCap3Voltage { get { return new RegisterDefinition(44557, 1); } }
        public RegisterDefinition RpuOutVoltage { get { return new RegisterDefinition(44558, 1); } }
        public RegisterDefinition RpuBoardTemp { get { return new RegisterDefinition(44559, 1); } }
        public RegisterDefinition RpuLoadCurrent { get { return new RegisterDefinition(44560, 1); } }
        public RegisterDefinition RpuCapEsrPer { get { return new RegisterDefinition(44561, 1); } }
        public RegisterDefinition RpuVcapDac { get { return new RegisterDefinition(44562, 1); } }
        public RegisterDefinition RpuCapShuntVoltage { get { return new RegisterDefinition(44563, 1); } }
        public RegisterDefinition RpuLtcControlReg { get { return new RegisterDefinition(44564, 1); } }
        public RegisterDefinition RpuNumCaps { get { return new RegisterDefinition(44565, 1); } }
        public RegisterDefinition RpuLtcChargerStatus { get { return new RegisterDefinition(44566, 1); } }
        public RegisterDefinition RpuLtcMonitorStatus { get { return new RegisterDefinition(44567, 1); } }
        public RegisterDefinition RpuLtcActiveAlarms { get { return new RegisterDefinition(44568, 1); } }
        public RegisterDefinition RpuMeasStackCap { get { return new RegisterDefinition(44569, 1); } }
        public RegisterDefinition RpuMeasStackEsr { get { return new RegisterDefinition(44570, 1); } }
        /// <summary>
        /// RpuLtcCap1Voltage to RpuLtcCap3Voltage use 44571 to 44573, which are separate from
        /// RpuCap1Voltage to RpuCap3Voltage at 44555 to 44557. Cap k is 44570 + k in the Ltc group
        /// and 44554 + k in the earlier one, so cap 2 gives 44572 and 44556.
        /// </summary>
        public RegisterDefinition RpuLtcCap1Voltage { get { return new RegisterDefinition(44571, 1); } }
        public RegisterDefinition RpuLtcCap2Voltage { get { return new RegisterDefinition(44572, 1); } }
        public RegisterDefinition RpuLtcCap3Voltage { get { return new RegisterDefinition(44573, 1); } }
        public RegisterDefinition RpuMeasGpiPinVoltage { get { return new RegisterDefinition(44574, 1); } }
        public RegisterDefinition RpuMeasVinVoltage { get { return new RegisterDefinition(44575, 1); } }
        public RegisterDefinition RpuMeasVcapVoltage { get { return new RegisterDefinition(44576, 1); } }
        public RegisterDefinition RpuMeasVoutVoltage { get { return new RegisterDefinition(44577, 1); } }
        public RegisterDefinition RpuMeasIinCurrent { get { return new RegisterDefinition(44578, 1); } }
        public RegisterDefinition RpuMeasIchgCurrent { get { return new RegisterDefinition(44579, 1); } }
        public RegisterDefinition RpuMeasDieTemp { get { return new RegisterDefinition(44580, 1); } }
        public RegisterDefinition RpuInternalDiagnostic { get { return new RegisterDefinition(44581, 1); } }

        /// <summary>
        /// RpuProductType and RpuRunMode jump to 45000 and 45001, the highest numbers in the class,
        /// skipping everything after 44581. Their unprefixed counterparts, ProductType and RunMode,
        /// return 65535.
        /// </summary>
        public RegisterDefinition RpuProductType { get { return new RegisterDefinition(45000, 1); } }
        public RegisterDefinition RpuRunMode { get { return new RegisterDefinition(45001, 1); } }
    }
}
