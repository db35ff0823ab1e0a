/*
 * Splits a valve ControlMethod into three parts (whether it positions or switches on/off, whether
 * Modbus or local wiring drives it, and which input mode it uses) and rebuilds a ControlMethod
 * from those three parts. The getters are extension methods on ControlMethod.
 * GetOverallValveControlType does the reverse lookup. The mode lookup also depends on the Gen
 * value, so the same method can yield a different mode on Gen1.
 */
using System.ComponentModel;
using EasyDrive.Gen2Service.Services;

namespace EasyDrive.Gen2Service.Utils
{
    public static class ControlValveTypeCombinations
    {
        public static ControlType GetControlType(this ControlMethod method)
        {
            // Only the three positioning methods give Positioning. Every other value, including
            // Local420Level, falls through to OnOff.
            return method == ControlMethod.Local420PositioningWithResistor || method == ControlMethod.Local420Positioning || method == ControlMethod.ModbusPositioning ?
                    ControlType.Positioning :
                    ControlType.OnOff;
        }

        public static ControlSource GetControlSource(this ControlMethod method)
        {
            // Only the two Modbus methods give Modbus; every other value is treated as Local.
            return (method == ControlMethod.ModbusOnOff || method == ControlMethod.ModbusPositioning) ? ControlSource.Modbus : ControlSource.Local;
        }

        public static ControlMode GetControlMode(this ControlMethod method, Gen gen)
        {
            // The Gen1 checks must come before IsPositioning, because that helper also matches
            // these two methods and would return _4_20mA. For example, Local420Positioning gives
            // SingleContact on Gen1 but _4_20mA on other generations.
            if (gen == Gen.Gen1 && method == ControlMethod.Local420PositioningWithResistor) return ControlMode.DualContact;
            if (gen == Gen.Gen1 && method == ControlMethod.Local420Positioning) return ControlMode.SingleContact;
            if (IsPositioning(method)) return ControlMode._4_20mA;
            // ModbusPositioning has already returned _4_20mA above, so only the on/off Modbus
            // method reaches this marker value.
            if (method == ControlMethod.ModbusOnOff) return ControlMode.UnusedByModbus;
            if (method == ControlMethod.Local420Level) return ControlMode._4_20mA;
            if (method == ControlMethod.LocalDualOnOff) return ControlMode.DualContact;
            if (method == ControlMethod.LocalSingleOnOff) return ControlMode.SingleContact;
            // Any ControlMethod value not matched above throws instead of getting a default mode.
            throw new InvalidEnumArgumentException("Unable to determine Control Mode");
        }

        public static ControlMethod GetOverallValveControlType(ControlMode mode, ControlSource source, ControlType type)
        {
            // With a Modbus source the mode is never checked, so any mode, UnusedByModbus
            // included, maps to the two Modbus methods.
            if (source == ControlSource.Modbus && type == ControlType.OnOff) return ControlMethod.ModbusOnOff;
            if (source == ControlSource.Modbus && type == ControlType.Positioning) return ControlMethod.ModbusPositioning;
            if (source == ControlSource.Local && mode == ControlMode._4_20mA && type == ControlType.OnOff) return ControlMethod.Local420Level;
            if (source == ControlSource.Local && mode == ControlMode._4_20mA && type == ControlType.Positioning) return ControlMethod.Local420Positioning;
            // Both SingleContact and _4_20mA positioning map back to Local420Positioning, so the
            // Gen1 and later forms of that method round-trip to the same value.
            if (source == ControlSource.Local && mode == ControlMode.SingleContact && type == ControlType.Positioning) return ControlMethod.Local420Positioning;
            if (source == ControlSource.Local && mode == ControlMode.DualContact && type == ControlType.Positioning) return ControlMethod.Local420PositioningWithResistor;
            if (source == ControlSource.Local && mode == ControlMode.SingleContact && type == ControlType.OnOff) return ControlMethod.LocalSingleOnOff;
            if (source == ControlSource.Local && mode == ControlMode.DualContact && type == ControlType.OnOff) return ControlMethod.LocalDualOnOff;
            // A Local source with UnusedByModbus, or any other unlisted combination, ends here.
            throw new InvalidEnumArgumentException("Unable to determine OverallValveControlType");
        }

        public static bool Uses420(ControlMethod method)
        {
            // Returns true only for the level and plain positioning methods;
            // Local420PositioningWithResistor gives false.
            return method == ControlMethod.Local420Level || method == ControlMethod.Local420Positioning;
        }

        private static bool IsPositioning(ControlMethod method)
        {
            return method == ControlMethod.ModbusPositioning || method == ControlMethod.Local420Positioning || method == ControlMethod.Local420PositioningWithResistor;
        }
    }
}
