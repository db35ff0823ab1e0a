using EasyDrive.Gen2Service.Properties;
using System.Collections.Generic;

namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// Class to represent alerts from the device.
    /// </summary>
    public class Alert
    {
        /// <summary>
        /// Enumeration to set the alert level
        /// </summary>
        public enum AlertLevelEnum
        {
            /// <summary>
            /// The actuator has no alerts
            /// </summary>
            None,

            /// <summary>
            /// Informational alerts indicate a status that is normal.
            /// </summary>
            Informational,

            /// <summary>
            /// Alerts related to the current status of the device
            /// </summary>
            Status,

            /// <summary>
            /// Caution level alerts indicate some device functionality may
            /// not be consistent with the current configuration.
            /// </summary>
            Caution,

            /// <summary>
            /// Warning level alerts often imply the device is in a fail-safe
            /// mode and operating at reduced performance while more critical
            /// alerts are present.
            /// </summary>
            Warning
        };

        /// <summary>
        /// Rank of the alert. The rank is used to determine which alert should be
        /// the first alert shown to the end user.
        /// </summary>
        public int Rank { get; set; }

        /// <summary>
        /// A description for the alert
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Tool Tip shown to users who mouse over the alert
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// Provides a classification for the level of concern each alert presents to the system
        /// </summary>
        public AlertLevelEnum AlertLevel { get; set; }

        /// <summary>
        /// Determines whether the condition that generated the alert is
        /// considered a status condition versus an actual alert condition.
        /// Used by EasyDrive to suppress some value displays.
        /// 
        /// True if the alert is informational, false if it presents a concern to the user.
        /// </summary>
        public bool Informational { get; set; }

        /// <summary>
        /// Determines whether an alert can be cleared (i.e. after being logged) within the DCI
        /// </summary>
        public bool Clearable { get; set; }

        /// <summary>
        /// Determines whether or not the alert is displayed as Active when the bit in the Alert Word is FALSE
        /// </summary>
        public bool IsInverted { get; set; }

        #region "instances"
        /// <summary>
        /// Returned to Defaults Alert
        /// </summary>
        public static Alert ReturnedToDefaults = new Alert()
            {
                AlertLevel = AlertLevelEnum.Warning,
                Description = Gen2ServiceResources.Alert_ReturnedToDefaults_Returned_to_Defaults,
                Rank = 2,
                Clearable = true
            };

        /// <summary>
        /// Motor Stall Alert
        /// </summary>
        public static Alert MotorStall = new Alert()
        {
            AlertLevel = AlertLevelEnum.Warning,
            Description = Gen2ServiceResources.Alert_MotorStall_Motor_Stall,
            Rank = 3
         };

        /// <summary>
        /// Position Override Alert
        /// </summary>
        public static Alert PositionOverride = new Alert()
            {
                AlertLevel = AlertLevelEnum.Caution,
                Description = Gen2ServiceResources.Alert_PositionOverride_Position_Override,
                Rank = 5,
                Informational = true
            };

        /// <summary>
        /// System Fault Alert
        /// </summary>
        public static Alert SystemFault = new Alert()
            {
                AlertLevel = AlertLevelEnum.Warning,
                Description = Gen2ServiceResources.Alert_SystemFault_System_Fault,
                Rank = 1,
                Clearable = true
            };

        /// <summary>
        /// Unrecoverable Memory Fault Alert
        /// </summary>
        public static Alert UnrecoverableMemoryFault = new Alert()
            {
                AlertLevel = AlertLevelEnum.Warning,
                Description = Gen2ServiceResources.Alerts_UnrecoverableMemoryFault,
                Rank = 1,
                Clearable = false
            };

        /// <summary>
        /// Analog Calibration Failure Alert
        /// </summary>
        public static Alert AnalogCalibrationFailure = new Alert()
        {
            AlertLevel = AlertLevelEnum.Caution,
            Description = Gen2ServiceResources.Alert_AnalogCalibrationFailure_Questionable_Analog_Calibration,
            ToolTip = ToolTips._420_Cal_Questionable,
            Rank = 8,
            Clearable = true
        };

        /// <summary>
        /// Span Calibration Failure Alert
        /// </summary>
        public static Alert SpanCalibrationFailure = new Alert()
            {
                AlertLevel = AlertLevelEnum.Warning,
                Description = Gen2ServiceResources.Alert_SpanCalibrationFailure_Span_Calibration_Failure,
                Rank = 6
            };

        /// <summary>
        /// Analog Span Too Small Alert
        /// </summary>
        public static Alert AnalogSpanTooSmall = new Alert()
            {
                AlertLevel = AlertLevelEnum.Warning,
                Description = Gen2ServiceResources.Alert_AnalogSpanTooSmall_Analog_Span_Too_Small,
                Rank = 4
            };

        /// <summary>
        /// Shutdown While Moving Alert
        /// </summary>
        public static Alert ShutdownWhileMoving = new Alert()
            {
                AlertLevel = AlertLevelEnum.Caution,
                Description = Gen2ServiceResources.Alert_ShutdownWhileMoving_Shutdown_While_Moving,
                Rank = 7,
                Clearable = true
            };

        /// <summary>
        /// System Calibrated Alert
        /// </summary>
        public static Alert SystemCalibrated = new Alert()
            {
                AlertLevel = AlertLevelEnum.Informational,
                Description = Gen2ServiceResources.Alert_SystemCalibrated_System_Calibrated,
                Rank = 11,
                Informational = true,
                IsInverted = true
            };

        /// <summary>
        /// Span Not Calibrated Alert
        /// </summary>
        public static Alert SpanNotCalibrated = new Alert()
        {
            AlertLevel = AlertLevelEnum.Caution,
            Description = Gen2ServiceResources.Alert_SpanNotCalibrated_Span_Not_Calibrated,
            Informational = true,
            Rank = 5
        };

        /// <summary>
        /// System Active Alert
        /// </summary>
        public static Alert SystemActive = new Alert()
            {
                AlertLevel = AlertLevelEnum.Informational,
                Description = Gen2ServiceResources.Alert_SystemActive_System_Active,
                Rank = 12,
                Informational = true
            };

        /// <summary>
        /// Input Signal Lost Alert
        /// </summary>
        public static Alert InputSignalLost = new Alert()
            {
                AlertLevel = AlertLevelEnum.Caution,
                Description = Gen2ServiceResources.Alert_InputSignalLost_Loss_of_Signal_Active,
                Rank = 9,
                Informational = true
            };

        /// <summary>
        /// Valve Is Moving Alert
        /// </summary>
        public static Alert ValveIsMoving = new Alert()
            {
                AlertLevel = AlertLevelEnum.Informational,
                Description = Gen2ServiceResources.Alert_ValveIsMoving_Valve_is_moving,
                Rank = 14,
                Informational = true
            };

        /// <summary>
        /// Rank 13 places this between SystemActive (12) and ValveIsMoving (14).
        /// </summary>
        public static Alert AnalogInputActive = new Alert()
        {
            AlertLevel = AlertLevelEnum.Informational,
            Description = EasyDrive.Gen2Service.Properties.Gen2ServiceResources.Alert_AnalogInputActive_Analog_Input_Active,
            Rank = 13,
            Informational = true
        };

        /// <summary>
        /// Rank 10 is shared with RpuProvidingPower.
        /// </summary>
        public static Alert StartupCalibrationActive = new Alert()
        {
            AlertLevel = AlertLevelEnum.Informational,
            Description = EasyDrive.Gen2Service.Properties.Gen2ServiceResources.Alert_StartupCalibrationActive_Startup_Calibration_Active,
            Rank = 10,
            Informational = true
        };

        /// <summary>
        /// Rank 4 is shared with AnalogSpanTooSmall, and this class sets no order between entries
        /// of equal rank.
        /// </summary>
        public static Alert SpeedMeasurementFaultActive = new Alert()
        {
            AlertLevel = AlertLevelEnum.Warning
            ,Clearable = true
            ,Description = Gen2ServiceResources.Alert_SpeedMeasurementFaultActive_Speed_Measurement_Fault
            ,Rank = 4
        };

        /// <summary>
        /// Rank 5 is shared with PositionOverride, SpanNotCalibrated and RpuReplacementWarning, so
        /// rank alone does not order these four.
        /// </summary>
        public static Alert OverspeedConditionFaultActive = new Alert()
        {
            AlertLevel = AlertLevelEnum.Caution
            ,Clearable = true
            ,Description = Gen2ServiceResources.Alert_OverspeedConditionFaultActive_Motor_Overspeed_Detected
            ,Rank = 5
        };

        /// <summary>
        /// The level is Informational but the flag stays false, so the flag does not suppress it.
        /// Rank 16 is the highest value in this class.
        /// </summary>
        public static Alert RecoverableNvMemoryFaultActive = new Alert()
        {
            AlertLevel = AlertLevelEnum.Informational
            ,Clearable = true
            ,Description = Gen2ServiceResources.Alert_RecoverableNvMemoryFaultActive_Recovered_From_Memory_Fault
            ,Rank = 16
        };
        
        /// <summary>
        /// Only the level is Informational. The Informational flag keeps its default of false, so
        /// code that reads the flag treats this as a concern rather than a status condition. It
        /// cannot be cleared.
        /// </summary>
        public static Alert CommunicationsTimeoutFaultActive = new Alert()
        {
            AlertLevel = AlertLevelEnum.Informational
            ,Description = Gen2ServiceResources.Alert_CommunicationsTimeoutFaultActive_Communications_Timeout
            ,Rank = 8
        };

        /// <summary>
        /// Both the level and the flag mark this as informational, and it is also clearable. Rank
        /// 15 puts it just after ValveIsMoving (14).
        /// </summary>
        public static Alert MotorOverspeedCoastConditionActive = new Alert()
        {
            AlertLevel = AlertLevelEnum.Informational
            ,Informational = true
            ,Clearable = true
            ,Description  = Gen2ServiceResources.Alert_MotorOverspeedCoastConditionActive_Motor_Overspeed
            ,Rank = 15
        };
        #endregion

        #region RPU Alerts

        /// <summary>
        /// Uses the actuator's resource string, so its Description and ToString text equal those of
        /// ReturnedToDefaults. Only the rank (8 against 2) and the reference set the two apart.
        /// </summary>
        public static Alert RpuReturnedToDefaults = new Alert()
        {
            AlertLevel = AlertLevelEnum.Warning,
            Description = Gen2ServiceResources.Alert_ReturnedToDefaults_Returned_to_Defaults,
            Rank = 8,
            Clearable = true
        };

        /// <summary>
        /// Level, description, rank and Clearable all match SystemFault, so the two differ only by
        /// reference. Code that must tell the actuator's fault from the backup unit's has to
        /// compare instances, not Description or ToString output.
        /// </summary>
        public static Alert RpuSystemFault = new Alert()
        {
            AlertLevel = AlertLevelEnum.Warning,
            Description = Gen2ServiceResources.Alert_SystemFault_System_Fault,
            Rank = 1,
            Clearable = true
        };

        /// <summary>
        /// Writing Clearable = false only repeats the bool default. Like UnrecoverableMemoryFault
        /// on the actuator side, this memory fault is not clearable.
        /// </summary>
        public static Alert RpuNonRecoverableNvMemoryFaultActive = new Alert()
        {
            AlertLevel = AlertLevelEnum.Warning
            ,Clearable = false
            ,Description = EasyDrive.Gen2Service.Properties.RpuServiceResources.Alert_RpuNonRecoverableMemoryFault_Non_recoverable_Memory_Fault
            ,Rank = 6
        };

        /// <summary>
        /// Rank 12 is shared with SystemActive. The flag is set, so this counts as a status
        /// condition.
        /// </summary>
        public static Alert RpuOperatingNormally = new Alert()
        {
            AlertLevel = AlertLevelEnum.Informational,
            Description = EasyDrive.Gen2Service.Properties.RpuServiceResources.Alert_RpuOperatingNormally_Monitoring_For_Power_Loss,
            Rank = 12,
            Informational = true
        };

        /// <summary>
        /// Status is used only here and in RpuProvidingPower. Both also set the Informational flag.
        /// </summary>
        public static Alert RpuCharging = new Alert()
        {
            AlertLevel = AlertLevelEnum.Status,
            Description = EasyDrive.Gen2Service.Properties.RpuServiceResources.Alert_RpuCharging_Charging_RPU,
            Rank = 11,
            Informational = true
        };

        /// <summary>
        /// Rank 10 is shared with StartupCalibrationActive.
        /// </summary>
        public static Alert RpuProvidingPower = new Alert()
        {
            AlertLevel = AlertLevelEnum.Status,
            Description = EasyDrive.Gen2Service.Properties.RpuServiceResources.Alert_RpuProvidingPower_Providing_Backup_Power,
            Rank = 10,
            Informational = true
        };

        /// <summary>
        /// Informational = false repeats the default. Clearable is not set, so this warning is not
        /// clearable.
        /// </summary>
        public static Alert RpuReplacementWarning = new Alert()
        {
            AlertLevel = AlertLevelEnum.Warning,
            Description = EasyDrive.Gen2Service.Properties.RpuServiceResources.Alert_RpuReplacementWarning_Replace_RPU,
            Rank = 5,
            Informational = false
        };

        /// <summary>
        /// Both explicit false values repeat the defaults, leaving this warning non-clearable and
        /// counted as a concern.
        /// </summary>
        public static Alert RpuNonFunctional = new Alert()
        {
            AlertLevel = AlertLevelEnum.Warning,
            Clearable = false,
            Description = EasyDrive.Gen2Service.Properties.RpuServiceResources.Alert_RpuNonFunctional_RPU_Non_functional,
            Rank = 4,
            Informational = false
        };

        /// <summary>
        /// The level is Caution but the flag marks it as status, the same pairing used by
        /// PositionOverride and InputSignalLost.
        /// </summary>
        public static Alert RpuDisabled = new Alert()
        {
            AlertLevel = AlertLevelEnum.Caution,
            Description = EasyDrive.Gen2Service.Properties.RpuServiceResources.Alert_RpuDisabled_RPU_Disabled,
            Rank = 9,
            Informational = true                        
        };

        /// <summary>
        /// C# runs static field initializers in textual order, so every instance has to stay
        /// declared above KnownAlerts; one moved below it would go into the list as null.
        /// KnownAlerts holds these same objects and their setters are public, so changing a
        /// property on one of them also changes the list entry.
        /// </summary>
        public static Alert RpuOverCurrentProtectionActive = new Alert()
        {
            AlertLevel = AlertLevelEnum.Warning,
            Description = EasyDrive.Gen2Service.Properties.RpuServiceResources.Alert_RpuOverCurrentProtectionActive_Over_Current_Detected,
            Clearable = true,
            Rank = 3,
            Informational = false
        };

        #endregion

        /// <summary>
        /// List of all known alerts with localized descriptions
        /// </summary>
        public static readonly List<Alert> KnownAlerts = new List<Alert>
            (
                new Alert[]
                {
                    StartupCalibrationActive,
                    AnalogInputActive,
                    ValveIsMoving,
                    InputSignalLost,
                    SystemActive,
                    SpanNotCalibrated,
                    SystemCalibrated,
                    ShutdownWhileMoving,
                    UnrecoverableMemoryFault,
                    AnalogSpanTooSmall,
                    SpanCalibrationFailure,
                    AnalogCalibrationFailure,
                    SystemFault,
                    PositionOverride,
                    MotorStall,
                    ReturnedToDefaults,
                    SpeedMeasurementFaultActive,
                    OverspeedConditionFaultActive,
                    RecoverableNvMemoryFaultActive,
                    CommunicationsTimeoutFaultActive,
                    MotorOverspeedCoastConditionActive,
                    RpuOverCurrentProtectionActive,
                    RpuDisabled,
                    RpuNonFunctional,
                    RpuReplacementWarning,
                    RpuProvidingPower,
                    RpuCharging,
                    RpuOperatingNormally,
                    RpuNonRecoverableNvMemoryFaultActive,
                    RpuSystemFault,
                    RpuReturnedToDefaults
                }
            );

        /// <summary>
        /// String representation of the his object, used by the WPF GUI
        /// </summary>
        public override string ToString()
        {
            // A null Description is formatted as an empty string, giving "Alert: " with nothing
            // after it. A Description of "Motor Stall" would give "Alert: Motor Stall".
            return string.Format("Alert: {0}", this.Description);
        }
    }
}
