/*
 * Represents the field device status byte as an unchanging value plus a set of boolean views on
 * it. Construction either keeps a raw byte or ORs FieldDeviceStatus members into one byte, and
 * ByteValue returns that byte. Each property masks the byte with one FieldDeviceStatus member's
 * ByteValue, so reading several flags never alters the stored value.
 */
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    public class HartFieldDeviceStatus
    {
        private readonly byte _fieldDeviceStatus;
        public HartFieldDeviceStatus(byte fieldDeviceStatus)
        {
            _fieldDeviceStatus = fieldDeviceStatus;
        }
        /// <summary>
        /// Combining is order-independent and duplicates add nothing; for example DeviceMalfunction
        /// and ColdStart together yield the OR of both members' bytes, and an empty argument list
        /// yields 0.
        /// </summary>
        public HartFieldDeviceStatus(params FieldDeviceStatus[] fieldDeviceStatuses)
        {
              _fieldDeviceStatus = fieldDeviceStatuses.Aggregate((byte)0, (current, t) => (byte)(current | t.ByteValue()));
        }
        public HartFieldDeviceStatus(FieldDeviceStatus fieldDeviceStatus)
        {
            _fieldDeviceStatus = fieldDeviceStatus.ByteValue();
        }

        public byte ByteValue()
        {
              return _fieldDeviceStatus;
        }

        /// <summary>
        /// Tests the entire byte, so it is true whenever any bit is set, whether or not a property
        /// below names that bit.
        /// </summary>
        public bool HasFieldDeviceStatus
        {
            get
            {
                  return _fieldDeviceStatus != (byte) 0;
            }
        }

        /// <summary>
        /// Each of these flag properties returns true when the stored byte shares at least one bit
        /// with its member's byte.
        /// </summary>
        public bool DeviceMalfunction
        {
            get
            {
                  return (_fieldDeviceStatus & FieldDeviceStatus.DeviceMalfunction.ByteValue()) != 0;
            }
        }

        public bool ConfigurationChanged
        {
            get
            {
                  return (_fieldDeviceStatus & FieldDeviceStatus.ConfigurationChanged.ByteValue()) != 0;
            }
        }

        public bool ColdStart
        {
            get
            {
                  return (_fieldDeviceStatus & FieldDeviceStatus.ColdStart.ByteValue()) != 0;
            }
        }

        public bool MoreStatusAvailable
        {
            get
            {
                  return (_fieldDeviceStatus & FieldDeviceStatus.MoreStatusAvailable.ByteValue()) != 0;
            }
        }

        public bool LoopCurrentFixed
        {
            get
            {
                  return (_fieldDeviceStatus & FieldDeviceStatus.LoopCurrentFixed.ByteValue()) != 0;
            }
        }

        public bool LoopCurrentSaturated
        {
            get
            {
                  return (_fieldDeviceStatus & FieldDeviceStatus.LoopCurrentSaturated.ByteValue()) != 0;
            }
        }

        public bool NonPrimaryVariableOutOfLimits
        {
            get
            {
                  return (_fieldDeviceStatus & FieldDeviceStatus.NonPrimaryVariableOutOfLimits.ByteValue()) != 0;
            }
        }

        public bool PrimaryVariableOutOfLimits
        {
            get
            {
                  return (_fieldDeviceStatus & FieldDeviceStatus.PrimaryVariableOutOfLimits.ByteValue()) != 0;
            }
        }
    }
}
