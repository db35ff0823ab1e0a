using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  /// <summary>
  /// Reads and writes the movement settings as one block of consecutive registers that starts at
  /// the loss-of-signal register. Gen1 and Gen2 use a different layout and scaling for this block.
  /// </summary>
  public class MovementConfigurationOperation : OperationBase<MovementConfiguration> {

    private readonly IRegisterDefinitions _regDefs;

    public MovementConfigurationOperation(IRegisterDefinitions regDefs) {
      _regDefs = regDefs;
    }

    /// <summary>
    /// This function returns true if all the movement configurations were read successfully
    /// </summary>
    protected override bool ReadImplementation(IConnection connection, out MovementConfiguration valueRead, int millisecondsTimeout) {
      valueRead = null;

      ushort[] regData;

      // A short reply is rejected here, so the parsers never index past the array. On failure
      // valueRead stays null.
      if (ReadMultiple16BitRegisters(connection, StartRegister, _registerCount, out regData, millisecondsTimeout) == false ||
          regData.Length != _registerCount) {
        return false;
      }

      // Any definitions other than Gen1RegisterDefinitions are treated as Gen2.
      valueRead = (_regDefs is Gen1RegisterDefinitions) ? ParseGen1Data(regData) : ParseGen2Data(regData);

      return true;
    }

    /// <summary>
    /// Writes all the movement configurations
    /// </summary>
    protected override bool WriteImplementation(IConnection connection, MovementConfiguration valueToWrite, int millisecondsTimeout) {

      // This register is seperate from the others because, on old models of the Gen2,
      // it was not grouped with the other registers
      bool writtenSuccessfully = Write16BitRegister(connection, _regDefs.AnalogOnOffOpenPosition.RegisterIndex, (ushort)(valueToWrite.AnalogOnOffOpenPosition / 0.1M), millisecondsTimeout);

      // Writes all the values together
      var regData = (_regDefs is Gen1RegisterDefinitions) ? EncodeGen1Data(valueToWrite) : EncodeGen2Data(valueToWrite);

      writtenSuccessfully &= WriteMultipleRegisters(connection, StartRegister, regData, millisecondsTimeout);
      // Retries are written after the block, on their own. The &= does not short-circuit, so these
      // writes still run when an earlier write failed, and the result is false if any write
      // failed.
      writtenSuccessfully &= Write16BitRegister(connection, _regDefs.NumberOfRetries.RegisterIndex, (ushort)valueToWrite.NumberOfRetries, millisecondsTimeout);

      return writtenSuccessfully;
    }

    /// <summary>
    /// Gen1 values are unscaled whole numbers and the cast drops any fraction. A value outside
    /// 0..65535 makes the decimal cast throw OverflowException.
    /// </summary>
    private ushort[] EncodeGen1Data(MovementConfiguration valueToWrite) {

      return new ushort[]{
        (ushort)(valueToWrite.LossOfSignalPosition),
        (ushort)(valueToWrite.Deadband),
        (ushort)(valueToWrite.LowTravelCutoffPosition),
        (ushort)(valueToWrite.ModbusTimeout),
      };
    }

    private MovementConfiguration ParseGen1Data(ushort[] data) {
      return new MovementConfiguration {
        LossOfSignalPosition = data[0],
        Deadband = data[1],
        LowTravelCutoffPosition = data[2],
        ModbusTimeout = data[3],
      };
    }

    /// <summary>
    /// Positions and deadband are stored in tenths, so 45.5 becomes 455. The cast throws
    /// OverflowException below 0 or above 6553.5. Only seven registers go in this block, and
    /// retries are written separately.
    /// </summary>
    private ushort[] EncodeGen2Data(MovementConfiguration valueToWrite) {

      return new ushort[]{
        (ushort)(valueToWrite.LossOfSignalPosition / 0.1M),
        (ushort)(valueToWrite.ModbusTimeout),
        (ushort)(valueToWrite.DualContactTimeout),
        (ushort)(valueToWrite.Deadband / 0.1M),
        (ushort)(valueToWrite.LowTravelCutoffPosition / 0.1M),
        (ushort)(valueToWrite.AnalogOnOffClosePosition / 0.1M),
        (ushort)(valueToWrite.AnalogOnOffOpenPosition / 0.1M),
      };
    }

    /// <summary>
    /// This reverses the encoding, so 455 reads back as 45.5. It needs at least ten entries, which
    /// _registerCount guarantees for Gen2.
    /// </summary>
    private MovementConfiguration ParseGen2Data(ushort[] data) {
      return new MovementConfiguration {
        LossOfSignalPosition = data[0]*0.1M,
        ModbusTimeout = data[1],
        DualContactTimeout = data[2],
        Deadband = data[3]*0.1M,
        LowTravelCutoffPosition = data[4]*0.1M,
        AnalogOnOffClosePosition = data[5]*0.1M,
        AnalogOnOffOpenPosition = data[6]*0.1M,
        // The Gen 2 can also have different analog close/open percents than the On/Off values, but,
        // since the ABE app only allows you to have an analog if the On/Off contact is set to
        // the same percentages, we're going to use that logic in our app
        AnalogCloseValue = data[7]*0.1M,
        AnalogOpenValue = data[8]*0.1M,
        NumberOfRetries = data[9],
      };
    }

    /// <summary>
    /// This must cover the highest index each parser reads: 4 registers for Gen1 (0..3) and 10 for
    /// Gen2 (0..9).
    /// </summary>
    private ushort _registerCount { get { return (ushort)((_regDefs is Gen1RegisterDefinitions) ? 4 : 10); } }

    private ushort StartRegister { get { return _regDefs.LossOfSignalPosition.RegisterIndex; } }
  }

  /// <summary>
  /// Scaled positions and whole counts share decimal fields. Fields that Gen1 does not have stay 0
  /// after a Gen1 read.
  /// </summary>
  public class MovementConfiguration {
    public decimal LossOfSignalPosition;
    public decimal ModbusTimeout;
    public decimal DualContactTimeout;
    public decimal Deadband;
    public decimal LowTravelCutoffPosition;
    public decimal AnalogOnOffClosePosition;
    public decimal AnalogOnOffOpenPosition;
    public decimal AnalogCloseValue;
    public decimal AnalogOpenValue;
    public decimal NumberOfRetries;
  }
}
