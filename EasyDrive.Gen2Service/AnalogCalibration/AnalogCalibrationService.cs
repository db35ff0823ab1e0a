/*
 * Exposes the calibration steps to callers as nack codes. Each step gets its operation from the
 * OperationFactory and runs it with a fixed 1000 ms timeout. Enter and exit run read operations
 * that yield an AnalogCalibrationResponse, while close, open, done and cancel run write operations
 * through SetCalibration. The boolean success result of each operation is dropped, so callers see
 * only the nack code.
 */
using EasyDrive.Gen2Service.Operations;

namespace EasyDrive.Gen2Service.AnalogCalibration
{
    public class AnalogCalibrationService:IAnalogCalibrationService
    {
        private readonly OperationFactory _opFactory;
        private readonly int _millisecondsTimeout = 1000;

        public AnalogCalibrationService(OperationFactory opFactory)
        {
            _opFactory = opFactory;
        }

        public AnalogCalibrationNackCode EnterCalibration()
        {
            IOperationWithReturn<AnalogCalibrationResponse> op;
            op = _opFactory.GetOperation<EnterAnalogCalibrationOperation, AnalogCalibrationResponse>();
            AnalogCalibrationResponse response;
            op.ExecuteRead(out response, _millisecondsTimeout);
            // ExecuteRead leaves response null when the operation throws, so a failed exchange
            // reports Unknown here instead of a NullReferenceException.
            return response != null ? response.NackCode : AnalogCalibrationNackCode.Unknown;
        }

        public AnalogCalibrationNackCode ExitCalibration()
        {
            var op = _opFactory.GetOperation<ExitAnalogCalibrationOperation, AnalogCalibrationResponse>();
            AnalogCalibrationResponse response;
            op.ExecuteRead(out response, _millisecondsTimeout);
            return response != null ? response.NackCode : AnalogCalibrationNackCode.Unknown;
        }

        public AnalogCalibrationNackCode SetClose(decimal value)
        {
            IOperationWithDifferentReturnType<decimal, AnalogCalibrationNackCode> op;
            op = _opFactory.GetOperation<SetCloseCalibrationOperation, decimal, AnalogCalibrationNackCode>();
            return SetCalibration(value, op);
        }

        public AnalogCalibrationNackCode SetOpen(decimal value)
        {
            var op = _opFactory.GetOperation<SetOpenCalibrationOperation, decimal, AnalogCalibrationNackCode>();
            return SetCalibration(value, op);
        }

        public AnalogCalibrationNackCode SetDone()
        {
            var op =
                _opFactory.GetOperation<SetDoneCalibrationOperation, decimal, AnalogCalibrationNackCode>();
            // Done and cancel carry no value, so 0 is written in the value field.
            return SetCalibration(0, op);
        }

        public AnalogCalibrationNackCode SetCancel()
        {
            var op =
                 _opFactory.GetOperation<SetCancelCalibrationOperation, decimal, AnalogCalibrationNackCode>();
            return SetCalibration(0, op);
        }

        private AnalogCalibrationNackCode SetCalibration(decimal value,
            IOperationWithDifferentReturnType<decimal, AnalogCalibrationNackCode> setOperation)
        {
            AnalogCalibrationNackCode nackCode;
            // The nack code comes from the device reply, or is Unknown when no reply was recorded.
            setOperation.ExecuteWrite(value, out nackCode, _millisecondsTimeout);
            return nackCode;
        }
    }
}
