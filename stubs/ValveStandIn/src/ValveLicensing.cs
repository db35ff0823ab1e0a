// Stands in for the valve's licence store: the licensing transport as the program frames it
// (ModbusDataAccessLicensingExtensions). It starts with no licences and refuses every software key
// and every licence record sent over the line.
using System;
using System.Collections.Generic;

namespace ValveStandIn
{
    public partial class Valve
    {
        // Function code, commands and slot count as ModbusDataAccessLicensingExtensions chose them.
        private const byte LicensingFunctionCode = 0x42;
        private const byte ViewLicensesCommand = 1;
        private const byte ReadLicenseExpirationsCommand = 2;
        private const byte InstallLicenseCommand = 3;
        private const byte ReleaseLicenseCommand = 4;
        private const byte TransferSwLicenseCommand = 5;
        private const int LicenseSlots = 4;
        private const byte LicensingAck = 0x80;
        private const byte LicensingNack = 0x00;

        /// <summary>
        /// The record as EasyDriveLicense lays it out: 52 bytes, values low byte first.
        /// </summary>
        private const int LicenseRecordSize = 52;
        private const int LicenseExpirationCodeOffset = 36;
        private const int LicenseTypeOffset = 50;

        /// <summary>
        /// Installed licences in the lowest slots, no gaps, each with the time it was installed.
        /// </summary>
        private readonly List<(byte[] Record, DateTime Installed)> _licenses = new List<(byte[] Record, DateTime Installed)>();
        /// <summary>
        /// The id of the last release; a request that repeats it is refused, so a repeated release
        /// frees no second licence.
        /// </summary>
        private int _lastReleaseId = -1;

        partial void AddLicensingFunctions()
        {
            _functions[LicensingFunctionCode] = Licensing;
        }

        /// <summary>
        /// Test use: puts a licence record into the lowest free slot, as installed now.
        /// </summary>
        public void PutLicense(byte[] record)
        {
            lock (_licenses)
            {
                if (!InstallLicense(record))
                {
                    throw new InvalidOperationException("No free licence slot for a 52-byte record.");
                }
            }
        }

        /// <summary>
        /// Request fc, command, data; reply fc, command, ack, then data as long as the program
        /// reads for that command, also when refused. Only the controller holds licences.
        /// </summary>
        private byte[] Licensing(byte[] request)
        {
            if (ForRpu || request.Length < 2)
            {
                return ExceptionReply(request[0], IllegalFunction);
            }
            var data = new byte[request.Length - 2];
            Array.Copy(request, 2, data, 0, data.Length);
            lock (_licenses)
            {
                switch (request[1])
                {
                    case ViewLicensesCommand:
                        return LicensingReply(request, true, ViewLicenses());
                    case ReadLicenseExpirationsCommand:
                        return LicensingReply(request, true, LicenseExpirations());
                    case InstallLicenseCommand:
                    case TransferSwLicenseCommand:
                        // The licence check stays in force: the stand-in cannot tell a genuine
                        // record from a made-up one, so no record or software key is ever taken.
                        return LicensingReply(request, false, new byte[0]);
                    case ReleaseLicenseCommand:
                        var record = data.Length == 3 ? ReleaseLicense(data[0], (data[1] << 8) | data[2]) : null;
                        return LicensingReply(request, record != null, record ?? new byte[LicenseRecordSize]);
                    default:
                        return ExceptionReply(request[0], IllegalDataValue);
                }
            }
        }

        private static byte[] LicensingReply(byte[] request, bool accepted, byte[] data)
        {
            var reply = new byte[3 + data.Length];
            reply[0] = request[0];
            reply[1] = request[1];
            reply[2] = accepted ? LicensingAck : LicensingNack;
            data.CopyTo(reply, 3);
            return reply;
        }

        /// <summary>
        /// The count of installed licences, the count of records that follow, then per slot the
        /// licence type byte and the record; an empty slot reads as erased (all 0xFF, vendor id
        /// 0xFFFF).
        /// </summary>
        private byte[] ViewLicenses()
        {
            var data = new byte[2 + LicenseSlots * (1 + LicenseRecordSize)];
            data[0] = (byte) _licenses.Count;
            data[1] = LicenseSlots;
            for (var slot = 0; slot < LicenseSlots; slot++)
            {
                var index = 2 + slot * (1 + LicenseRecordSize);
                if (slot < _licenses.Count)
                {
                    data[index] = _licenses[slot].Record[LicenseTypeOffset];
                    _licenses[slot].Record.CopyTo(data, index + 1);
                }
                else
                {
                    for (var i = 0; i < 1 + LicenseRecordSize; i++)
                    {
                        data[index + i] = 0xFF;
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Minutes left per slot, high byte first; an empty slot has 0. The code does not give the
        /// meaning of the expiration code: it is the licence's minutes from installation, and 0
        /// (what the hardware licence factory leaves) means it never expires (uint.MaxValue).
        /// </summary>
        private byte[] LicenseExpirations()
        {
            var data = new byte[LicenseSlots * 4];
            for (var slot = 0; slot < _licenses.Count; slot++)
            {
                var minutes = BitConverter.ToUInt32(_licenses[slot].Record, LicenseExpirationCodeOffset);
                var elapsed = (DateTime.UtcNow - _licenses[slot].Installed).TotalMinutes;
                var left = minutes == 0 ? uint.MaxValue : (uint) Math.Max(0, minutes - Math.Floor(elapsed));
                data[4 * slot] = (byte) (left >> 24);
                data[4 * slot + 1] = (byte) (left >> 16);
                data[4 * slot + 2] = (byte) (left >> 8);
                data[4 * slot + 3] = (byte) left;
            }
            return data;
        }

        private bool InstallLicense(byte[] record)
        {
            if (record.Length != LicenseRecordSize || _licenses.Count == LicenseSlots)
            {
                return false;
            }
            _licenses.Add(((byte[]) record.Clone(), DateTime.UtcNow));
            return true;
        }

        /// <summary>
        /// Frees the slot and returns its record; the licences above it move down. An empty slot
        /// or a repeated id gives null.
        /// </summary>
        private byte[] ReleaseLicense(int index, int id)
        {
            if (index >= _licenses.Count || id == _lastReleaseId)
            {
                return null;
            }
            var record = _licenses[index].Record;
            _licenses.RemoveAt(index);
            _lastReleaseId = id;
            return record;
        }
    }
}
