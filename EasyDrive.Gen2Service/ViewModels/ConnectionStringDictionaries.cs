using System.Collections.Generic;
using System.IO.Ports;
using EasyDrive.Gen2Service.Services;
using AlsaVel.Network;


namespace EasyDrive.Gen2Service.ViewModels
{
	/// <summary>
	/// Display strings for the setting pickers. Only the keys listed here are offered to the user.
	/// The fields are public, static and mutable, and shared by every view model.
	/// </summary>
	public static class ConnectionStringDictionaries
	{

		/// <summary>
		/// Parity setting to string setting
		/// </summary>
		public static Dictionary<Parity, string> ParityDictionary = new Dictionary<Parity, string>
		{
			{Parity.None, strings.None},
			{Parity.Even, strings.Even},
			{Parity.Odd, strings.Odd},
		};

		/// <summary>
		/// Byte Order of Modbus registers to string equivalent
		/// </summary>
		public static Dictionary<Endian, string> ByteOrderDictionary = new Dictionary<Endian, string>
		{
			{Endian.LittleEndian, strings.LSB},
			{Endian.BigEndian, strings.MSB}
		};

		/// <summary>
		/// Stop bits setting to string
		/// </summary>
		public static Dictionary<StopBits, string> StopBitsDictionary = new Dictionary<StopBits, string>
		{
			{StopBits.One, "1"},
			{StopBits.Two, "2"}
		};
	}
}
