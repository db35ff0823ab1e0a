// Stands in for the valve's function 0x41 on a Gen2 controller and the RPU: the number request and
// entering and leaving configuration and manufacturing mode with a digest of that number.
using System;
using System.Buffers.Binary;
using System.Security.Cryptography;

namespace ValveStandIn
{
    public partial class Valve
    {
        private const byte ModeFunctionCode = 0x41;

        // Subcommands as the program numbers them (ModeProtocolCommand, and 5 for the number).
        private const byte EnterManufacturingMode = 1;
        private const byte ExitManufacturingMode = 2;
        private const byte EnterConfigurationMode = 3;
        private const byte ExitConfigurationMode = 4;
        private const byte ReadNumber = 5;

        /// <summary>
        /// Ack byte of an accepted custom command; the program takes any other byte as a refusal.
        /// The code gives no refusal value: 0 is used.
        /// </summary>
        private const byte CommandAccepted = 0x80;
        private const byte CommandRefused = 0;

        /// <summary>
        /// The key the program makes its digests with: RpuUpdateFirmwareViewModel.EnterConfigMode's
        /// configuration key placeholder, 16 zero bytes, in the open in the program's code.
        /// </summary>
        private static readonly byte[] ModeKey = new byte[16];

        /// <summary>
        /// The fixed bytes of the message the digest is made of; the number goes into bytes 0, 5, 7
        /// and 13, most significant first.
        /// </summary>
        private static readonly byte[] ModeMessage = new byte[] {
            0xff, 0x3d, 0x6b, 0x33, 0x2f, 0xff, 0x25, 0xff, 0x66, 0x62, 0x33, 0x6a, 0x27, 0xff, 0x56, 0x67,
        };

        /// <summary>
        /// Mode state of one unit: the last number it gave (good for one enter) and its modes.
        /// </summary>
        private class UnitModes
        {
            public uint? Number;
            public bool ConfigurationMode;
            public bool ManufacturingMode;
        }

        private readonly UnitModes _controllerModes = new UnitModes();
        private readonly UnitModes _rpuModes = new UnitModes();

        partial void AddModeFunctions()
        {
            _functions[ModeFunctionCode] = ModeRequest;
        }

        /// <summary>
        /// fc, subcommand, data; reply fc, subcommand, ack, data. A controller set to play a Gen1
        /// in boot takes the function as its bootloader's instead.
        /// </summary>
        private byte[] ModeRequest(byte[] request)
        {
            if (Gen1InBoot && !ForRpu)
            {
                return Gen1BootRequest(request);
            }
            if (request.Length < 2)
            {
                return ExceptionReply(request[0], IllegalDataValue);
            }
            var modes = ForRpu ? _rpuModes : _controllerModes;
            var command = request[1];
            lock (modes)
            {
                switch (command)
                {
                    case ReadNumber:
                        var number = (uint) Random.Shared.NextInt64(0x100000000);
                        modes.Number = number;
                        var data = new byte[4];
                        BinaryPrimitives.WriteUInt32BigEndian(data, number);
                        return CommandReply(request, true, data);
                    case EnterManufacturingMode:
                    case EnterConfigurationMode:
                        // The number is used up by any attempt, so each digest opens a mode once.
                        var accepted = modes.Number.HasValue && request.Length == 2 + 64
                            && new ReadOnlySpan<byte>(request, 2, 64).SequenceEqual(ModeDigest(modes.Number.Value));
                        modes.Number = null;
                        if (accepted && command == EnterManufacturingMode)
                        {
                            modes.ManufacturingMode = true;
                        }
                        else if (accepted)
                        {
                            modes.ConfigurationMode = true;
                        }
                        return CommandReply(request, accepted, new byte[0]);
                    case ExitManufacturingMode:
                        var wasInManufacturingMode = modes.ManufacturingMode;
                        modes.ManufacturingMode = false;
                        return CommandReply(request, wasInManufacturingMode, new byte[0]);
                    case ExitConfigurationMode:
                        var wasInConfigurationMode = modes.ConfigurationMode;
                        modes.ConfigurationMode = false;
                        return CommandReply(request, wasInConfigurationMode, new byte[0]);
                    default:
                        return ExceptionReply(request[0], IllegalDataValue);
                }
            }
        }

        /// <summary>
        /// The 64 bytes the device expects for its number: HMAC-SHA-256 of the message with the
        /// number in it, each 32-bit word of it stored low byte first, then zeros.
        /// </summary>
        private static byte[] ModeDigest(uint number)
        {
            var message = (byte[]) ModeMessage.Clone();
            message[0] = (byte) (number >> 24);
            message[5] = (byte) (number >> 16);
            message[7] = (byte) (number >> 8);
            message[13] = (byte) number;
            var hmac = HMACSHA256.HashData(ModeKey, message);
            var digest = new byte[64];
            for (var i = 0; i < hmac.Length; i += 4)
            {
                var word = BinaryPrimitives.ReadUInt32BigEndian(new ReadOnlySpan<byte>(hmac, i, 4));
                BinaryPrimitives.WriteUInt32LittleEndian(new Span<byte>(digest, i, 4), word);
            }
            return digest;
        }

        /// <summary>
        /// Reply of a custom command: fc, subcommand, ack byte, data.
        /// </summary>
        private static byte[] CommandReply(byte[] request, bool accepted, byte[] data)
        {
            var reply = new byte[3 + data.Length];
            reply[0] = request[0];
            reply[1] = request[1];
            reply[2] = accepted ? CommandAccepted : CommandRefused;
            data.CopyTo(reply, 3);
            return reply;
        }
    }
}
