/*
 * Saves a snapshot of the controller and RPU registers to a CSV file. ExportAllRegisters starts
 * two background reads, then obtains a file name on the calling thread while the reads run. If no
 * file is chosen, it cancels the token and returns false. Otherwise it waits for both reads,
 * merges the blocks of any read that returned data into one list, and writes every register value
 * as a single comma-separated line. The export succeeds when at least one read produced data and
 * the file write did not throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EasyDrive.Gen2Service.Operations;
using AlsaVel.Utils;
using Microsoft.Win32;

namespace EasyDrive.Gen2Service.Services
{
    public class ExportDataService
    {
        private readonly IOperationWithReturn<RegisterValueBlockList> _readRegistersOperation;
        private readonly IOperationWithReturn<RegisterValueBlockList> _readRpuRegistersOperation;

        public ExportDataService(OperationFactory operationFactory, RpuOperationFactory rpuOperationFactory)
        {
            // Both operations are obtained once, at construction, and are reused by every export.
            _readRegistersOperation = operationFactory.GetOperation<ExportAllDataOperation, RegisterValueBlockList>();
            _readRpuRegistersOperation = rpuOperationFactory.GetOperation<RpuExportAllDataOperation, RegisterValueBlockList>();
        }

        public bool ExportAllRegisters(bool promptForFile = true)
        {
            bool retVal = false;

            RegisterValueBlockList registers;
            string filename;
            var cancelSource = new CancellationTokenSource();
            // The reads start before the file prompt so that they overlap with the user choosing a
            // file.
            var readRegTask = new Task<RegisterValueBlockList>(ReadRegisters, cancelSource.Token);
            readRegTask.Start();
            var readRpuRegTask = new Task<RegisterValueBlockList>(ReadRpuRegisters, cancelSource.Token);
            readRpuRegTask.Start();

            var promptSuccess = TryGetFileName(promptForFile, out filename);
            if (!promptSuccess)// bail early, canceling register reading
            {
                // A token cancels only tasks that have not begun running; reads that are already
                // under way still finish, and their results are discarded.
                cancelSource.Cancel();
                return false;
            }


            registers = null;
            // The results are combined with OR, so one successful read is enough to write the
            // file. When both reads succeed, the RPU blocks are appended to the first list.
            retVal = TryGetRegisters(readRegTask, ref registers);
            retVal |= TryGetRegisters(readRpuRegTask, ref registers);

            if (retVal)
            {
                retVal = TryWriteCsv(filename, registers);
            }

            return retVal;
        }

        private bool TryWriteCsv(string filename, RegisterValueBlockList registers)
        {
            var csvBuilder = BuildCsv(registers);

            try
            {
                File.WriteAllText(filename, csvBuilder);
                return true;
            }
            catch (Exception ex)
            {
                // A failed write is logged at debug level and becomes a false result instead of an
                // exception.
                Logger.Debug(ex.Message);
                return false;
            }
        }

        private string BuildCsv(IEnumerable<RegisterValueBlock> registerValueBlocks)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var regVal in registerValueBlocks)
                foreach (var val in regVal.RegisterValues)
                    sb.Append(val + ",");
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        private static bool TryGetRegisters(Task<RegisterValueBlockList> readRegTask, ref RegisterValueBlockList registers)
        {
            // Reading .Result blocks the calling thread until the read finishes; if the read
            // threw, .Result throws an AggregateException.
            var registersTask = WaitForTaskCompletion(readRegTask);
            // The else belongs to the inner if: the first non-null result becomes the list, and
            // later results are appended to it.
            if (registersTask.Result != null)
                if (registers != null)
                    registers.AddRange(registersTask.Result);
                else
                    registers = registersTask.Result;

            return registersTask.Result != null;
        }

        private static bool TryGetFileName(bool promptForFile, out string fileName)
        {
            fileName = null;
            if (promptForFile)
            {
                var saveFileDlg = new SaveFileDialog
                {
                    FileName = "easy-drive-system-snapshot.csv",
                    DefaultExt = ".csv",
                    Filter = "Text documents (.csv)|*.csv"
                };

                var saveFileDlgResult = saveFileDlg.ShowDialog();
                // ShowDialog returns a nullable bool, so both false and null count as cancelling
                // the save.
                if (saveFileDlgResult != true)
                {
                    // bail since they have chosen to cancel the save operation
                    return false;
                }
                fileName = saveFileDlg.FileName;
            }
            else
            {
                var path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Without a prompt, the file goes to the user's Personal folder under a fixed
                // name. File.WriteAllText overwrites any earlier snapshot there.
                fileName = path + "\\easy-drive-system-snapshot.csv";
            }
            return true;
        }

        private static async Task<RegisterValueBlockList> WaitForTaskCompletion(Task<RegisterValueBlockList> task)
        {
            return await task;
        }

        private RegisterValueBlockList ReadRegisters()
        {
            RegisterValueBlockList registers;
            // The read waits up to 5000 ms. Its bool result is not checked; whatever the operation
            // put in the out value is returned, and TryGetRegisters treats null as failure.
            _readRegistersOperation.ExecuteRead(out registers, 5000);
            return registers;
        }

        private RegisterValueBlockList ReadRpuRegisters()
        {
            RegisterValueBlockList registers;
            _readRpuRegistersOperation.ExecuteRead(out registers, 5000);
            return registers;
        }
    }
}
