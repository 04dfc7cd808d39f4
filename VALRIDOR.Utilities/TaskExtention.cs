using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections;

namespace VALRIDOR.Utilities
{
    public static class TaskExtention
    {
        /// <summary>
        /// Provides a means of doing a Task.Run with a timeout.
        /// Timeouts will need handling 
        /// Task.Wait(Timeout.Infinite) can be used to explicitly handle in other cases.
        /// </summary>
        /// <typeparam name="TResult">The awaited return type</typeparam>
        /// <param name="task">The Task to run</param>
        /// <param name="seconds">The seconds value for which you want to timeout.</param>
        /// <returns></returns>
        public static async Task<TResult> WithTimeout<TResult>(this Task<TResult> task, int seconds)
        {
            // On timeout the original task keeps running and the Delay is not cancelled; only the
            // wait ends.
            if (task == await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(seconds))))
            {
                // Awaiting the finished task rethrows its own exception rather than an
                // AggregateException.
                return await task;
            }
            else
            {
                throw new TimeoutException();
            }
        }


        public static Task ForEachAsync<T>(this IEnumerable<T> source, int dop, Func<T, Task> body)
        {
            // Splits source into dop partitions, each drained one item at a time by its own
            // Task.Run, so at most dop bodies run at once.
            return Task.WhenAll(
                from partition in Partitioner.Create(source).GetPartitions(dop)
                select Task.Run(async delegate {
                    using (partition)
                        while (partition.MoveNext())
                            await body(partition.Current);
                }));
        }

        public static async Task<List<U>> SelectAsync<T,U>(this IEnumerable<T> source, int dop, Func<T, Task<U>> body)
        {
            var allTasks = new List<Task<U>>();
            // Caps running bodies at dop; the loop waits for a free slot before starting the next
            // item.
            var throttler = new SemaphoreSlim(initialCount: dop);
            foreach (var item in source)
            {
                await throttler.WaitAsync();
                allTasks.Add(
                    Task.Run(async () =>
                    {
                        try
                        {
                            return await body(item);
                        }
                        finally
                        {
                            // Released in finally so a failing body still frees its slot.
                            throttler.Release();
                        }
                    })
                    );
            }

            // WhenAll keeps the order of its tasks, so results line up with the source.
            return (await Task.WhenAll(allTasks)).ToList();
        }

    }
}
