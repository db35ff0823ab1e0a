namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// ValveType register. The code does not give the device numbers, so they follow declaration
    /// order; Unknown is 0, the value a new DiffableProperty starts with.
    /// </summary>
    public enum ValveType : ushort
    {
        Unknown,
        D3,
        D4,
        Rotary,
        RotaryClockwise,
        RotaryCounterClockwise,
        StandaloneFixed050,
        StandaloneFixed062,
        StandaloneFixed075,
        StandaloneStopToStop
    }
}
