namespace AlsaVel.Network
{
    /// <summary>
    /// Byte order of register values. The device's numbers for it are not in the code: these
    /// follow the declaration order. Big and BigEndian are one value.
    /// </summary>
    public enum Endian
    {
        Big = 0,
        BigEndian = Big,
        LittleEndian = 1,
        BigEndianByte = 2,
    }
}
