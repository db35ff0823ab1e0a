/*
 * Decodes a 16-bit RPU flag word. The constructor expands the flags into a BitArray, walks
 * _rpuAlertList by bit position, and adds to ActiveAlerts each alert whose bit is set and whose
 * Description is non-empty. The boolean properties read single bits directly and skip that
 * Description check.
 */
using System.Collections;
using System.Collections.Generic;

namespace EasyDrive.Gen2Service.Utils
{
	public class RpuAlertStatuses
    {
        /// <summary>
        /// Flags 0 sets no bit, so ActiveAlerts starts empty.
        /// </summary>
        public RpuAlertStatuses() : this(0)
        {
        }
        public RpuAlertStatuses(ushort flags)
        {
            ActiveAlerts = new List<Alert>();
            // The ushort widens to one int, which gives 32 bits; bits 16 to 31 are always false.
            _alertActiveFlags = new BitArray(new int[] { flags });

            // For flags 0x0021, bits 0 and 5 are set, which adds RpuOverCurrentProtectionActive
            // and then RpuProvidingPower.
            for (var i = 0; i < _rpuAlertList.Count && i < _alertActiveFlags.Length; i++)
            {
                if (_alertActiveFlags[i] && !string.IsNullOrEmpty(_rpuAlertList[i].Description))
                    ActiveAlerts.Add(_rpuAlertList[i]);
            }
        }

        /// <summary>
        /// List index equals bit number. The new Alert() entries hold positions 1, 9 to 11, 13 and
        /// 14, so the later alerts keep their bit numbers.
        /// </summary>
        private static readonly List<Alert> _rpuAlertList = new List<Alert> { Alert.RpuOverCurrentProtectionActive, new Alert(), Alert.RpuDisabled, Alert.RpuNonFunctional, Alert.RpuReplacementWarning, Alert.RpuProvidingPower, Alert.RpuCharging, Alert.RpuOperatingNormally, Alert.RpuNonRecoverableNvMemoryFaultActive, new Alert(), new Alert(), new Alert(), Alert.RpuSystemFault, new Alert(), new Alert(), Alert.RpuReturnedToDefaults };

        public List<Alert> ActiveAlerts;
        private readonly BitArray _alertActiveFlags;

        public int ActiveCount
        {
            get { return ActiveAlerts.Count; }
        }

        public bool OvercurrentProtectionIsActive { get { return _alertActiveFlags[0]; } }

        public bool RpuIsDisabled { get { return _alertActiveFlags[2]; } }

        public bool RpuIsNonFunctional { get { return _alertActiveFlags[3]; } }

        public bool ReplacementWarning { get { return _alertActiveFlags[4]; } }

        public bool RpuIsProvidingPower { get { return _alertActiveFlags[5]; } }

        public bool RpuIsCharging { get { return _alertActiveFlags[6]; } }

        public bool RpuIsOperatingNormally { get { return _alertActiveFlags[7]; } }

        public bool NonVolatileMemoryFaultIsActive { get { return _alertActiveFlags[8]; } }

        public bool SystemOrWatchdogFaultIsActive { get { return _alertActiveFlags[12]; } }

        public bool RestoredDefaultSettings { get { return _alertActiveFlags[15]; } }
    }
}
