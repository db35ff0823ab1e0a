/*
 * Request whose data fields match the additional status reply. In DataField order there are six
 * device specific bytes, eight single status bytes, and then eleven more device specific bytes.
 * Each status value is set through a write-only property, which stores the wrapper's ByteValue in
 * a private byte, so the serializer only sees plain bytes.
 */
using System.Collections.Generic;
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Transmits the device specific status, operating modes, and standardized status to the host. Also transmits identification if the device status register has changed.
    /// </summary>
    public class ReadAdditionalDeviceStatusRequest : BaseRequest
    {
        /// <summary>
        /// Size 6 gives this list six bytes in the data, ahead of every single-byte field.
        /// </summary>
        [DataField(1, Size = 6)]
        public IList<byte> DeviceSpecificStatus1;

        [DataField(2)]
        private byte _extendedDeviceStatus;

        [DataField(3)]
        private byte _operatingModeCode;

        [DataField(4)]
        private byte _standardizedStatus0;

        [DataField(5)]
        private byte _standardizedStatus1;

        [DataField(6)]
        private byte _analogChannelSaturated;

        [DataField(7)]
        private byte _standardizedStatus2;

        [DataField(8)]
        private byte _standardizedStatus3;

        [DataField(9)]
        private byte _analogChannelFixed;

        /// <summary>
        /// Last field: the data is 6 + 8 + 11 = 25 bytes long.
        /// </summary>
        [DataField(10, Size = 11)]
        public IList<byte> DeviceSpecificStatus2;

        /// <summary>
        /// Write-only: the wrapper is reduced to its byte when it is assigned, so the wrapper
        /// itself cannot be read back from this request.
        /// </summary>
        public HartExtendedDeviceStatus HartExtendedDeviceStatus
        {
            set { _extendedDeviceStatus = value.ByteValue(); }
        }

        public HartOperatingModeCode HartOperatingModeCode
        {
            set { _operatingModeCode = value.ByteValue(); }
        }

        public HartStandardizedStatus0 HartStandardizedStatus0
        {
            set { _standardizedStatus0 = value.ByteValue(); }
        }

        public HartStandardizedStatus1 HartStandardizedStatus1
        {
            set { _standardizedStatus1 = value.ByteValue(); }
        }

        public HartAnalogChannelSaturated HartAnalogChannelSaturated
        {
            set { _analogChannelSaturated = value.ByteValue(); }
        }

        public HartStandardizedStatus2 HartStandardizedStatus2
        {
            set { _standardizedStatus2 = value.ByteValue(); }
        }

        public HartStandardizedStatus3 HartStandardizedStatus3
        {
            set { _standardizedStatus3 = value.ByteValue(); }
        }

        public AnalogChannelFixed AnalogChannelFixed
        {
            set { _analogChannelFixed = value.ByteValue(); }
        }
    }
}
