// Stands in for a HART field device and the link to it: the connection a HartDataAccess caller
// hands in. It takes the frames the library builds and answers them as the device would, keeping
// what is written.
using System;
using System.Collections.Generic;
using System.Linq;
using AlsaVel.Network;
using AlsaVel.Protocol.Hart;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace HartDevice
{
    /// <summary>
    /// A device at polling address 0 with four device variables (PV, SV, TV, QV). It answers only
    /// frames for its own address with a good checksum; any other frame gets no reply, which the
    /// connection reports as TimeoutException.
    /// </summary>
    public class HartFieldDevice : IConnection
    {
        /// <summary>
        /// Least request data of each command; fewer bytes are answered with TooFewDataBytesReceived.
        /// </summary>
        private static readonly Dictionary<int, int> RequestSizes = new Dictionary<int, int>
        {
            { 17, 24 }, { 18, 21 }, { 19, 3 }, { 22, 32 }, { 38, 2 }, { 53, 2 }, { 54, 1 }, { 55, 5 },
            { 79, 8 }, { 89, 8 }, { 526, 1 }, { 527, 2 },
        };

        private readonly ushort _deviceType;
        private readonly UInt24 _deviceIdentifier;
        private readonly Variable[] _variables = Enumerable.Range(0, 4).Select(i => new Variable()).ToArray();
        private byte[] _tag = PackedSpaces(6);
        private byte[] _descriptor = PackedSpaces(12);
        private byte[] _date = new byte[3];
        private byte[] _message = PackedSpaces(24);
        private byte[] _longTag = new byte[32];
        private byte[] _finalAssemblyNumber = new byte[3];
        private ushort _configurationChangeCounter;
        private bool _configurationChanged;
        private bool _coldStart = true;
        private bool _statusSimulation;
        // Bits forced to 1 and to 0 by Simulate Status Bit: byte 0 is the field device status,
        // bytes 1 to 14 the first bytes of Read Additional Device Status.
        private byte[] _simulatedSet = new byte[15];
        private byte[] _simulatedReset = new byte[15];
        // The clock reads _clock plus the time since _clockSetAt; the date is day, month, year - 1900
        // and the time 1/32 ms since midnight (HART's units: the code does not give them).
        private DateTime _clock = new DateTime(1900, 1, 1);
        private DateTime _clockSetAt = DateTime.UtcNow;
        private byte[] _lastSet = new byte[7];
        private bool _clockUninitialized = true;
        private bool _disposed;

        private class Variable
        {
            public byte Units = (byte) Unit.Percent;
            public float Damping;
            public float Value;
            public bool Fixed;
        }

        public HartFieldDevice(ushort deviceType, UInt24 deviceIdentifier)
        {
            _deviceType = deviceType;
            _deviceIdentifier = deviceIdentifier;
        }

        public IProtocolSettings ProtocolSettings
        {
            get { return new HartProtocolSettings(); }
        }

        public byte[] ExecuteCommand(byte[] pdu, int expectedLength, int millisecondsTimeout)
        {
            throw new NotSupportedException("A HART device takes whole frames (ExecuteFrame).");
        }

        public void Dispose()
        {
            _disposed = true;
        }

        public byte[] ExecuteFrame(byte[] frame, int millisecondsTimeout)
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);
            var unique = (frame[0] & 0x80) != 0;
            var address = frame.Skip(1).Take(unique ? 5 : 1).ToArray();
            var index = 1 + address.Length + ((frame[0] >> 5) & 3);
            var command = frame[index];
            var data = frame.Skip(index + 2).Take(frame[index + 1]).ToArray();
            if ((frame[0] & 7) != (byte) FrameType.Stx || Xor(frame, frame.Length - 1) != frame[frame.Length - 1] || !IsMine(address))
                throw new TimeoutException("No device answers the frame.");

            int number = command;
            if (command == (byte) Command.CommandNumberExpansionFlag)
            {
                number = data.GetUInt16(0);
                data = data.Skip(2).ToArray();
            }
            ResponseCode code;
            var payload = new byte[0];
            int size;
            if (RequestSizes.TryGetValue(number, out size) && data.Length < size)
                code = ResponseCode.TooFewDataBytesReceived;
            else
                code = Answer(number, data, ref payload);
            if (code.IsError())
                payload = new byte[0];

            var additional = AdditionalStatus();
            var status = (_coldStart ? (byte) FieldDeviceStatus.ColdStart : 0)
                | (_configurationChanged ? (byte) FieldDeviceStatus.ConfigurationChanged : 0)
                | (additional.Any(b => b != 0) ? (byte) FieldDeviceStatus.MoreStatusAvailable : 0);
            var body = new List<byte> { (byte) (frame[0] & 0x80 | (byte) FrameType.Ack) };
            body.AddRange(address);
            body.Add(command);
            var expanded = command == (byte) Command.CommandNumberExpansionFlag ? new[] { (byte) (number >> 8), (byte) number } : new byte[0];
            body.Add((byte) (2 + expanded.Length + payload.Length));
            body.Add((byte) code);
            body.Add(Simulated(0, (byte) status));
            body.AddRange(expanded);
            body.AddRange(payload);
            body.Add(Xor(body.ToArray(), body.Count));
            _coldStart = false;
            if (number == (int) Command.PerformDeviceReset && !code.IsError())
                Reset();
            return body.ToArray();
        }

        private ResponseCode Answer(int number, byte[] data, ref byte[] payload)
        {
            Variable variable = null;
            if (number >= 53 && number <= 55 || number == 79)
            {
                if (data[0] < (byte) DeviceVariable.Pv || data[0] > (byte) DeviceVariable.Qv)
                    return ResponseCode.InvalidDeviceVariableIndex;
                variable = _variables[data[0] - (byte) DeviceVariable.Pv];
            }
            switch (number)
            {
                case (int) Command.ReadUniqueIdentifier:
                    payload = new byte[22];
                    payload[0] = 254;
                    payload.PutUInt16(1, _deviceType);
                    payload[3] = 5;
                    payload[4] = (byte) AlsaVel.Protocol.Hart.Hart_Tables.Version.Version7;
                    payload[5] = 1;
                    payload[6] = 1;
                    payload.PutUInt24(9, _deviceIdentifier);
                    payload[12] = 5;
                    payload[13] = (byte) _variables.Length;
                    payload.PutUInt16(14, _configurationChangeCounter);
                    payload[16] = AdditionalStatus()[6];
                    payload[21] = (byte) DeviceProfileCode.ProcessAutomationDevice;
                    break;
                case (int) Command.ReadMessage:
                    payload = _message;
                    break;
                case (int) Command.WriteMessage:
                    payload = _message = Changed(data.Take(24));
                    break;
                case (int) Command.ReadTagDescriptorDate:
                    payload = _tag.Concat(_descriptor).Concat(_date).ToArray();
                    break;
                case (int) Command.WriteTagDescriptorDate:
                    _tag = data.Take(6).ToArray();
                    _descriptor = data.Skip(6).Take(12).ToArray();
                    _date = data.Skip(18).Take(3).ToArray();
                    payload = Changed(data.Take(21));
                    break;
                case (int) Command.ReadFinalAssemblyNumber:
                    payload = _finalAssemblyNumber;
                    break;
                case (int) Command.WriteFinalAssemblyNumber:
                    payload = _finalAssemblyNumber = Changed(data.Take(3));
                    break;
                case (int) Command.ReadLongTag:
                    payload = _longTag;
                    break;
                case (int) Command.WriteLongTag:
                    payload = _longTag = Changed(data.Take(32));
                    break;
                case (int) Command.ResetConfigurationChangedFlag:
                    if (data.GetUInt16(0) != _configurationChangeCounter)
                        return ResponseCode.ConfigurationChangeCounterMismatch;
                    _configurationChanged = false;
                    payload = data.Take(2).ToArray();
                    break;
                case (int) Command.PerformDeviceReset:
                    break;
                case (int) Command.ReadAdditionalDeviceStatus:
                    payload = AdditionalStatus();
                    break;
                case (int) Command.WriteDeviceVariableUnits:
                    variable.Units = data[1];
                    payload = Changed(data.Take(2));
                    break;
                case (int) Command.ReadDeviceVariableUnits:
                    payload = new byte[28];
                    payload[0] = data[0];
                    payload[4] = variable.Units;
                    payload.PutSingle(5, 100f);
                    payload.PutSingle(9, 0f);
                    payload.PutSingle(13, variable.Damping);
                    payload.PutSingle(17, 1f);
                    payload[22] = (byte) DeviceVariableFamilyCode.NotUsed;
                    payload[27] = (byte) (variable.Fixed ? DeviceVariablePropertyCode.IsBeingSimulated : 0);
                    break;
                case (int) Command.WriteDeviceVariableDampingValue:
                    variable.Damping = data.GetSingle(1);
                    payload = Changed(data.Take(5));
                    break;
                case (int) Command.WriteDeviceVariable:
                    if (data[1] > (byte) WriteDeviceVariableCommandCode.Fixed)
                        return ResponseCode.InvalidSelection;
                    variable.Fixed = data[1] == (byte) WriteDeviceVariableCommandCode.Fixed;
                    variable.Value = data.GetSingle(3);
                    payload = data.Take(8).ToArray();
                    break;
                case (int) Command.SetRealTimeClock:
                    if (data[0] > (byte) TimeSetCode.WriteDateTime)
                        return ResponseCode.InvalidSelection;
                    if (data[0] == (byte) TimeSetCode.WriteDateTime)
                    {
                        _clock = new DateTime(1900 + data[3], data[2], data[1]).AddMilliseconds(data.GetUInt32(4) / 32.0);
                        _clockSetAt = DateTime.UtcNow;
                        _lastSet = data.Skip(1).Take(7).ToArray();
                        _clockUninitialized = false;
                    }
                    payload = new[] { data[0] }.Concat(Clock()).ToArray();
                    break;
                case (int) Command.ReadRealTimeClock:
                    payload = Clock().Concat(_lastSet).Concat(new[] { (byte) (_clockUninitialized ? RealTimeClock.ClockUninitialized : 0) }).ToArray();
                    break;
                case (int) ExpandedCommand.WriteStatusSimulationMode:
                    if (data[0] > (byte) StatusSimulationModeCode.Enabled)
                        return ResponseCode.InvalidSelection;
                    _statusSimulation = data[0] == (byte) StatusSimulationModeCode.Enabled;
                    if (!_statusSimulation)
                    {
                        _simulatedSet = new byte[15];
                        _simulatedReset = new byte[15];
                    }
                    payload = data.Take(1).ToArray();
                    break;
                case (int) ExpandedCommand.SimulateStatusBitCommand:
                    // The device's answer outside status simulation mode is not in the code:
                    // NotInProperCurrentMode says it.
                    if (!_statusSimulation)
                        return ResponseCode.NotInProperCurrentMode;
                    if (data[0] / 8 >= _simulatedSet.Length || data[1] > (byte) SimulatedValueCode.Set)
                        return ResponseCode.InvalidSelection;
                    var i = data[0] / 8;
                    var bit = (byte) (1 << (data[0] % 8));
                    var set = data[1] == (byte) SimulatedValueCode.Set;
                    _simulatedSet[i] = (byte) (set ? _simulatedSet[i] | bit : _simulatedSet[i] & ~bit);
                    _simulatedReset[i] = (byte) (set ? _simulatedReset[i] & ~bit : _simulatedReset[i] | bit);
                    payload = data.Take(2).ToArray();
                    break;
                default:
                    return ResponseCode.CommandNotImplemented;
            }
            return ResponseCode.Success;
        }

        /// <summary>
        /// The data of Read Additional Device Status: 6 device-specific bytes, extended status,
        /// operating mode, standardized status 0 and 1, analog saturated, standardized status 2
        /// and 3, analog fixed, 11 device-specific bytes.
        /// </summary>
        private byte[] AdditionalStatus()
        {
            var status = new byte[25];
            status[8] = (byte) (_variables.Any(v => v.Fixed) ? StandardizedStatus0.DeviceVariableSimulationActive : 0);
            status[9] = (byte) (_statusSimulation ? StandardizedStatus1.StatusSimulationActive : 0);
            for (var i = 0; i < 14; i++)
                status[i] = Simulated(i + 1, status[i]);
            return status;
        }

        private byte Simulated(int index, byte value)
        {
            return (byte) ((value | _simulatedSet[index]) & ~_simulatedReset[index]);
        }

        /// <summary>
        /// Stores a change of the configuration: the counter goes up and the flag is raised.
        /// </summary>
        private byte[] Changed(IEnumerable<byte> echo)
        {
            _configurationChangeCounter++;
            _configurationChanged = true;
            return echo.ToArray();
        }

        private byte[] Clock()
        {
            var now = _clock + (DateTime.UtcNow - _clockSetAt);
            var bytes = new byte[] { (byte) now.Day, (byte) now.Month, (byte) (now.Year - 1900), 0, 0, 0, 0 };
            bytes.PutUInt32(3, (uint) (now.TimeOfDay.TotalMilliseconds * 32));
            return bytes;
        }

        /// <summary>
        /// After a reset the device starts cold, out of status simulation, with no variable fixed.
        /// </summary>
        private void Reset()
        {
            _coldStart = true;
            _statusSimulation = false;
            _simulatedSet = new byte[15];
            _simulatedReset = new byte[15];
            foreach (var variable in _variables)
                variable.Fixed = false;
        }

        private bool IsMine(byte[] address)
        {
            // This stub answers a short frame only for polling address 0. A real HART device
            // answers whatever polling address it has been set to, from 0 to 63.
            if (address.Length == 1)
                return (address[0] & 0x3F) == 0;
            return (address[0] & 0x3F) == (_deviceType >> 8 & 0x3F) && address[1] == (byte) _deviceType
                && address.GetUInt24(2).Equals(_deviceIdentifier);
        }

        private static byte Xor(byte[] bytes, int length)
        {
            return bytes.Take(length).Aggregate((byte) 0, (x, b) => (byte) (x ^ b));
        }

        private static byte[] PackedSpaces(int size)
        {
            return Enumerable.Range(0, size).Select(i => new byte[] { 0x82, 0x08, 0x20 }[i % 3]).ToArray();
        }
    }
}
