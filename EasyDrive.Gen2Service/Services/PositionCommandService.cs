/*
 * Sends position setpoints to the device from one background thread, so callers never block on the
 * write. Setting TargetPosition stores the value as the pending command under a lock and starts
 * the thread on first use. The thread polls every 100 ms and takes and clears the pending value,
 * so rapid successive settings collapse to the most recent one.
 */
using System.Threading;
using EasyDrive.Gen2Service.Operations;

namespace EasyDrive.Gen2Service.Services
{
    public class PositionCommandService
    {
        readonly object _nextCommandLock = new object();
        decimal _targetPosition;
        decimal? _nextPositionCommand;
        Thread _commandThread;
        private readonly OperationFactory _operationFactory;

        public decimal TargetPosition
        {
            get { return _targetPosition; }
            set
            {
                lock (_nextCommandLock)
                {
                    _nextPositionCommand = _targetPosition = value;
                    // Created once under the lock. Its loop never ends, and as a background thread
                    // it does not keep the process alive.
                    if (_commandThread == null)
                    {
                        _commandThread = new Thread(WritePosition) { IsBackground = true };
                        _commandThread.Start();
                    }
                }
            }
        }

        public void SetPosition(decimal pos)
        {
            TargetPosition = pos;
        }

        public PositionCommandService(OperationFactory operationFactory)
        {
            _operationFactory = operationFactory;
        }

        private void WritePosition()
        {
            var attempts = 0;
            while (true)
            {
                SendCommandIfNeeded(attempts,3);
                Thread.Sleep(100);
            }
        }

        private void SendCommandIfNeeded(int attempts, int maxAttempts)
        {
            decimal nextCommand;

            while (NewCommandReady(out nextCommand))
                SendCommand(attempts, maxAttempts, nextCommand);
        }

        private void SendCommand(int attempts, int maxAttempts, decimal targetPosition)
        {

            var positionCommand
                = _operationFactory.GetOperation<SetPositionOperation, decimal>();

            // Retries while the write fails and attempts is below 3. Starting from 0, this allows
            // at most four writes before the value is dropped.
            while (positionCommand.ExecuteWrite(targetPosition, 500) == false && attempts < maxAttempts)
                attempts++;

            // Pauses after every command, even a successful one. Values set in the meantime wait
            // in the pending slot, and only the latest is sent.
            Thread.Sleep(1500);
        }

        private bool NewCommandReady(out decimal nextCommand)
        {
            bool newCommand;
            
            lock (_nextCommandLock)
            {
                newCommand = _nextPositionCommand.HasValue;
                // Reading and clearing under the setter's lock means a concurrently set value is
                // either taken now or left pending, never sent twice.
                nextCommand = _nextPositionCommand ?? 0;
                _nextPositionCommand = null;
                return newCommand;
            }
        }
    }
}
