using System.Threading.Tasks;

namespace Shared.Background.Abstracts
{
    /// <summary>
    /// One piece of work for the BackgroundTaskHandler queue.
    /// </summary>
    public abstract class BackgroundTask
    {
        /// <summary>
        /// The record the task works on. While a task for a record waits in the queue, another
        /// for the same record is not added.
        /// </summary>
        public virtual object Target => null;

        /// <summary>
        /// True when the work is done; false puts the task back at the end of the queue to be
        /// tried again.
        /// </summary>
        public abstract Task<bool> Execute();
    }
}
