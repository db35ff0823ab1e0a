/*
 * Reads the DiagnosticFlags register once and passes the raw bits, together with the valve
 * generation, to AlertStatuses.
 */
using AlsaVel.Network;
using EasyDrive.Modbus;
using AlsaVel.Protocol.Modbus;
using EasyDrive.Gen2Service.Utils;


namespace EasyDrive.Gen2Service.Operations {
  public class ReadAlertsOperation : OperationBase<AlertStatuses> {

    private readonly IRegisterDefinitions _regDefs;

    public ReadAlertsOperation(IRegisterDefinitions regDefs) {
      _regDefs = regDefs;
    }

    protected override bool ReadImplementation(IConnection connection, out AlertStatuses valueRead, int millsecondsTimeout) {

      valueRead = null;
      ushort diagnosticsFlag;
      var success = Read16BitRegister(connection, _regDefs.DiagnosticFlags.RegisterIndex, out diagnosticsFlag, millsecondsTimeout);

      // On a failed read, valueRead stays null.
      if (!success) return false;

      // The generation comes from the type of the register definitions: Gen1 definitions give
      // Gen1, and any others give Gen2.
      var gen = ((_regDefs is Gen1RegisterDefinitions) ? EasyDrive.Gen2Service.Services.Gen.Gen1 : EasyDrive.Gen2Service.Services.Gen.Gen2);

      valueRead = new AlertStatuses(diagnosticsFlag, gen );

      return true;
    }
  }
}
