/*
 * Reads and writes a valve's control method, and the register layout depends on the register
 * definitions. Gen1 definitions hold it in three registers: control type and source side by side,
 * plus a separate control mode, which ControlValveTypeCombinations splits and recombines. Other
 * definitions store the ControlMethod enum value directly in one register.
 */
using System;

using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations {
  public class ValveControlMethodOperation : OperationBase<ControlMethod> {
    private readonly IRegisterDefinitions _regDefs;

    public ValveControlMethodOperation( IRegisterDefinitions  regDefs) {
      _regDefs =  regDefs; 
    }

    protected override bool WriteImplementation(IConnection connection, ControlMethod valueToWrite, int millisecondsTimeout) {
      if (_regDefs is Gen1RegisterDefinitions) return WriteGen1ControlType(connection, valueToWrite, millisecondsTimeout);

      return WriteGen2ControlType(connection, valueToWrite, millisecondsTimeout);
    }

    private bool WriteGen1ControlType(IConnection connection, ControlMethod valueToWrite, int millisecondsTimeout) {
      UInt16 controlType = (UInt16)ControlValveTypeCombinations.GetControlType(valueToWrite);
      UInt16 controlSoure = (UInt16)ControlValveTypeCombinations.GetControlSource(valueToWrite);
      var controlMode = ControlValveTypeCombinations.GetControlMode(valueToWrite, Services.Gen.Gen1);
 
      var dataArray = new UInt16[2];
      dataArray[0] = controlType;
      dataArray[1] = controlSoure;

      // Because of the &&, the control mode is written only after the type and source block
      // succeeds. If the block fails, the method returns false and the mode register is left
      // unwritten.
      return WriteMultipleRegisters(connection, _regDefs.ControlType.RegisterIndex, dataArray, millisecondsTimeout) &&
        Write16BitRegister(connection, _regDefs.ControlMode.RegisterIndex, (UInt16)controlMode, millisecondsTimeout);
    }

    private bool WriteGen2ControlType(IConnection connection, ControlMethod valueToWrite, int millisecondsTimeout) {
      // The enum's numeric value is written as it is, so enum values must match the register codes
      // that ReadGen2ControlMethod accepts.
      return Write16BitRegister(connection, _regDefs.ControlMethod.RegisterIndex, (UInt16)valueToWrite, millisecondsTimeout);
    }

    protected override bool ReadImplementation(IConnection connection, out ControlMethod valueRead, int millisecondsTimeout) {
      return (_regDefs is Gen1RegisterDefinitions) ? 
        ReadGen1ControlMethod(connection, out valueRead, millisecondsTimeout) : 
        ReadGen2ControlMethod(connection, out valueRead, millisecondsTimeout);
    }

    private bool ReadGen1ControlMethod(IConnection connection, out ControlMethod valueRead, int millisecondsTimeout) {

      // This is the value returned alongside false when either read fails.
      valueRead = ControlMethod.LocalDualOnOff;

      ushort[] regData;
      ushort controlModeValue;
      var success = ReadMultiple16BitRegisters(connection, _regDefs.ControlType.RegisterIndex, 
        2, out regData, millisecondsTimeout);
      // The &= does not short-circuit, so the control mode is read even when the block read
      // failed, and the method fails if either read failed.
      success &= Read16BitRegister(connection, _regDefs.ControlMode.RegisterIndex, out controlModeValue,  millisecondsTimeout);

      if (!success) return false;

      var controlType = (ControlType)(regData[0]);
      var controlMode = (ControlMode)(controlModeValue);
      var controlSource = (ControlSource)(regData[1]);

      // Combines mode, source and type into one ControlMethod, with index 0 as type and index 1 as
      // source, matching the write order.
      valueRead = Utils.ControlValveTypeCombinations.GetOverallValveControlType(controlMode,controlSource,controlType);
      return true;
    }

    private bool ReadGen2ControlMethod(IConnection connection, out ControlMethod valueRead, int millisecondsTimeout) {
      ushort val;
      var success = Read16BitRegister(connection, _regDefs.ControlMethod.RegisterIndex, out val, millisecondsTimeout);
      // A raw value that is not a defined ControlMethod counts as a failure, and the method then
      // returns false with valueRead set to the enum's zero value.
      success &= Enum.IsDefined(typeof(ControlMethod), val);
      valueRead = (ControlMethod)((success == false) ? 0 : val);
      return success;
    }
  }
}
