/*
 * Reply to the additional status command, with the same 25-byte layout as its request. The
 * deserializer fills the lists and private bytes in DataField order. Read-only properties then
 * rebuild each typed status view from its stored byte.
 */
using System.Collections.Generic;
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Transmits the device specific status, operating modes, and standardized status to the host. Also transmits identification if the device status register has changed.
    /// </summary>
    public class ReadAdditionalDeviceStatusResponse : BaseHartResponse
    {
        /// <summary>
        /// The first six data bytes, which start right after the response code and field device
        /// status.
        /// </summary>
        [DataField(1, Size = 6)]
        public IList<byte> DeviceSpecificStatus1;

        /// <summary>
        /// Private bytes are filled by the deserializer and are only exposed through the wrapper
        /// getters below.
        /// </summary>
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
        /// Eleven trailing bytes; with a reply byte count of 27, the 2 status bytes are skipped and
        /// 25 remain for these fields.
        /// </summary>
        [DataField(10, Size = 11)]
        public IList<byte> DeviceSpecificStatus2;

        /// <summary>
        /// Each read builds a new wrapper from the stored byte, so changing a returned wrapper does
        /// not change this response.
        /// </summary>
        public HartExtendedDeviceStatus HartExtendedDeviceStatus
        {
            get { return new HartExtendedDeviceStatus(_extendedDeviceStatus); }
        }

        public HartOperatingModeCode HartOperatingModeCode
        {
            get { return new HartOperatingModeCode(_operatingModeCode); }
        }

        public HartStandardizedStatus0 HartStandardizedStatus0
        {
            get { return new HartStandardizedStatus0(_standardizedStatus0); }
        }

        public HartStandardizedStatus1 HartStandardizedStatus1
        {
            get { return new HartStandardizedStatus1(_standardizedStatus1); }
        }

        public HartAnalogChannelSaturated HartAnalogChannelSaturated
        {
            get { return new HartAnalogChannelSaturated(_analogChannelSaturated); }
        }

        public HartStandardizedStatus2 HartStandardizedStatus2
        {
            get { return new HartStandardizedStatus2(_standardizedStatus2); }
        }

        public HartStandardizedStatus3 HartStandardizedStatus3
        {
            get { return new HartStandardizedStatus3(_standardizedStatus3); }
        }

        public HartAnalogChannelFixed HartAnalogChannelFixed
        {
            get { return new HartAnalogChannelFixed(_analogChannelFixed); }
        }
    }
}
