using System.Collections;
using System.Collections.Generic;
using EasyDrive.Gen2Service.Services;

namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// Decodes the actuator's 16-bit diagnostic flags word. Bit n of the word corresponds to entry
    /// n of _alertList, and the bool properties read the raw bits directly.
    /// </summary>
    public class AlertStatuses
    {
        /// <summary>
        /// A zero word leaves every bit clear, so ActiveAlerts starts empty.
        /// </summary>
        public AlertStatuses() : this(0, Gen.Unknown)
        {
        }

        /// <summary>
        /// The code gives one bit map, which both generations use.
        /// </summary>
        public AlertStatuses(ushort flags, Gen gen)
        {
            ActiveAlerts = new List<Alert>();
            _alertActiveFlags = new BitArray(new int[] { flags });

            for (var i = 0; i < _alertList.Count; i++)
            {
                if (_alertActiveFlags[i])
                    ActiveAlerts.Add(_alertList[i]);
            }
        }

        /// <summary>
        /// The position in this list is the bit number. The code does not give the bit map; as
        /// with the RPU, whose alerts Alert.cs declares from its highest bit down, the first sixteen
        /// actuator alerts in Alert.cs are taken from bit 15 (ReturnedToDefaults) down to bit 0
        /// (StartupCalibrationActive). The alerts declared after those have no bit.
        /// </summary>
        private static readonly List<Alert> _alertList = new List<Alert> { Alert.StartupCalibrationActive, Alert.AnalogInputActive, Alert.ValveIsMoving, Alert.InputSignalLost, Alert.SystemActive, Alert.SpanNotCalibrated, Alert.SystemCalibrated, Alert.ShutdownWhileMoving, Alert.AnalogSpanTooSmall, Alert.SpanCalibrationFailure, Alert.AnalogCalibrationFailure, Alert.UnrecoverableMemoryFault, Alert.SystemFault, Alert.PositionOverride, Alert.MotorStall, Alert.ReturnedToDefaults };

        public List<Alert> ActiveAlerts;
        private readonly BitArray _alertActiveFlags;

        public bool ValveSpanCalibratedIsActive { get { return _alertActiveFlags[6]; } }

        public bool AnalogSpanCalibrationOutOfRangeFaultIsActive { get { return _alertActiveFlags[8]; } }

        public bool AnalogInputCalibrationOutOfRangeFaultIsActive { get { return _alertActiveFlags[10]; } }
    }
}
