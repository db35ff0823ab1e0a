using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using EasyDrive.Gen2Service.Licensing.Operations;
using EasyDrive.Gen2Service.Licensing.Services;
using EasyDrive.Gen2Service.Licensing.ViewModels;
using EasyDrive.Gen2Service.ViewModels;
using EasyDrive.LicenseDongle;
using Xunit;

namespace EasyDrive.Tests
{
    public class LicensingJobsTests
    {
        /// <summary>
        /// Builds a hardware license block with bytes 36 to 39 overwritten by the expiration code.
        /// </summary>
        private static byte[] Record(string application, uint expirationCode)
        {
            var record = EasyDriveLicense.CreateHardwareLicense(application, 7, "Vendor", 1, 1, 1234, 0).ToBinaryBlob();
            BitConverter.GetBytes(expirationCode).CopyTo(record, 36);
            return record;
        }

        /// <summary>
        /// Takes the transfer operation from the line and points it at a license slot and id.
        /// </summary>
        private static TransferLicenseOperation Transfer(ValveLine line, byte index, ushort id)
        {
            var operation = (TransferLicenseOperation) line.Operations.GetOperation<TransferLicenseOperation, EasyDriveLicense>();
            operation.LicenseIndex = index;
            operation.LicenseId = id;
            return operation;
        }

        [Fact]
        public void LicencesAreViewedWithTheirExpiryAndReleasedAndRecordsSentToTheValveRefused()
        {
            using (var line = new ValveLine(new ValveStandIn.Valve()))
            {
                var service = new LicensingService(line.Operations, new NumberGenerator(), null, line.UserMessageService);
                EasyDriveLicense[] licenses;
                // A valve without licenses still answers, with an empty list.
                Assert.True(service.TryViewLicenses(out licenses, 3000));
                Assert.Empty(licenses);

                line.Valve.PutLicense(Record("Positioning", 1440));
                line.Valve.PutLicense(Record("Monitoring", 0));
                // Writing a license record to the valve is refused, and the two stored licenses
                // stay as they were.
                Assert.False(Transfer(line, 0, 0).ExecuteWrite(new EasyDriveLicense(Record("Positioning", 0), 0), 3000));
                Assert.True(service.TryViewLicenses(out licenses, 3000));
                Assert.Equal(new[] { "Positioning", "Monitoring" }, licenses.Select(license => license.ApplicationName));
                // Code 1440 reads as 1440 minutes remaining, while code 0 reads as uint.MaxValue.
                Assert.Equal(new[] { 1440u, uint.MaxValue }, licenses.Select(license => license.MinutesRemaining));
                // Positioning is enabled while a Positioning license is on the valve and drops
                // once it is released.
                Assert.True(service.PositioningEnabled);

                EasyDriveLicense released;
                // Reading through the transfer operation releases the license at index 0 and
                // removes it from the valve.
                Assert.True(Transfer(line, 0, 0x1234).ExecuteRead(out released, 3000));
                Assert.Equal("Positioning", released.ApplicationName);
                Assert.True(service.TryViewLicenses(out licenses, 3000));
                Assert.Equal("Monitoring", Assert.Single(licenses).ApplicationName);
                Assert.False(service.PositioningEnabled);
            }
        }

        /// <summary>
        /// UpgradeLicenseViewModel reads the dongles again after the key is sent; the result then
        /// stays on show.
        /// </summary>
        [Fact]
        public void ARefusedSoftwareKeyIsShownAfterTheLicencesAreReadAgain()
        {
            using (var line = new ValveLine(new ValveStandIn.Valve()))
            {
                var service = new LicensingService(line.Operations, new NumberGenerator(), null, line.UserMessageService);
                var viewModel = new UpgradeLicenseViewModel(service, null, null, new DataInvalidator(line.UserMessageService)) { SwLicenseKey = "0AFF" };
                var messages = new ConcurrentQueue<string>();
                // The command completes asynchronously, so message changes are collected and
                // polled for up to 10 s instead of asserted right after Execute.
                viewModel.PropertyChanged += (sender, e) => { if (e.PropertyName == "Message") messages.Enqueue(viewModel.Message); };
                viewModel.WriteSoftwareKeyCommand.Execute(null);
                // The USB2 read message must appear along the way, and the refusal must be the
                // final message.
                Assert.True(SpinWait.SpinUntil(() => messages.Contains("Reading USB2 licenses ...") && viewModel.Message == "Transfer failed.", 10000));
            }
        }

        [Fact]
        public void ARefusedReleaseGivesNoLicence()
        {
            using (var line = new ValveLine(new ValveStandIn.Valve()))
            {
                line.Valve.PutLicense(Record("Positioning", 0));
                EasyDriveLicense released;
                // The release at index 2 with id 1 fails, and the out value stays null.
                Assert.False(Transfer(line, 2, 1).ExecuteRead(out released, 3000));
                Assert.Null(released);
            }
        }
    }
}
