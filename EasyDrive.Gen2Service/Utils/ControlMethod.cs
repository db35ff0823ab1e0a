namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// Overall control method. Gen2 holds this number in its ControlMethod register; the code does
    /// not give the device numbers, so they follow declaration order. The second set of names is
    /// the one the configuration screens use; each stands for the same value as its first name.
    /// </summary>
    public enum ControlMethod : ushort
    {
        LocalDualOnOff,
        LocalSingleOnOff,
        ModbusOnOff,
        ModbusPositioning,
        Local420Positioning,
        Local420Level,
        Local420PositioningWithResistor,

        Dual_Contact_On_Off = LocalDualOnOff,
        Single_Contact_On_Off = LocalSingleOnOff,
        Modbus_On_Off = ModbusOnOff,
        Modbus_Positioning = ModbusPositioning,
        _4_20mA_Positioning = Local420Positioning,
        _4_20mA_Level = Local420Level,
        _4_20mA_Positioning_R = Local420PositioningWithResistor,
        /// <summary>
        /// The dual contact method, the only one that uses the close contact as well as the open one.
        /// </summary>
        DualInputPositioning = LocalDualOnOff
    }
}
