/*
 * Maps each ControlMethod value to yes-or-no answers about which configuration settings and signal
 * types apply to it. Each answer is a fixed comparison against named enum members, so a value that
 * is not named falls on the "false" side of most checks. UsesManualPosition and UsesModbusTimeout
 * delegate to IsModbus, so those three always agree.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.ViewModels
{
  public static class ControlMethodExtensions
  {
    /// <summary>
    /// True for Modbus positioning and for every 4-20 mA method, including Local420Level, which is
    /// not a positioning method; ModbusOnOff and both contact methods get false.
    /// </summary>
    public static bool UsesDeadband(this ControlMethod controlMethod)
    {
      return controlMethod == ControlMethod.ModbusPositioning || controlMethod == ControlMethod.Local420Level || controlMethod == ControlMethod.Local420Positioning || controlMethod == ControlMethod.Local420PositioningWithResistor;
    }

    /// <summary>
    /// Accepts exactly the same three members as IsPositioning, so the two stay in step only while
    /// both lists are edited together.
    /// </summary>
    public static bool UsesLowTravelCutoff(this ControlMethod controlMethod)
    {
      return controlMethod == ControlMethod.ModbusPositioning || controlMethod == ControlMethod.Local420Positioning || controlMethod == ControlMethod.Local420PositioningWithResistor;
    }

    public static bool UsesDualContactTimeout(this ControlMethod controlMethod)
    {
      return controlMethod == ControlMethod.LocalDualOnOff;
    }

    public static bool UsesOpenClosePosition(this ControlMethod controlMethod)
    {
      return controlMethod == ControlMethod.Local420Level;
    }

    public static bool UsesManualPosition(this ControlMethod controlMethod)
    {
      return controlMethod.IsModbus();
    }

    public static bool UsesModbusTimeout(this ControlMethod controlMethod)
    {
      return controlMethod.IsModbus();
    }

    /// <summary>
    /// Returns true for every value, including any enum value not named elsewhere in this class.
    /// </summary>
    public static bool UsesNumberOfRetries(this ControlMethod controlMethod)
    {
      return true;
    }

    /// <summary>
    /// Written as an exclusion: any value except LocalSingleOnOff, including a cast value that
    /// names no member, returns true.
    /// </summary>
    public static bool UsesLossOfSignal(this ControlMethod controlMethod)
    {
      return controlMethod != ControlMethod.LocalSingleOnOff;
    }

    public static bool Uses420(this ControlMethod controlMethod)
    {
      return controlMethod == ControlMethod.Local420Level || controlMethod == ControlMethod.Local420Positioning || controlMethod == ControlMethod.Local420PositioningWithResistor;
    }

    public static bool IsDualOrSingleContact(this ControlMethod controlMethod)
    {
      return controlMethod == ControlMethod.LocalDualOnOff || controlMethod == ControlMethod.LocalSingleOnOff;
    }

    public static bool IsModbus(this ControlMethod controlMethod)
    {
      return controlMethod == ControlMethod.ModbusPositioning || controlMethod == ControlMethod.ModbusOnOff;
    }

    public static bool IsPositioning(this ControlMethod controlMethod)
    {
      return controlMethod == ControlMethod.ModbusPositioning || controlMethod == ControlMethod.Local420Positioning || controlMethod == ControlMethod.Local420PositioningWithResistor;
    }
  }
}
