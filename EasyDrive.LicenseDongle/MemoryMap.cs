using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EasyDrive.LicenseDongle
{
	/// <summary>
	/// This class is an object representation of the USB key memory map.
	/// </summary>
	public class MemoryMap
	{
		/// <summary>
		/// Read from the first 20 bytes of the map and, when writing, padded with zeros to 20
		/// bytes.
		/// </summary>
		private string _serialNumber;
		private uint _revision;
		private KeyInformation[] _keys;
		private uint _eventLogIndex;
		private EventLogInformation[] _log;

		/// <summary>
		/// The USB key's serial number.
		/// </summary>
		public string SerialNumber
		{
			get { return _serialNumber; }
			set { _serialNumber = value; }
		}

		/// <summary>
		/// The memory-map revision number.
		/// </summary>
		public UInt32 Revision
		{
			get { return _revision; }
			set { _revision = value; }
		}

		/// <summary>
		/// The array of license keys.  By default the USB keys can store 8 keys.  You may need to
		/// update the memory map should you need to store more keys.
		/// </summary>
		public KeyInformation[] Keys
		{
			get { return _keys; }
			set { _keys = value; }
		}

		/// <summary>
		/// The event-log index.  This should be between 0-19; values outside of this range will cause 
		/// the USB key to malfunction.
		/// </summary>
		public UInt32 EventLogIndex
		{
			get { return _eventLogIndex; }
			set { _eventLogIndex = value; }
		}

		/// <summary>
		/// The array of event-log entries.  By default the USB keys can store 20 entries.  You may need to 
		/// update the memory map should you need to store more log entries.
		/// </summary>
		public EventLogInformation[] Log
		{
			get { return _log; }
			set { _log = value; }
		}

		/// <summary>
		/// Definition of the USB-key memory map.
		/// </summary>
		public static IMapSegmentDefinition[] MapDefinition;
		public static readonly MemoryMapSegment EventLogIndexSegment;
		public static readonly MemoryMapSegment RevisionSegment;
		public static readonly MemoryMapSegment[] LicenseKeys;
		public static readonly MemoryMapSegment[] LogEntries;

		/// <summary>
		/// Exact byte length of a map blob; the byte-array constructor rejects any other length and
		/// the write path pads up to it.
		/// </summary>
		public const int MemoryMapSize = 4023;

		/// <summary>
		/// Static initialization of the memory-map definition.
		/// </summary>
		static MemoryMap()
		{
			// Specific mappings.
			EventLogIndexSegment = new MemoryMapSegment { Name = "EventLogIndex", Address = 1020, Size = 4, Encrypted = true };
			// Kept separate from the license-key slots so the reader can seek straight to address
			// 64.
			RevisionSegment = new MemoryMapSegment { Name = "Revision", Address = 64, Size = 4, Encrypted = false };
			// Slots are 64 bytes apart but only 48 bytes are used, e.g. slot 2 starts at 128 + 64
			// = 192.
			LicenseKeys = new[]
			{
				new MemoryMapSegment { Name = "LicenseKey1", Address = 128, Size = 48, Encrypted = true },
				new MemoryMapSegment { Name = "LicenseKey2", Address = 192, Size = 48, Encrypted = true },
				new MemoryMapSegment { Name = "LicenseKey3", Address = 256, Size = 48, Encrypted = true },
				new MemoryMapSegment { Name = "LicenseKey4", Address = 320, Size = 48, Encrypted = true },
				new MemoryMapSegment { Name = "LicenseKey5", Address = 384, Size = 48, Encrypted = true },
				new MemoryMapSegment { Name = "LicenseKey6", Address = 448, Size = 48, Encrypted = true },
				new MemoryMapSegment { Name = "LicenseKey7", Address = 512, Size = 48, Encrypted = true },
				new MemoryMapSegment { Name = "LicenseKey8", Address = 576, Size = 48, Encrypted = true },
				new MemoryMapSegment { Name = "LicenseKey9", Address = 640, Size = 48, Encrypted = true },
				new MemoryMapSegment { Name = "LicenseKey10", Address = 704, Size = 48, Encrypted = true },
			};

			// Entries are 64 bytes apart with 32 bytes used, so entry 20 starts at 1024 + 19 * 64
			// = 2240.
			LogEntries = new[]
				{
					new MemoryMapSegment { Name = "EventLogEntry1", Address = 1024, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry2", Address = 1088, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry3", Address = 1152, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry4", Address = 1216, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry5", Address = 1280, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry6", Address = 1344, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry7", Address = 1408, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry8", Address = 1472, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry9", Address = 1536, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry10", Address = 1600, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry11", Address = 1664, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry12", Address = 1728, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry13", Address = 1792, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry14", Address = 1856, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry15", Address = 1920, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry16", Address = 1984, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry17", Address = 2048, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry18", Address = 2112, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry19", Address = 2176, Size = 32, Encrypted = true },
					new MemoryMapSegment { Name = "EventLogEntry20", Address = 2240, Size = 32, Encrypted = true },
				};

			// Definition of the memory-map.
			var fields = new List<MemoryMapSegment>();
			// Order here is the order TryReadDongleBlock walks when decrypting encrypted segments;
			// unencrypted ones are skipped.
			fields.Add(new MemoryMapSegment { Name = "SerialNumber", Address = 0, Size = 20, Encrypted = false });
			fields.Add(new MemoryMapSegment { Name = "Revision", Address = 64, Size = 4, Encrypted = false });
			fields.AddRange(LicenseKeys);
			fields.Add(EventLogIndexSegment);
			fields.AddRange(LogEntries);
			MapDefinition = fields.ToArray();
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="MemoryMap"/> class.
		/// </summary>
		public MemoryMap()
		{
			// Only 8 of the 10 defined license-key slots are read or written, because these array
			// lengths drive both loops.
			Keys = new KeyInformation[8];
			// Must match the 20 LogEntries segments, since the reader steps 64 bytes per entry
			// from address 1024.
			Log = new EventLogInformation[20];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MemoryMap"/> class.
		/// </summary>
		/// <param name="binaryData">The binary data.</param>
		public MemoryMap(byte[] binaryData)
			: this()
		{
			// A short array would make BinaryReader hit end of stream partway, so the length is
			// checked first.
			if (binaryData.Length != MemoryMapSize)
				throw new ArgumentException("Invalid binary data for memory map.");

			using (var memory = new MemoryStream(binaryData))
			using (var reader = new BinaryReader(memory, Encoding.ASCII))
			{
				// The serial number occupies the first 20 bytes, so the stream is already
				// positioned at address 0.
				SerialNumber = KeyHelpers.ReadString(reader, 20);
				reader.BaseStream.Position = RevisionSegment.Address;
				Revision = reader.ReadUInt32();
				reader.BaseStream.Position = LicenseKeys[0].Address;
				// Reading runs sequentially rather than seeking to each LicenseKeys address; the
				// 48 + 16 byte stride keeps the two in step.
				for (int i = 0; i < Keys.Length; i++)
				{
					var currentPos = reader.BaseStream.Position;
					var keyData = reader.ReadBytes(KeyInformation.BinaryLength);
					// The absolute offset is passed along with the bytes so each entry knows its
					// own place in the map.
					Keys[i] = new KeyInformation(keyData, (int)currentPos);
					// Skips the unused 16-byte tail so the next read lands on the next 64-byte
					// slot.
					reader.ReadBytes(16);
				}
				// Address 1020 lies after the last key read, 128 + 8 * 64 = 640, so the reader has
				// to seek.
				reader.BaseStream.Position = EventLogIndexSegment.Address;
				EventLogIndex = reader.ReadUInt32();
				reader.BaseStream.Position = LogEntries[0].Address;
				for (int i = 0; i < Log.Length; i++)
				{
					var currentPos = reader.BaseStream.Position;
					var entryData = reader.ReadBytes(EventLogInformation.BinaryLength);
					Log[i] = new EventLogInformation(entryData, (int)currentPos);
					// Skips the 32-byte gap between entries; after entry 20 the position is 2304.
					reader.ReadBytes(32);
				}
			}
		}

		/// <summary>
		/// Serializes this object into a segment of binary data prepared for output to the USB key.
		/// </summary>
		/// <returns>Binary data that can be written to the USB key to store this USB-key memory map.</returns>
		public byte[] ToBinaryBlob()
		{
			// The initial capacity is only a hint; the final length is set by the zero fill at the
			// end.
			using (var memory = new MemoryStream(MemoryMapSize))
			{
				using (var writer = new BinaryWriter(memory, Encoding.ASCII))
				{
					// Write/pad the serial number.
					var remainder = new byte[20 - SerialNumber.Length];
					// ASCII gives one byte per character, so serial plus padding fills exactly 20
					// bytes.
					var serial = Encoding.ASCII.GetBytes(SerialNumber);
					writer.Write(serial);
					writer.Write(remainder);
					// Revision.
					writer.BaseStream.Position = RevisionSegment.Address;
					writer.Write(Revision);
					//Writers license keys.
					writer.BaseStream.Position = LicenseKeys[0].Address;
					var padding = new byte[16];
					foreach (var key in Keys)
					{
						writer.Write(key.ToBinaryBlob());
						// The 16 zero bytes fill the slot out to its 64-byte stride, matching the
						// reader.
						writer.Write(padding);
					}
					// Event-log index.
					writer.BaseStream.Position = EventLogIndexSegment.Address;
					writer.Write(EventLogIndex);
					// Event-log entries.
					writer.BaseStream.Position = LogEntries[0].Address;
					padding = new byte[32];
					foreach (var log in Log)
					{
						writer.Write(log.ToBinaryBlob());
						// Each log blob must be 32 bytes; the 32 zero bytes keep the 64-byte
						// stride.
						writer.Write(padding);
					}
					
					// Write the remainder.
					var remaining = MemoryMapSize - memory.Position;
					writer.Write(new byte[remaining]);
				}
				// Return the data.
				return memory.ToArray();
			}
		}
	}
}
