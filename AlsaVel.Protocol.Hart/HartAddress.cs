using System.Linq;
using AlsaVel.Network;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    /// <summary>
    /// HART specific address
    /// </summary>
    public abstract class HartAddress : Address
    {
        /// <summary>
        /// Initializes a new instance of the HartAddress class.
        /// </summary>
        /// <param name="networkName">The name of the network to use to communicate with the device.</param>
        protected HartAddress(string networkName)
            : base(HartProtocol.HartProtocolName, networkName)
        {
        }
    }

    /// <summary>
    /// Represenation of a Hart device Address
    /// </summary>
    public class HartDeviceAddress
    {
        /// <summary>
        /// Bit 7 of the first address byte holds the master address in every address form.
        /// </summary>
        protected const byte MasterAddressMask = 0b10000000;
        protected const byte MasterAddressShift = 7;

        /// <summary>
        /// Bit 6 of the first address byte holds the burst mode flag.
        /// </summary>
        protected const byte BurstModeMask = 0b01000000;
        protected const byte BurstModeShift = 6;

        /// <summary>
        /// In a unique address the low six bits of the first byte are the top bits of the device
        /// type.
        /// </summary>
        protected const byte DeviceTypeMask = 0b00111111;

        /// <summary>
        /// In a polling address the low six bits hold the polling address, 0 to 63.
        /// </summary>
        protected const byte PollingAddressMask = 0b00111111;

        /// <summary>
        /// Set by the subclass constructors; the array is stored and returned as is, so changes by
        /// a caller show through.
        /// </summary>
        protected byte[] _address;
        public byte[] Address
        {
            get
            {
                return _address;
            }
        }

	    protected HartDeviceAddress()
	    {
		}

        protected HartDeviceAddress(byte[] address)
        {
            _address = address;
        }

        /// <summary>
        /// Gets the master address
        /// </summary>
        public MasterAddress MasterAddress
        {
            get
            {
                // Reads only the first byte, so this works for both the one-byte polling and
                // five-byte unique forms.
                return (MasterAddress)((_address[0] & MasterAddressMask) >> MasterAddressShift);
            }
        }

        /// <summary>
        /// Gets whether the device is in burst mode
        /// </summary>
        public bool BurstMode
        {
            get
            {
                return (((_address[0] & BurstModeMask) >> BurstModeShift) == 1);
            }
        }
    }

    /// <summary>
    /// Representation of a unique Hart device address
    /// </summary>
    public class HartUniqueDeviceAddress : HartDeviceAddress
    {
        /// <summary>
        /// Expects at least five bytes; the getters index up to byte 4.
        /// </summary>
        public HartUniqueDeviceAddress(byte[] address)
            : base(address)
        {
        }

        /// <summary>
        /// Assemble an address from it's component parts
        /// </summary>
        /// <param name="masterAddress">The master address</param>
        /// <param name="burstMode">Whether the device is in burst mode</param>
        /// <param name="deviceType">The manufacturer device type</param>
        /// <param name="deviceIdentifier">The manufacturer device identifier</param>
        public HartUniqueDeviceAddress(MasterAddress masterAddress, bool burstMode, DeviceType deviceType, UInt24 deviceIdentifier)
        {
            // Builds the five-byte form: byte 0 holds master, burst and device type high bits;
            // byte 1 the device type low byte; bytes 2 to 4 the identifier, most significant
            // first.
            var dType = new byte[2];
            var dIdent = new byte[3];

            MsbConversions.PutUInt16(dType, 0, deviceType.UInt16Value());
            MsbConversions.PutUInt24(dIdent, 0, deviceIdentifier);

            _address = new byte[5];
            // Only the low six bits of the device type high byte fit beside the master and burst
            // bits, so a type above 0x3FFF loses its top two bits.
            _address[0] = (byte)(masterAddress.ByteValue() << MasterAddressShift
                | ((burstMode) ? (1 << BurstModeShift) : 0)
                | (dType[0] & DeviceTypeMask)
            );
            _address[1] = dType[1];
            System.Array.Copy(dIdent,0,_address,2,3);
        }

        /// <summary>
        /// Gets the manufacturer device type
        /// </summary>
        public DeviceType DeviceType
        {
            get
            {
                // Clears master and burst bits so only the 14-bit device type is read.
                byte[] buff = { (byte)(_address[0] & DeviceTypeMask), _address[1] };
                return (DeviceType)(MsbConversions.GetUInt16(buff, 0));
            }
        }

        /// <summary>
        /// Gets the device id
        /// </summary>
        public uint DeviceId
        {
            get
            {
                // A leading zero byte widens the 24-bit identifier to 32 bits, most significant
                // first; bytes 0x12 0x34 0x56 give 0x123456.
                byte[] buff = { 0, _address[2], _address[3], _address[4] };
                return MsbConversions.GetUInt32(buff, 0);
            }
        }
    }

    /// <summary>
    /// Representation of a Hart device address
    /// </summary>
    public class HartBroadcastDeviceAddress : HartUniqueDeviceAddress
    {
        public HartBroadcastDeviceAddress(byte[] address)
            : base(address)
        {
        }

        /// <summary>
        /// Assemble an address with the broadcast address, 0x000000
        /// </summary>
        /// <param name="masterAddress">The master address</param>
        /// <param name="burstMode">Whether the device is in burst mode</param>
        /// <remarks>
        /// Expects the device type to be ignored and for the device identifier to be 0x000000
        /// </remarks>
        public HartBroadcastDeviceAddress(MasterAddress masterAddress, bool burstMode)
            : base(masterAddress, burstMode, 0, new UInt24(0))
        {
        }
    }

    /// <summary>
    /// Representation of a polling device address
    /// </summary>
    public class HartPollingDeviceAddress : HartDeviceAddress
    {
        /// <summary>
        /// Polling address used when none is given.
        /// </summary>
        public const byte DefaultPollingAddress = 0;

        /// <summary>
        /// Expects at least one byte; only the first is read.
        /// </summary>
        public HartPollingDeviceAddress(byte[] address)
            : base(address)
        {
        }

        /// <summary>
        /// Assemble an address from it's component pieces
        /// </summary>
        /// <param name="masterAddress">The MasterAddress</param>
        /// <param name="burstMode">Whether the device is in burst mode</param>
        /// <param name="pollingAddress">The polling address</param>
        public HartPollingDeviceAddress(MasterAddress masterAddress, bool burstMode, byte pollingAddress)
	    {
            _address = new byte[1];
		    // The polling address is OR-ed in unmasked, so values above 63 overwrite the burst or
		    // master bit; 5 with master 1 and no burst gives 0b10000101.
		    _address[0] = (byte)(masterAddress.ByteValue() << MasterAddressShift
                | ((burstMode) ? (1 << BurstModeShift) : 0)
                | pollingAddress);
	    }

        /// <summary>
        /// Gets the polling address
        /// </summary>
        public byte PollingAddress
        {
            get
            {
                return (byte)(_address[0] & PollingAddressMask);
            }
        }
    }
}
