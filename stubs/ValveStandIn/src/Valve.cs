// Stands in for the valve: a Modbus RTU slave on a pseudo-terminal that it opens itself, answering
// from a register store. The program opens the pseudo-terminal's name (PortName) like any serial port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace ValveStandIn
{
    /// <summary>
    /// Modbus RTU slave on a pseudo-terminal. Registers are keyed by the program's numbering: the
    /// register the program calls 40001 goes on the wire as address 40000. A register exists once set.
    /// </summary>
    public partial class Valve : IDisposable
    {
        private const byte IllegalFunction = 1;
        private const byte IllegalDataAddress = 2;
        private const byte IllegalDataValue = 3;

        /// <summary>
        /// Silence that ends a request frame.
        /// </summary>
        private const int FrameGapMilliseconds = 5;
        private const int MaxFrameLength = 512;

        /// <summary>
        /// Address the controller also answers, as when its own address is not known.
        /// </summary>
        public const byte ControllerBroadcastAddress = 254;

        /// <summary>
        /// Address the RPU also answers, as when its own address is not known.
        /// </summary>
        public const byte RpuBroadcastAddress = 252;

        private readonly Dictionary<int, ushort> _controllerRegisters = new Dictionary<int, ushort>();
        private readonly Dictionary<int, ushort> _rpuRegisters = new Dictionary<int, ushort>();
        /// <summary>
        /// Registers of the unit the request being answered is for (the controller or the RPU).
        /// </summary>
        private Dictionary<int, ushort> _registers;
        /// <summary>
        /// One lock for both units' registers, so no two threads take them in opposite order.
        /// </summary>
        private readonly object _registerLock = new object();
        /// <summary>
        /// Request handlers by function code; each takes the request from the function code on and
        /// returns the reply from the function code on.
        /// </summary>
        private readonly Dictionary<byte, Func<byte[], byte[]>> _functions = new Dictionary<byte, Func<byte[], byte[]>>();
        private readonly int _master;
        private readonly int _slave;
        private readonly Thread _thread;
        private volatile bool _stopping;
        private bool _disposed;
        private byte _slaveAddress;
        private byte _rpuAddress;
        private bool _littleEndian;
        private bool _rpuLittleEndian;

        public Valve() : this(1)
        {
        }

        public Valve(byte slaveAddress)
        {
            SlaveAddress = slaveAddress;
            _functions[0x03] = ReadHoldingRegisters;
            _functions[0x10] = WriteMultipleRegisters;
            _registers = _controllerRegisters;
            AddRegisterMaps();
            AddModeFunctions();
            AddCalibrationFunctions();
            AddBootFunctions();
            AddLicensingFunctions();

            _master = posix_openpt(O_RDWR | O_NOCTTY);
            if (_master < 0)
            {
                throw LastError("posix_openpt");
            }
            if (grantpt(_master) != 0 || unlockpt(_master) != 0)
            {
                var error = LastError("grantpt/unlockpt");
                close(_master);
                throw error;
            }
            PortName = Marshal.PtrToStringAnsi(ptsname(_master));

            // The slave side stays open here too, so reads on the master never fail while the
            // program has no port open; raw mode means no echo and no line editing.
            _slave = open(PortName, O_RDWR | O_NOCTTY);
            var termios = new byte[256];
            if (_slave < 0 || tcgetattr(_slave, termios) != 0)
            {
                var error = LastError("open " + PortName);
                close(_slave);
                close(_master);
                throw error;
            }
            cfmakeraw(termios);
            tcsetattr(_slave, TCSANOW, termios);

            _thread = new Thread(Listen);
            _thread.IsBackground = true;
            _thread.Name = "Valve stand-in " + PortName;
            _thread.Start();
        }

        /// <summary>
        /// The pseudo-terminal's name, e.g. /dev/pts/3, to open as a serial port.
        /// </summary>
        public string PortName { get; private set; }

        public byte SlaveAddress
        {
            get { return _slaveAddress; }
            set
            {
                _slaveAddress = value;
                UnitSettingsChanged();
            }
        }

        /// <summary>
        /// The RPU's address; 0 means no RPU is on the line.
        /// </summary>
        public byte RpuAddress
        {
            get { return _rpuAddress; }
            set
            {
                _rpuAddress = value;
                UnitSettingsChanged();
            }
        }

        /// <summary>
        /// True while the request being answered is for the RPU.
        /// </summary>
        private bool ForRpu
        {
            get { return _registers == _rpuRegisters; }
        }

        /// <summary>
        /// When set, each register's two value bytes go low byte first, in replies and in write
        /// requests. Addresses, counts and the CRC keep the standard order. Sets both units' byte
        /// order; reads the controller's.
        /// </summary>
        public bool LittleEndian
        {
            get { return _littleEndian; }
            set
            {
                _littleEndian = value;
                _rpuLittleEndian = value;
                UnitSettingsChanged();
            }
        }

        /// <summary>
        /// Test use: when set, every reply carries a wrong CRC.
        /// </summary>
        public bool BadCrc { get; set; }

        /// <summary>
        /// A controller register by the program's numbering; reading one never set throws
        /// KeyNotFoundException.
        /// </summary>
        public ushort this[int register]
        {
            get
            {
                lock (_registerLock)
                {
                    return _controllerRegisters[register];
                }
            }
            set
            {
                lock (_registerLock)
                {
                    _controllerRegisters[register] = value;
                }
            }
        }

        /// <summary>
        /// Sets an RPU register by the program's numbering.
        /// </summary>
        public void SetRpu(int register, ushort value)
        {
            lock (_registerLock)
            {
                _rpuRegisters[register] = value;
            }
        }

        // The registers the controller and the RPU have, and what they do when written.
        partial void AddRegisterMaps();
        partial void RegistersWritten(int first, int quantity);
        // The registers that show the address and byte order follow SlaveAddress, RpuAddress and
        // LittleEndian.
        partial void UnitSettingsChanged();

        // Each part of the device adds its custom function codes to _functions.
        partial void AddModeFunctions();
        partial void AddCalibrationFunctions();
        partial void AddBootFunctions();
        partial void AddLicensingFunctions();

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            _stopping = true;
            _thread.Join();
            close(_slave);
            close(_master);
        }

        private void Listen()
        {
            var frame = new List<byte>();
            var buffer = new byte[MaxFrameLength];
            var fds = new[] { new PollFd { fd = _master, events = POLLIN } };
            var idleInLocalMode = 0;
            while (!_stopping)
            {
                var timeout = frame.Count == 0 ? 50 : FrameGapMilliseconds;
                fds[0].revents = 0;
                var ready = poll(fds, 1, timeout);
                if (ready > 0 && (fds[0].revents & POLLIN) != 0)
                {
                    var count = (int) read(_master, buffer, buffer.Length);
                    if (count > 0)
                    {
                        if (frame.Count + count > MaxFrameLength)
                        {
                            frame.Clear();
                        }
                        frame.AddRange(new ArraySegment<byte>(buffer, 0, count));
                        continue;
                    }
                }
                if (ready == 0 && frame.Count > 0)
                {
                    LeaveLocalMode();
                    idleInLocalMode = 0;
                    Answer(frame.ToArray());
                    frame.Clear();
                }
                else if (ready == 0)
                {
                    idleInLocalMode = InLocalMode() ? idleInLocalMode + 1 : 0;
                    if (idleInLocalMode == 4)
                    {
                        LeaveLocalMode();
                        idleInLocalMode = 0;
                    }
                }
                else
                {
                    Thread.Sleep(timeout);
                }
            }
        }

        private bool InLocalMode()
        {
            var termios = new byte[256];
            return tcgetattr(_slave, termios) == 0 && (BitConverter.ToUInt32(termios, CflagOffset) & CLOCAL) != 0;
        }

        /// <summary>
        /// A pseudo-terminal drops the parity bit, and tcsetattr fails when nothing else changes, so a
        /// second SerialPort.Open with parity and the same settings would fail. Every open sets CLOCAL:
        /// clearing it leaves the next open something to change. Done when a request comes (that
        /// open is over) or after CLOCAL stayed set a while, never during an open.
        /// </summary>
        private void LeaveLocalMode()
        {
            var termios = new byte[256];
            if (tcgetattr(_slave, termios) != 0)
            {
                return;
            }
            var cflag = BitConverter.ToUInt32(termios, CflagOffset);
            if ((cflag & CLOCAL) != 0)
            {
                BitConverter.GetBytes(cflag & ~CLOCAL).CopyTo(termios, CflagOffset);
                tcsetattr(_slave, TCSANOW, termios);
            }
        }

        /// <summary>
        /// A request to another address or with a bad CRC gets no reply. The controller answers
        /// its own address and 254, the RPU its own and 252, each with its own address. Where the
        /// two share an address, what is asked tells them apart (RpuOwns).
        /// </summary>
        private void Answer(byte[] frame)
        {
            if (frame.Length < 4)
            {
                return;
            }
            byte address;
            var forRpu = RpuAddress != 0 && (frame[0] == RpuAddress || frame[0] == RpuBroadcastAddress);
            if ((frame[0] == SlaveAddress || frame[0] == ControllerBroadcastAddress) && !(forRpu && RpuOwns(frame)))
            {
                address = SlaveAddress;
                _registers = _controllerRegisters;
            }
            else if (forRpu)
            {
                address = RpuAddress;
                _registers = _rpuRegisters;
            }
            else
            {
                return;
            }
            var crc = Crc16(frame, frame.Length - 2);
            if (frame[frame.Length - 2] != (byte) crc || frame[frame.Length - 1] != (byte) (crc >> 8))
            {
                return;
            }

            var request = new byte[frame.Length - 3];
            Array.Copy(frame, 1, request, 0, request.Length);
            Func<byte[], byte[]> function;
            var reply = _functions.TryGetValue(request[0], out function)
                ? function(request)
                : ExceptionReply(request[0], IllegalFunction);

            var answer = new byte[reply.Length + 3];
            answer[0] = address;
            reply.CopyTo(answer, 1);
            crc = Crc16(answer, answer.Length - 2);
            if (BadCrc)
            {
                crc ^= 0xFFFF;
            }
            answer[answer.Length - 2] = (byte) crc;
            answer[answer.Length - 1] = (byte) (crc >> 8);
            var written = 0;
            while (written < answer.Length)
            {
                var rest = new byte[answer.Length - written];
                Array.Copy(answer, written, rest, 0, rest.Length);
                var count = (int) write(_master, rest, rest.Length);
                if (count <= 0)
                {
                    return;
                }
                written += count;
            }
        }

        /// <summary>
        /// The RPU's own requests: functions 3 and 16 on its registers, and its reprogramming
        /// subcommands (function 0x44 with 0x15 to 0x18).
        /// </summary>
        private static bool RpuOwns(byte[] frame)
        {
            if (frame[1] == ReprogrammingFunctionCode)
            {
                return frame[2] > RpuCommandOffset && frame[2] <= RpuCommandOffset + ProgramChunk;
            }
            var first = ((frame[2] << 8) | frame[3]) + 1;
            return (frame[1] == 0x03 || frame[1] == 0x10) && InRanges(RpuMap, first);
        }

        /// <summary>
        /// Function 3: fc, start address, quantity; reply fc, byte count, values.
        /// </summary>
        private byte[] ReadHoldingRegisters(byte[] request)
        {
            if (request.Length != 5)
            {
                return ExceptionReply(request[0], IllegalDataValue);
            }
            var first = ((request[1] << 8) | request[2]) + 1;
            var quantity = (request[3] << 8) | request[4];
            if (quantity < 1 || quantity > 125)
            {
                return ExceptionReply(request[0], IllegalDataValue);
            }
            lock (_registerLock)
            {
                if (!AllExist(first, quantity))
                {
                    return ExceptionReply(request[0], IllegalDataAddress);
                }
                var reply = new byte[2 + 2 * quantity];
                reply[0] = request[0];
                reply[1] = (byte) (2 * quantity);
                for (var i = 0; i < quantity; i++)
                {
                    PutValue(reply, 2 + 2 * i, _registers[first + i]);
                }
                return reply;
            }
        }

        /// <summary>
        /// Function 16: fc, start address, quantity, byte count, values; reply fc, start address,
        /// quantity.
        /// </summary>
        private byte[] WriteMultipleRegisters(byte[] request)
        {
            if (request.Length < 6)
            {
                return ExceptionReply(request[0], IllegalDataValue);
            }
            var first = ((request[1] << 8) | request[2]) + 1;
            var quantity = (request[3] << 8) | request[4];
            if (quantity < 1 || quantity > 123 || request[5] != 2 * quantity || request.Length != 6 + 2 * quantity)
            {
                return ExceptionReply(request[0], IllegalDataValue);
            }
            lock (_registerLock)
            {
                if (!AllExist(first, quantity))
                {
                    return ExceptionReply(request[0], IllegalDataAddress);
                }
                for (var i = 0; i < quantity; i++)
                {
                    _registers[first + i] = GetValue(request, 6 + 2 * i);
                }
                RegistersWritten(first, quantity);
            }
            var reply = new byte[5];
            Array.Copy(request, reply, 5);
            return reply;
        }

        private bool AllExist(int first, int quantity)
        {
            for (var i = 0; i < quantity; i++)
            {
                if (!_registers.ContainsKey(first + i))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The byte order of the unit the request being answered is for.
        /// </summary>
        private bool UnitLittleEndian
        {
            get { return ForRpu ? _rpuLittleEndian : _littleEndian; }
        }

        private void PutValue(byte[] data, int index, ushort value)
        {
            data[index] = UnitLittleEndian ? (byte) value : (byte) (value >> 8);
            data[index + 1] = UnitLittleEndian ? (byte) (value >> 8) : (byte) value;
        }

        private ushort GetValue(byte[] data, int index)
        {
            return UnitLittleEndian
                ? (ushort) (data[index] | (data[index + 1] << 8))
                : (ushort) ((data[index] << 8) | data[index + 1]);
        }

        private static byte[] ExceptionReply(byte functionCode, byte exceptionCode)
        {
            return new[] { (byte) (functionCode | 0x80), exceptionCode };
        }

        /// <summary>
        /// CRC-16/Modbus: reflected polynomial 0xA001, start 0xFFFF; sent low byte first.
        /// </summary>
        private static int Crc16(byte[] data, int count)
        {
            var crc = 0xFFFF;
            for (var i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            return crc;
        }

        private static IOException LastError(string call)
        {
            return new IOException(call + " failed, errno " + Marshal.GetLastPInvokeError());
        }

        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;
        private const int TCSANOW = 0;
        private const int CflagOffset = 8;
        private const uint CLOCAL = 0x800;
        private const short POLLIN = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int posix_openpt(int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int grantpt(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int unlockpt(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr ptsname(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int close(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int tcgetattr(int fd, byte[] termios);

        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);

        [DllImport("libc", SetLastError = true)]
        private static extern int tcsetattr(int fd, int optionalActions, byte[] termios);

        [DllImport("libc", SetLastError = true)]
        private static extern int poll([In, Out] PollFd[] fds, ulong nfds, int timeout);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
    }
}
