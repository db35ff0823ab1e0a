/*
 * Sends log messages through a queue to a background task, and supplies a trace listener that
 * writes to a file. Logger methods only enqueue entries. A task started by the static constructor
 * drains the queue every few milliseconds into Trace.WriteLine, using the level name as the
 * category. Calls to the logging methods are compiled in only for builds that define the named
 * symbols.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace AlsaVel.Utils
{
    /// <summary>
    /// Writes trace text to a file in a folder under local application data. If construction fails,
    /// the writer stays null and every override does nothing.
    /// </summary>
    internal class ListenerWithMaxFileSize : TraceListener
    {
        readonly StreamWriter _traceWriter;
        public ListenerWithMaxFileSize(string fileName)
        {
            try
            {
                //unimportant exceptions will be swallowed
                var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var storagePath = localAppData + @"\Emerson";
                var logfilePath = storagePath + "\\" + fileName;
                var fi = new FileInfo(logfilePath);
                //overwrite the file if it's bigger than 20MB
                var append = !(fi.Exists && fi.Length > 20000 * 1000);
                // Creates the folder before the writer is opened, since opening a file in a
                // missing folder fails.
                Directory.CreateDirectory(storagePath);
                _traceWriter = new StreamWriter(logfilePath, append);
                _traceWriter.WriteLine("\n\nApplication starting ...");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public override void Write(string message)
        {
            _traceWriter?.Write(message);
        }

        public override void WriteLine(string message)
        {
            _traceWriter?.WriteLine(message);
        }

        public override void Flush()
        {
            _traceWriter?.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _traceWriter != null)
            _traceWriter.Close();
        }
    }
    /// <summary>
    ///     Public Logger class with Conditional Attributes
    /// </summary>
    public static class Logger
    {
        enum Level {
            Fatal,
            Error,
            Warning,
            Debug,
            Info
        };

        static readonly ConcurrentQueue<LogEntry> _messageQueue;
        static readonly Task _loggingTask;

        class LogEntry
        {
            public string Message { get; private set; }
            public string LevelString { get; private set; }

            public LogEntry(string message, Level level)
            {
                Message = message;
                LevelString = level.ToString();
            }
        }

        /// <summary>
        /// Callers compile these calls only when their build defines DEBUG or RELEASE; Debug and
        /// Info below require DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        [Conditional("RELEASE")]
        public static void Fatal(string message)
        {
            WriteEntry(message, Level.Fatal);
        }

        [Conditional("RELEASE")]
        [Conditional("DEBUG")]
        public static void Error(string message)
        {
            WriteEntry(message, Level.Error);
        }
        [Conditional("RELEASE")]
        [Conditional("DEBUG")]
        public static void Error(Exception ex)
        {
            // Only the exception's message is logged, without its type or stack trace.
            WriteEntry(ex.Message, Level.Error);
        }
        [Conditional("RELEASE")]
        [Conditional("DEBUG")]
        public static void Warning(string message)
        {
            WriteEntry(message, Level.Warning);
        }

        [Conditional("DEBUG")]
        public static void Debug(string message)
        {
            WriteEntry(message, Level.Debug);
        }

        [Conditional("DEBUG")]
        public static void Info(string message)
        {
            WriteEntry(message, Level.Info);
        }

        /// <summary>
        /// Enqueues without blocking the caller. Once the queue holds 5000 entries, new messages
        /// are dropped while older ones stay queued.
        /// </summary>
        static void WriteEntry(string message, Level level)
        {
            //Limit queue to 5000 entries
            if (_messageQueue.Count < 5000)
                _messageQueue.Enqueue(new LogEntry(message, level));
        }

        /// <summary>
        /// Loops on the task for the life of the process. It writes each dequeued entry in order,
        /// then sleeps 3 ms once the queue is empty.
        /// </summary>
        static void Log()
        {
            LogEntry entry;

            while (true)
            {
                while (_messageQueue.TryDequeue(out entry))
                {
                    Trace.WriteLine(entry.Message, entry.LevelString);
                }

                Thread.Sleep(3);
            }
        }

        /// <summary>
        /// Runs before any Logger member is first used, so the queue exists before WriteEntry or
        /// Log touch it.
        /// </summary>
        static Logger()
        {
            _messageQueue = new ConcurrentQueue<LogEntry>();
            _loggingTask = new Task(Log);
            _loggingTask.Start();
        }
    }
}
