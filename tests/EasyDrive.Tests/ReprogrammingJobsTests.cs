using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EasyDrive.Gen2Service.Gen1Reprogramming;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Reprogramming;
using Xunit;

namespace EasyDrive.Tests
{
    /// <summary>
    /// Firmware updates. UpdateFirmwareViewModel and RpuUpdateFirmwareViewModel touch WPF types, so
    /// these tests run their operations in the order the view models run them.
    /// </summary>
    public class ReprogrammingJobsTests
    {
        /// <summary>
        /// The flash checks give offsets from this start. Body holds chunks of 0x10, 0x10 and 0x04
        /// bytes in a row, then a gap, then 0x08 bytes at offset 0x40.
        /// </summary>
        const uint Start = ValveStandIn.Valve.ApplicationFlashStart;

        /// <summary>
        /// Four chunks, the last after a gap.
        /// </summary>
        static readonly string Body = "0800A000:10:000102030405060708090A0B0C0D0E0F\n0800A010:10:101112131415161718191A1B1C1D1E1F\n"
            + "0800A020:04:A1A2A3A4\n0800A040:08:B1B2B3B4B5B6B7B8\n";

        sealed class TempFolder : IDisposable
        {
            /// <summary>
            /// Each test gets its own new folder, so files never clash, and Dispose deletes it with
            /// its contents.
            /// </summary>
            public readonly string Path = Directory.CreateTempSubdirectory().FullName;
            public void Dispose() { Directory.Delete(Path, true); }
        }

        /// <summary>
        /// A firmware file as FirmwareImageBuilder reads it: the 164-byte header, then the body
        /// whose CRC-16 the header holds.
        /// </summary>
        static string FirmwareFile(string folder, uint deviceId, uint magic = 0xC003CE0D, int crcError = 0)
        {
            var body = Encoding.ASCII.GetBytes(Body);
            // Device id 1 writes the valve's .dli file; any other id writes the RPU's .rpu file.
            var path = Path.Combine(folder, deviceId == 1 ? "valve.dli" : "rpu.rpu");
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                // The header is magic, a 1, the header length 164, the device id, four version
                // words, the build time, the body length, the CRC-16 and the description.
                writer.Write(magic);
                writer.Write(1u);
                writer.Write(164u);
                writer.Write(deviceId);
                foreach (var part in new ushort[] { 2, 1, 0, 7 })
                    writer.Write(part);
                // 86400 seconds is one day, and the builder reports it as one day after its base
                // date.
                writer.Write(86400u);
                writer.Write((uint) body.Length);
                // crcError shifts the stored CRC away from the body's; the cast keeps it to 16
                // bits.
                writer.Write((ushort) (Crc.Calc(0, body, (uint) body.Length) + crcError));
                // The description field is fixed at 130 zero-padded bytes, so the header is 4*4 +
                // 4*2 + 4 + 4 + 2 + 130 = 164 bytes.
                var description = new byte[130];
                Encoding.ASCII.GetBytes("Test build").CopyTo(description, 0);
                writer.Write(description);
                writer.Write(body);
            }
            return path;
        }

        /// <summary>
        /// Enter boot and read the run mode and boot version, erase, program, exit boot and read
        /// the run mode, as the view models' steps do.
        /// </summary>
        static void Update<TMode>(FirmwareImage image, IOperationWithReturn<FirmwareImage> enter, IOperationWithReturn<FirmwareImage> erase,
            IOperationWithReturn<FirmwareImage> program, IOperationWithReturn<FirmwareImage> exit, IOperationWithReturn<TMode> runMode,
            IOperationWithReturn<string> bootVersion, TMode boot, TMode application)
        {
            TMode mode;
            string unused;
            var progress = new List<double>();
            ((IProgramFlashOperation) program).ProgressUpdate += progress.Add;
            Assert.True(enter.ExecuteWrite(null, 1000));
            // The run mode is read after entering boot and again after exit. This shows the device
            // switched both ways.
            Assert.True(runMode.ExecuteRead(out mode, 1000) && mode.Equals(boot));
            Assert.True(bootVersion.ExecuteRead(out unused, 1000));
            Assert.True(erase.ExecuteWrite(null, 1000));
            // Programming writes every chunk, so it gets a much longer timeout than the other
            // steps.
            Assert.True(program.ExecuteWrite(image, 90000));
            Assert.Equal(new double[] { 0, 25, 50, 75 }, progress);
            Assert.True(exit.ExecuteWrite(null, 1000));
            Assert.True(runMode.ExecuteRead(out mode, 1000) && mode.Equals(application));
        }

        static void AssertImageKept(Func<uint, int, byte[]> flash)
        {
            // Offset 0x1F is the last byte of the second chunk and 0x20 to 0x23 the short chunk.
            // 0x24, 0x3F and 0x48 must stay erased at 0xFF, so gaps are never filled.
            Assert.Equal(new byte[] { 0x1F, 0xA1, 0xA2, 0xA3, 0xA4, 0xFF }, flash(Start + 0x1F, 6));
            Assert.Equal(new byte[] { 0xFF, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5, 0xB6, 0xB7, 0xB8, 0xFF }, flash(Start + 0x3F, 10));
        }

        [Fact]
        public void ValveAndRpuFirmwareUpdatesProgramTheFilesImages()
        {
            using (var folder = new TempFolder())
            using (var line = new ValveLine(new ValveStandIn.Valve { RpuAddress = 1 }))
            {
                FirmwareImage image;
                string message;
                Assert.True(FirmwareImageBuilder.TryBuildImage(FirmwareFile(folder.Path, 1), out image, out message));
                Assert.Equal(("Test build", "2.1.0.7", new DateTime(2000, 1, 2), 4), (image.Description, image.Version, image.BuildDate, image.ImageChunks.Count));
                var ops = line.Operations;
                Update(image, ops.GetOperation<EnterBootOperation, FirmwareImage>(), ops.GetOperation<EraseApplicationFlashOperation, FirmwareImage>(),
                    ops.GetOperation<ProgramFlashOperation, FirmwareImage>(), ops.GetOperation<ExitBootOperation, FirmwareImage>(),
                    ops.GetOperation<RunModeOperation, RunMode>(), ops.GetOperation<ReadBootVersionOperation, string>(), RunMode.Boot, RunMode.Application);
                // The valve and the RPU have separate flash, and each update must land only in its
                // own.
                AssertImageKept(line.Valve.Flash);

                Assert.True(FirmwareImageBuilder.TryBuildRpuImage(FirmwareFile(folder.Path, 2), out image, out message));
                var rpuOps = line.RpuOperations;
                Update(image, rpuOps.GetOperation<RpuEnterBootOperation, FirmwareImage>(), rpuOps.GetOperation<RpuEraseApplicationFlashOperation, FirmwareImage>(),
                    rpuOps.GetOperation<RpuProgramFlashOperation, FirmwareImage>(), rpuOps.GetOperation<RpuExitBootOperation, FirmwareImage>(),
                    rpuOps.GetOperation<RpuRunModeOperation, RpuRunMode>(), rpuOps.GetOperation<RpuReadBootVersionOperation, string>(), RpuRunMode.Boot, RpuRunMode.Application);
                AssertImageKept(line.Valve.RpuFlash);
            }
        }

        /// <summary>
        /// The first two rows, a wrong magic and device id 2 given to the valve builder, get the
        /// "not a valid firmware file" message. A CRC off by one gets the "corrupted" message. The
        /// image is null in every case.
        /// </summary>
        [Theory]
        [InlineData(0xC003CE0Eu, 1u, 0, false)]
        [InlineData(0xC003CE0Du, 2u, 0, false)]
        [InlineData(0xC003CE0Du, 1u, 1, true)]
        public void ImageBuilderRejectsABadMagicNumberDeviceIdOrCrc(uint magic, uint deviceId, int crcError, bool corrupted)
        {
            using (var folder = new TempFolder())
            {
                FirmwareImage image;
                string message;
                Assert.False(FirmwareImageBuilder.TryBuildImage(FirmwareFile(folder.Path, deviceId, magic, crcError), out image, out message));
                Assert.Null(image);
                Assert.Equal(corrupted ? Gen2ServiceResources.FirmwareImageBuilder_TryParseHeader_The_specified_DLI_file_is_corrupted_
                    : Gen2ServiceResources.FirmwareImageBuilder_TryParseHeader_The_file_is_not_a_valid_firmware_file_, message);
            }
        }

        /// <summary>
        /// An S-record file: header, 23 S2 records of 4 words from 0x3F0000 with a gap at 0x3F0028
        /// (96 words, two packets), termination. SRec needs System.IO.Packaging, which the tests
        /// take from its package.
        /// </summary>
        static ApplicationData Gen1Image(string folder)
        {
            var path = Path.Combine(folder, "gen1.s19");
            // There are 24 record slots of 4 words (8 bytes) each, and slot 10 is left out. 4 * 10
            // = 0x28 puts the gap at 0x3F0028, leaving 23 records.
            var records = Enumerable.Range(0, 24).Where(i => i != 10).Select(i =>
            {
                var bytes = new[] { (byte) 12, (byte) 0x3F, (byte) 0, (byte) (4 * i) }.Concat(Enumerable.Range(0, 8).Select(b => (byte) (i * 8 + b))).ToArray();
                // The checksum is the low byte of the ones' complement of the sum of the count,
                // address and data bytes. The count 12 covers 3 address bytes, 8 data bytes and
                // the checksum.
                return "S2" + Convert.ToHexString(bytes) + ((byte) ~bytes.Sum(b => b)).ToString("X2");
            });
            File.WriteAllLines(path, records.Prepend("S00600004844521B").Append("S8043F0000BC"));
            ApplicationData application;
            Assert.True(new SRec().TrySRecToBinary(path, out application));
            return application;
        }

        [Fact]
        public void Gen1ReprogrammingServiceWritesTheSRecordImageAndTheValveStartsIt()
        {
            using (var folder = new TempFolder())
            using (var line = new ValveLine(new ValveStandIn.Valve { Gen1InBoot = true }))
            {
                var application = Gen1Image(folder.Path);
                var program = application.AllBytesInProgram();
                // 24 slots of 8 bytes make 192 bytes. The missing slot takes bytes 80 to 87 and is
                // filled with 0xFF.
                Assert.Equal(192, program.Length);
                Assert.All(program.Skip(80).Take(8), b => Assert.Equal(0xFF, b));
                var service = new Gen1ReprogrammingService(line.Operations);
                ushort seed, error;
                uint words;

                Assert.True(service.ConnectedToGen1InBoot());
                Assert.True(service.OpenCommunications(1000));
                Assert.True(service.GetSecuritySeed(out seed, 1000));
                Assert.True(service.WriteSecurityKey(seed, 1000));
                Assert.True(service.ReprogramInitialise(1000));
                Assert.True(service.AppErase(1000));
                // The image size is given in words: 192 / 2 = 96.
                Assert.True(service.AppImageSize((uint) program.Length / 2, 1000));
                // Count runs every write and counts only the successes, so both packets of the 96
                // words must be accepted.
                Assert.Equal(2, application.GetProgram().Count(packet => service.AppWrite(packet, 1000)));
                Assert.True(service.AppCrc(application.GetCrc(), 1000));
                Assert.True(service.TryAppVerify(out words, 1000));
                Assert.Equal(96u, words);
                Assert.True(service.AppReprogrammingComplete(1000));
                Assert.True(service.TryLastError(out error, 1000));
                Assert.Equal(0, error);
                Assert.True(service.RequestReboot(1000));
                Assert.False(service.ConnectedToGen1InBoot());
            }
        }

        [Fact]
        public void Gen1ImageKeepsALastRecordOfSixteenBytes()
        {
            var application = new ApplicationData();
            // The second pair starts at word 0x3F0004, right after the first 8 bytes. At 16 bytes,
            // it is longer than an 8-byte record.
            application.AddPair(new AddressDataPair(0x3F0000, new byte[8]));
            application.AddPair(new AddressDataPair(0x3F0004, Enumerable.Range(1, 16).Select(b => (byte) b).ToArray()));

            var program = application.AllBytesInProgram();

            Assert.Equal(Enumerable.Range(1, 16).Select(b => (byte) b), program.Skip(8));
            // All 24 bytes fit in one packet, which holds 4 bytes more than its data. GetCrc must
            // also accept this layout without throwing.
            Assert.Equal(24, application.GetProgram().Single().Length - 4);
            application.GetCrc();
        }

        [Fact]
        public void Gen1BootloaderRefusesAWrongKeyAndCrcAndStaysInBoot()
        {
            using (var folder = new TempFolder())
            using (var line = new ValveLine(new ValveStandIn.Valve { Gen1InBoot = true }))
            {
                var application = Gen1Image(folder.Path);
                var service = new Gen1ReprogrammingService(line.Operations);
                ushort seed, error;
                uint words;
                ApplicationData unreadable;
                // The second line is not an S-record, so parsing fails and leaves the output null.
                File.WriteAllText(Path.Combine(folder.Path, "bad.s19"), "S00600004844521B\n:0800A000\n");
                Assert.False(new SRec().TrySRecToBinary(Path.Combine(folder.Path, "bad.s19"), out unreadable));
                Assert.Null(unreadable);

                Assert.True(service.OpenCommunications(1000));
                Assert.True(service.GetSecuritySeed(out seed, 1000));
                // Seed plus one is the wrong key. It is refused with InvalidKey, and initialising
                // stays refused until a right key is sent.
                Assert.False(service.WriteSecurityKey((ushort) (seed + 1), 1000));
                Assert.True(service.TryLastError(out error, 1000));
                Assert.Equal((ushort) Gen1ReprogrammingErrorCode.InvalidKey, error);
                Assert.False(service.ReprogramInitialise(1000));

                // A fresh seed is asked for before the right key is sent.
                Assert.True(service.GetSecuritySeed(out seed, 1000));
                Assert.True(service.WriteSecurityKey(seed, 1000));
                Assert.True(service.ReprogramInitialise(1000));
                Assert.True(service.AppErase(1000));
                Assert.True(service.AppImageSize(96, 1000));
                Assert.All(application.GetProgram(), packet => Assert.True(service.AppWrite(packet, 1000)));
                // Flipping the low bit makes the CRC wrong. The bootloader reports AppCrcFailed,
                // verifies 0 words, refuses completion and is still in boot after the reboot.
                Assert.False(service.AppCrc(application.GetCrc() ^ 1, 1000));
                Assert.True(service.TryLastError(out error, 1000));
                Assert.Equal((ushort) Gen1ReprogrammingErrorCode.AppCrcFailed, error);
                Assert.True(service.TryAppVerify(out words, 1000));
                Assert.Equal(0u, words);
                Assert.False(service.AppReprogrammingComplete(1000));
                Assert.True(service.RequestReboot(1000));
                Assert.True(service.ConnectedToGen1InBoot());
            }
        }
    }
}
