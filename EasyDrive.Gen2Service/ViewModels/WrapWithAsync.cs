/*
 * Runs a delegate on a new task started on the current task scheduler and returns that task, so
 * callers can await its completion or, in the generic form, its result.
 */
namespace EasyDrive.Gen2Service.ViewModels
{
    using System;
    using System.Threading.Tasks;

    public static class WrapWithAsync
    {
        public static Task WrapAndStart(Action action)
        {
            Task task = new Task(action);
            task.Start();
            return task;
        }
    }

    /// <summary>
    /// Task wrapper utilities.
    /// https://blogs.msdn.microsoft.com/pfxteam/2011/10/24/task-run-async-and-beyond/
    /// </summary>
    public static class WrapWithAsync<T>
    {
        public static async Task<T> WrapAndStart(Func<T> func)
        {
            Task<T> task = new Task<T>(func);
            task.Start();
            // Awaiting here rethrows an exception thrown by func to the caller.
            return await task;
        }
    }
}
