/*
 * Holds a memory-map segment's name, address, size and encrypted flag as read-write properties
 * behind IMapSegmentDefinition.
 */
using System.Xml.Serialization;


namespace EasyDrive.LicenseDongle
{
	public class MemoryMapSegment : IMapSegmentDefinition
	{
		private string m_Name;
		private int m_Address;
		private int m_Size;
		private bool m_Encrypted;
		

		public string Name {
			get { return this.m_Name; }
			set { this.m_Name = value; }
		}
		
		/// <summary>
		/// Setters keep any value as given; nothing checks ranges, so negative or zero numbers pass
		/// through.
		/// </summary>
		public int Address {
			get { return this.m_Address; }
			set { this.m_Address = value; }
		}
		
		public int Size {
			get { return this.m_Size; }
			set { this.m_Size = value; }
		}
		
		public bool Encrypted {
			get { return this.m_Encrypted; }
			set { this.m_Encrypted = value; }
		}
	}
}
