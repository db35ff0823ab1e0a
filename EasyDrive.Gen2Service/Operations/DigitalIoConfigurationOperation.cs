/*
 * Reads and writes the digital I/O setup as one block of three consecutive holding registers
 * starting at DioSelection. Both directions use the same order, selection then output setup then
 * input setup, so a value that was read can be written back unchanged; DigitalIoConfiguration is
 * the plain holder for the three fields.
 */
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations
{
  public class DigitalIoConfigurationOperation : OperationBase<DigitalIoConfiguration>
  {
    readonly IRegisterDefinitions _regDefs;

    public DigitalIoConfigurationOperation(IRegisterDefinitions regDefs)
    {
      _regDefs = regDefs;
    }

    protected override bool ReadImplementation(IConnection connection, out DigitalIoConfiguration valueRead, int millsecondsTimeout)
    {
      valueRead = null;
      ushort[] values;
      var result = ReadMultiple16BitRegisters(connection, _regDefs.DioSelection.RegisterIndex, 3, out values, millsecondsTimeout);
      if (!result) return false;

      // The casts do not check the numbers, so a register value with no matching enum member still
      // yields an enum holding that number.
      valueRead = new DigitalIoConfiguration((DigitalIoSelectionEnum) values[0], (DigitalOutputSetupEnum) values[1], (DigitalInputSetupEnum) values[2]);
      return true;
    }

    protected override bool WriteImplementation(IConnection connection, DigitalIoConfiguration valueToWrite, int millsecondsTimeout)
    {
      // A null valueToWrite throws before anything is sent.
      var values = new ushort [3] {(ushort)valueToWrite.DigitalIoSelection, (ushort) valueToWrite.DigitalOutputSetup, (ushort) valueToWrite.DigitalInputSetup };
      return WriteMultipleRegisters(connection, _regDefs.DioSelection.RegisterIndex, values, millsecondsTimeout);
    }
  }

  public class DigitalIoConfiguration
  {
    public DigitalIoSelectionEnum DigitalIoSelection { get; set; }
    public DigitalOutputSetupEnum DigitalOutputSetup { get; set; }
    public DigitalInputSetupEnum DigitalInputSetup { get; set; }

    public DigitalIoConfiguration(DigitalIoSelectionEnum selection, DigitalOutputSetupEnum output,
                                  DigitalInputSetupEnum input)
    {
      DigitalIoSelection = selection;
      DigitalOutputSetup = output;
      DigitalInputSetup = input;
    }
  }
}
