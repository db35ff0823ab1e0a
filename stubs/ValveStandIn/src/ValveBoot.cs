// Stands in for the valve's bootloaders: function 0x44 (enter boot, erase, program flash chunks,
// exit boot) on the Gen2 controller and the RPU, and the Gen1 bootloader's requests on function
// 0x41, played only while Gen1InBoot is set.
using System;
using System.Buffers.Binary;

namespace ValveStandIn
{
    public partial class Valve
    {
        private const byte ReprogrammingFunctionCode = 0x44;

        // The controller's subcommands (Gen2ReprogrammingProtocolFunctions); the RPU numbers the
        // same steps 0x15 to 0x18 (RpuReprogrammingProtocolFunctions).
        private const int EnterBoot = 1;
        private const int ExitBoot = 2;
        private const int EraseFlash = 3;
        private const int ProgramChunk = 4;
        private const int RpuCommandOffset = 0x14;

        /// <summary>
        /// Run mode registers (RunMode, RpuRunMode): 0 is the application, any other value boot.
        /// </summary>
        private const int ControllerRunModeRegister = 41001;
        private const int RpuRunModeRegister = 45001;
        private const ushort RunModeApplication = 0;
        private const ushort RunModeBoot = 1;

        /// <summary>
        /// The four bytes an erase must carry.
        /// </summary>
        private static readonly byte[] EraseKey = new byte[] { 0x1B, 0xAD, 0xB0, 0x02 };

        /// <summary>
        /// Application flash of the controller and the RPU, which an erase clears and the image
        /// chunks fill. The code does not give it; it starts at the chunk address of
        /// FirmwareImageBuilder's example (0x0800A000) and ends at 0x08080000.
        /// </summary>
        public const uint ApplicationFlashStart = 0x0800A000;
        public const uint ApplicationFlashEnd = 0x08080000;

        /// <summary>
        /// One unit's application flash.
        /// </summary>
        private class ApplicationFlash
        {
            /// <summary>
            /// Null until the first erase (the application the unit came with).
            /// </summary>
            public byte[] Memory;
            /// <summary>
            /// Erased and not yet left for the application: chunks may be programmed.
            /// </summary>
            public bool Erased;
            /// <summary>
            /// Lowest address the next chunk may start at.
            /// </summary>
            public uint Next;
            /// <summary>
            /// A chunk was refused since the erase.
            /// </summary>
            public bool Failed;
            /// <summary>
            /// Holds a whole application: chunks programmed since the erase and none refused.
            /// </summary>
            public bool Complete = true;
        }

        private readonly ApplicationFlash _controllerFlash = new ApplicationFlash();
        private readonly ApplicationFlash _rpuFlash = new ApplicationFlash();

        /// <summary>
        /// Test use: when set, the controller is a Gen1 in its bootloader and takes function 0x41
        /// as bootloader requests. Cleared when it reboots into a complete application.
        /// </summary>
        public bool Gen1InBoot { get; set; }

        /// <summary>
        /// Test use: count bytes of the controller's application flash from address; null before
        /// the first erase.
        /// </summary>
        public byte[] Flash(uint address, int count)
        {
            return ReadFlash(_controllerFlash, address, count);
        }

        /// <summary>
        /// Test use: the same for the RPU.
        /// </summary>
        public byte[] RpuFlash(uint address, int count)
        {
            return ReadFlash(_rpuFlash, address, count);
        }

        private static byte[] ReadFlash(ApplicationFlash flash, uint address, int count)
        {
            lock (flash)
            {
                if (flash.Memory == null)
                {
                    return null;
                }
                var bytes = new byte[count];
                Array.Copy(flash.Memory, address - ApplicationFlashStart, bytes, 0, count);
                return bytes;
            }
        }

        partial void AddBootFunctions()
        {
            _functions[ReprogrammingFunctionCode] = ReprogrammingRequest;
        }

        /// <summary>
        /// fc, subcommand, data; reply fc, subcommand, ack. Erase and program are taken only in
        /// boot; exit boot only with a complete application.
        /// </summary>
        private byte[] ReprogrammingRequest(byte[] request)
        {
            if (request.Length < 2)
            {
                return ExceptionReply(request[0], IllegalDataValue);
            }
            var step = ForRpu ? request[1] - RpuCommandOffset : request[1];
            var flash = ForRpu ? _rpuFlash : _controllerFlash;
            var runModeRegister = ForRpu ? RpuRunModeRegister : ControllerRunModeRegister;
            lock (_registerLock)
            {
                lock (flash)
                {
                    ushort runMode;
                    var inBoot = _registers.TryGetValue(runModeRegister, out runMode) && runMode != RunModeApplication;
                    switch (step)
                    {
                        case EnterBoot:
                            _registers[runModeRegister] = RunModeBoot;
                            return CommandReply(request, true, new byte[0]);
                        case ExitBoot:
                            if (!flash.Complete)
                            {
                                return CommandReply(request, false, new byte[0]);
                            }
                            _registers[runModeRegister] = RunModeApplication;
                            flash.Erased = false;
                            return CommandReply(request, true, new byte[0]);
                        case EraseFlash:
                            if (!inBoot || !new ReadOnlySpan<byte>(request, 2, request.Length - 2).SequenceEqual(EraseKey))
                            {
                                return CommandReply(request, false, new byte[0]);
                            }
                            flash.Memory = new byte[ApplicationFlashEnd - ApplicationFlashStart];
                            Array.Fill(flash.Memory, (byte) 0xFF);
                            flash.Erased = true;
                            flash.Next = ApplicationFlashStart;
                            flash.Failed = false;
                            flash.Complete = false;
                            return CommandReply(request, true, new byte[0]);
                        case ProgramChunk:
                            return CommandReply(request, inBoot && ProgramFlash(flash, request), new byte[0]);
                        default:
                            return ExceptionReply(request[0], IllegalDataValue);
                    }
                }
            }
        }

        /// <summary>
        /// Chunk: 4-byte address, most significant first, length, data. Refused when the flash is
        /// not erased, or the chunk starts below the end of the last one (out of order) or reaches
        /// outside the erased area; after a refusal the application is not complete.
        /// </summary>
        private static bool ProgramFlash(ApplicationFlash flash, byte[] request)
        {
            if (request.Length < 7 || request.Length != 7 + request[6])
            {
                return false;
            }
            var address = BinaryPrimitives.ReadUInt32BigEndian(new ReadOnlySpan<byte>(request, 2, 4));
            var length = request[6];
            if (!flash.Erased || address < flash.Next || (long) address + length > ApplicationFlashEnd)
            {
                flash.Failed = true;
                flash.Complete = false;
                return false;
            }
            Array.Copy(request, 7, flash.Memory, address - ApplicationFlashStart, length);
            flash.Next = address + length;
            flash.Complete = !flash.Failed;
            return true;
        }

        // Gen1 request ids (RequestId) and error codes (Gen1ReprogrammingErrorCode).
        private const byte Gen1OpenCommunications = 1;
        private const byte Gen1SecuritySeed = 2;
        private const byte Gen1SecurityKey = 3;
        private const byte Gen1Reboot = 4;
        private const byte Gen1ReprogramInitialize = 5;
        private const byte Gen1AppReprogramRequest = 6;
        private const byte Gen1AppErase = 7;
        private const byte Gen1AppImageSize = 8;
        private const byte Gen1AppWrite = 9;
        private const byte Gen1AppCrc = 10;
        private const byte Gen1AppVerify = 11;
        private const byte Gen1AppReprogrammingComplete = 12;
        private const byte Gen1GetLastError = 13;
        private const ushort Gen1AppReprogramFailed = 1;
        private const ushort Gen1AppCrcFailed = 2;
        private const ushort Gen1AppLengthFailed = 3;
        private const ushort Gen1InvalidKey = 13;

        /// <summary>
        /// Gen1 application flash in 16-bit words, the S2 record range SRec names.
        /// </summary>
        private const uint Gen1FlashStart = 0x3F0000;
        private const uint Gen1FlashEnd = 0x3F6000;

        /// <summary>
        /// The Gen1 bootloader's state.
        /// </summary>
        private class Gen1Bootloader
        {
            public ushort? Seed;
            public bool Unlocked;
            public bool Initialised;
            /// <summary>
            /// Two bytes per word, high byte first; null until the first erase.
            /// </summary>
            public byte[] Flash;
            public uint ImageSize;
            /// <summary>
            /// Word address of the image and the number of words written.
            /// </summary>
            public uint First;
            public uint Written;
            public bool CrcChecked;
            public bool ApplicationValid;
            public ushort LastError;
        }

        private readonly Gen1Bootloader _gen1 = new Gen1Bootloader();

        /// <summary>
        /// fc, request id, word count, data words; reply fc, request id with the top bit set, word
        /// count 1, one word: 0 for done or the error code, or the data of the seed, verify and last
        /// error requests.
        /// </summary>
        private byte[] Gen1BootRequest(byte[] request)
        {
            if (request.Length < 3)
            {
                return ExceptionReply(request[0], IllegalDataValue);
            }
            var data = new ReadOnlySpan<byte>(request, 3, request.Length - 3);
            var boot = _gen1;
            ushort word;
            lock (boot)
            {
                switch (request[1])
                {
                    case Gen1OpenCommunications:
                        boot.Seed = null;
                        boot.Unlocked = false;
                        boot.Initialised = false;
                        word = 0;
                        break;
                    case Gen1SecuritySeed:
                        boot.Seed = (ushort) Random.Shared.Next(1, 0x10000);
                        word = boot.Seed.Value;
                        break;
                    case Gen1SecurityKey:
                        // The key is the seed with every bit inverted (KeyGen.KeyGen16); a seed
                        // answers one key.
                        boot.Unlocked = data.Length == 2 && boot.Seed.HasValue
                            && BinaryPrimitives.ReadUInt16BigEndian(data) == (ushort) ~boot.Seed.Value;
                        boot.Seed = null;
                        word = boot.Unlocked ? (ushort) 0 : Gen1InvalidKey;
                        break;
                    case Gen1Reboot:
                        boot.Unlocked = false;
                        boot.Initialised = false;
                        Gen1InBoot = !boot.ApplicationValid;
                        word = 0;
                        break;
                    case Gen1ReprogramInitialize:
                        boot.Initialised = boot.Unlocked;
                        word = boot.Unlocked ? (ushort) 0 : Gen1InvalidKey;
                        break;
                    case Gen1AppReprogramRequest:
                        word = boot.Initialised ? (ushort) 0 : Gen1AppReprogramFailed;
                        break;
                    case Gen1AppErase:
                        if (!boot.Initialised)
                        {
                            word = Gen1AppReprogramFailed;
                            break;
                        }
                        boot.Flash = new byte[(Gen1FlashEnd - Gen1FlashStart) * 2];
                        Array.Fill(boot.Flash, (byte) 0xFF);
                        boot.ImageSize = 0;
                        boot.Written = 0;
                        boot.CrcChecked = false;
                        boot.ApplicationValid = false;
                        word = 0;
                        break;
                    case Gen1AppImageSize:
                        // The code does not give the unit; the device counts 16-bit words, as its
                        // addresses and the verify reply do.
                        word = Gen1ImageSize(boot, data);
                        break;
                    case Gen1AppWrite:
                        word = Gen1Write(boot, data);
                        break;
                    case Gen1AppCrc:
                        word = Gen1Crc(boot, data);
                        break;
                    case Gen1AppVerify:
                        // The number of words that passed the CRC check.
                        word = (ushort) (boot.CrcChecked ? boot.Written : 0);
                        break;
                    case Gen1AppReprogrammingComplete:
                        boot.ApplicationValid = boot.CrcChecked;
                        word = boot.CrcChecked ? (ushort) 0 : Gen1AppReprogramFailed;
                        break;
                    case Gen1GetLastError:
                        word = boot.LastError;
                        break;
                    default:
                        return ExceptionReply(request[0], IllegalDataValue);
                }
                if (word != 0 && request[1] != Gen1SecuritySeed && request[1] != Gen1AppVerify && request[1] != Gen1GetLastError)
                {
                    boot.LastError = word;
                }
            }
            return new byte[] { request[0], (byte) (request[1] | 0x80), 1, (byte) (word >> 8), (byte) word };
        }

        private static ushort Gen1ImageSize(Gen1Bootloader boot, ReadOnlySpan<byte> data)
        {
            if (boot.Flash == null || !boot.Initialised || data.Length != 4)
            {
                return Gen1AppReprogramFailed;
            }
            var size = BinaryPrimitives.ReadUInt32BigEndian(data);
            if (size == 0 || size > Gen1FlashEnd - Gen1FlashStart)
            {
                return Gen1AppLengthFailed;
            }
            boot.ImageSize = size;
            boot.Written = 0;
            boot.CrcChecked = false;
            return 0;
        }

        /// <summary>
        /// Packet: word address, high byte first, then data words. Packets follow each other
        /// without gaps inside the flash and the declared size.
        /// </summary>
        private static ushort Gen1Write(Gen1Bootloader boot, ReadOnlySpan<byte> data)
        {
            if (boot.ImageSize == 0 || !boot.Initialised || data.Length < 6 || data.Length % 2 != 0)
            {
                return Gen1AppReprogramFailed;
            }
            var address = BinaryPrimitives.ReadUInt32BigEndian(data);
            var words = (uint) (data.Length - 4) / 2;
            if (boot.Written == 0)
            {
                boot.First = address;
            }
            if (address != boot.First + boot.Written || address < Gen1FlashStart || (long) address + words > Gen1FlashEnd)
            {
                return Gen1AppReprogramFailed;
            }
            if (boot.Written + words > boot.ImageSize)
            {
                return Gen1AppLengthFailed;
            }
            data.Slice(4).CopyTo(new Span<byte>(boot.Flash, (int) (address - Gen1FlashStart) * 2, (int) words * 2));
            boot.Written += words;
            return 0;
        }

        /// <summary>
        /// Checks the CRC-32 the program sends (polynomial 0x04C11DB7, most significant bit first,
        /// start 0xFFFFFFFF, no final XOR) against the written image.
        /// </summary>
        private static ushort Gen1Crc(Gen1Bootloader boot, ReadOnlySpan<byte> data)
        {
            if (data.Length != 4 || boot.ImageSize == 0 || boot.Written != boot.ImageSize)
            {
                return Gen1AppLengthFailed;
            }
            var crc = 0xFFFFFFFF;
            var image = new ReadOnlySpan<byte>(boot.Flash, (int) (boot.First - Gen1FlashStart) * 2, (int) boot.Written * 2);
            foreach (var b in image)
            {
                crc ^= (uint) b << 24;
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
                }
            }
            boot.CrcChecked = crc == BinaryPrimitives.ReadUInt32BigEndian(data);
            return boot.CrcChecked ? (ushort) 0 : Gen1AppCrcFailed;
        }
    }
}
