/*
 * Limits how many actions are handed out at once, using a fixed array of task slots. RunTask
 * reserves a place in the count and fills the first empty or completed slot. When that task
 * completes, the count drops and a ThreadCount change notification is raised. WaitAll awaits every
 * task in the array in turn.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Shared;

namespace FolderExplorer
{
    public class ThreadPool : BindableObject
    {
        object lockObject = new object();

        private int threadcount = 0;
        private int maxthreadcount = 0;

        public int MaxThreadCount { get => maxthreadcount; set
            {
                maxthreadcount = value;
                // Setting the maximum replaces the slot array, which drops the references to any
                // earlier tasks.
                tasks = new Task[value];
            }
        }

        public int ThreadCount { get => threadcount; }

        public Task[] tasks { get; set; }

        public ThreadPool(int threadcount)
        {
            MaxThreadCount = threadcount;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Task RunTask(System.Action action)
        {
            lock (lockObject)
            {
                var now = System.Threading.Interlocked.Increment(ref threadcount);
                // Past the limit, the reservation is undone and null is returned, so callers must
                // check for null.
                if (now > MaxThreadCount)
                {
                    System.Threading.Interlocked.Decrement(ref threadcount);
                    return null;
                }
                else
                {
                    for (int i = 0; i < MaxThreadCount; i++)
                    {
                        if (tasks[i] == null || tasks[i].IsCompleted)
                        {
                            // The task is created but not started, so the caller has to start it.
                            // Its completion callback, which releases the count, runs only after
                            // it finishes.
                            tasks[i] = new Task(action);


                            tasks[i].GetAwaiter().OnCompleted(() =>
                            {
                                System.Threading.Interlocked.Decrement(ref threadcount);
                                RaisePropertyChanged(nameof(ThreadCount));
                            });

                            return tasks[i];
                        }
                    }
                }
                return null;
            }
        }

        public async Task WaitAll()
        {
            if (tasks != null)
            {
                foreach (var task in tasks)
                {
                    if (task != null)
                    {
                        // Tasks are awaited one after another. A faulted task throws here and ends
                        // the wait.
                        await task.ConfigureAwait(false);
                    }
                }
            }
        }
    }
}
