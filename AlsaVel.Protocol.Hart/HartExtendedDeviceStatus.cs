/*
 * Wraps the extended device status byte so callers can test named conditions without bit
 * arithmetic. The value is fixed at construction, either as a raw byte or as the bitwise OR of
 * ExtendedDeviceStatus values, and every getter reads it by ANDing with one flag's ByteValue.
 * ByteValue hands back the stored byte, which can be passed to the byte constructor to get a
 * wrapper reporting the same flags.
 */
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    public class HartExtendedDeviceStatus
    {
        private readonly byte _extendedDeviceStatus;

        public HartExtendedDeviceStatus(byte extendedDeviceStatus)
        {
            _extendedDeviceStatus = extendedDeviceStatus;
        }
        /// <summary>
        /// Folds from a seed of 0, so passing no flags gives the same result as the byte
        /// constructor with 0.
        /// </summary>
        public HartExtendedDeviceStatus(params ExtendedDeviceStatus[] extendedDeviceStatusValues)
        {
              _extendedDeviceStatus = extendedDeviceStatusValues.Aggregate((byte)0, (current, t) => (byte)(current | t.ByteValue()));
        }
        public HartExtendedDeviceStatus(ExtendedDeviceStatus extendedDeviceStatus)
        {
            _extendedDeviceStatus = extendedDeviceStatus.ByteValue();
        }

        public byte ByteValue()
        {
              return _extendedDeviceStatus;
        }

        /// <summary>
        /// True for any nonzero byte, including bits that none of the named getters below inspect.
        /// </summary>
        public bool HasExtendedDeviceStatus
        {
            get
            {
                return _extendedDeviceStatus != (byte) 0;
            }
        }

        /// <summary>
        /// True when any bit of the MaintenanceRequired flag's byte is present; the remaining
        /// getters repeat this test with their own flag.
        /// </summary>
        public bool MaintenanceRequired
        {
            get
            {
                return (_extendedDeviceStatus & ExtendedDeviceStatus.MaintenanceRequired.ByteValue()) != 0;
            }
        }

        public bool DeviceVariableAlert
        {
            get
            {
                return (_extendedDeviceStatus & ExtendedDeviceStatus.DeviceVariableAlert.ByteValue()) != 0;
            }
        }

        public bool CriticalPowerFailure
        {
            get
            {
                return (_extendedDeviceStatus & ExtendedDeviceStatus.CriticalPowerFailure.ByteValue()) != 0;
            }
        }

        public bool Failure
        {
            get
            {
                return (_extendedDeviceStatus & ExtendedDeviceStatus.Failure.ByteValue()) != 0;
            }
        }

        public bool OutOfSpecification
        {
            get
            {
                return (_extendedDeviceStatus & ExtendedDeviceStatus.OutOfSpecification.ByteValue()) != 0;
            }
        }

        public bool FunctionCheck
        {
            get
            {
                return (_extendedDeviceStatus & ExtendedDeviceStatus.FunctionCheck.ByteValue()) != 0;
            }
        }
    }
}
