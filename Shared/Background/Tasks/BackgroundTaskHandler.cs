using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Shared.Background.Abstracts;
using Shared.Background.Factories;

namespace Shared.Background.Tasks
{
    /// <summary>
    /// A single queue worked through one task at a time away from the UI thread. Records are
    /// turned into tasks by BackgroundTaskFactory; a failed task waits and is tried again.
    /// </summary>
    public static class BackgroundTaskHandler
    {
        private const int idleMillis = 1000;
        private const int retryMillis = 5000;

        private static readonly List<BackgroundTask> queue = new List<BackgroundTask>();
        private static readonly object sync = new object();

        private static CancellationTokenSource cancellation;
        private static Task worker;

        public static bool IsRunning => worker != null && !worker.IsCompleted;

        public static bool TasksInQueue
        {
            get
            {
                lock (sync)
                {
                    return queue.Count > 0;
                }
            }
        }

        /// <summary>
        /// Queues the task the factory makes for a saved record (order, item, AR, payment or
        /// favourite); a record the factory makes none for is ignored.
        /// </summary>
        public static void Enqueue(object record)
        {
            var task = BackgroundTaskFactory.Create(record);

            if (task != null)
            {
                Enqueue(task);
            }
        }

        public static void Enqueue(BackgroundTask task)
        {
            lock (sync)
            {
                if (task.Target != null && queue.Any(x => x.Target == task.Target))
                {
                    return;
                }

                queue.Add(task);
            }
        }

        public static void Clear()
        {
            lock (sync)
            {
                queue.Clear();
            }
        }

        public static void Start()
        {
            if (IsRunning)
            {
                return;
            }

            cancellation = new CancellationTokenSource();
            var token = cancellation.Token;
            worker = Task.Run(() => run(token));
        }

        /// <summary>
        /// Asks the worker to stop after its current task and waits for it at most timeoutMillis.
        /// </summary>
        public static async Task Stop(int timeoutMillis)
        {
            if (!IsRunning)
            {
                return;
            }

            cancellation.Cancel();

            await Task.WhenAny(worker, Task.Delay(timeoutMillis));
        }

        private static async Task run(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                BackgroundTask task = null;

                lock (sync)
                {
                    if (queue.Count > 0)
                    {
                        task = queue[0];
                        queue.RemoveAt(0);
                    }
                }

                if (task == null)
                {
                    await delay(idleMillis, token);
                    continue;
                }

                var done = false;

                try
                {
                    done = await task.Execute();
                }
                catch
                {
                }

                if (!done)
                {
                    Enqueue(task);
                    await delay(retryMillis, token);
                }
            }
        }

        private static async Task delay(int millis, CancellationToken token)
        {
            try
            {
                await Task.Delay(millis, token);
            }
            catch (TaskCanceledException)
            {
            }
        }
    }
}
