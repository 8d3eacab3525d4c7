/*
 * Runs work synchronously on a pooled dedicated thread whose stack size is fixed when the thread
 * is created. Execute takes the most recently returned idle worker or starts a new one. It hands
 * the worker the work with the caller's execution context, blocks until the worker signals
 * completion, and then puts the worker back into the shared idle list. Each worker waits for work
 * with a timeout; if it is still in the idle list when the timeout expires, it leaves the pool and
 * its thread ends.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Draritix.Sql.V1;

/// <summary>
/// Reuses threads for synchronous, one-shot parser and compiler work.
/// </summary>
public static class ParserThreads
{
    /// <summary>
    /// An idle worker releases its reserved stack after this period of inactivity.
    /// </summary>
    internal static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds
    (
        30
    );

    private static readonly object SyncRoot = new();

    /// <summary>
    /// Guarded by SyncRoot and used as a stack, so the most recently returned worker is reused
    /// first.
    /// </summary>
    private static readonly List<ParserWorkerThread> IdleWorkers = new();

    private static long startedCount;

    /// <summary>
    /// Gets the number of pooled worker threads created since process start.
    /// </summary>
    public static long StartedCount => Interlocked.Read
    (
        ref startedCount
    );

    /// <summary>
    /// Gets the number of idle pooled worker threads.
    /// </summary>
    public static int IdleCount
    {
        get
        {
            lock (SyncRoot)
            {
                return IdleWorkers.Count;
            }
        }
    }

    internal static void Execute
    (
        Action work,
        int maximumStackSize
    )
    {
        // A dedicated worker with a reserved stack runs the work while the caller waits synchronously for it.
        ParserWorkerThread? worker = null;
        lock (SyncRoot)
        {
            if (IdleWorkers.Count > 0)
            {
                // Removing the worker under the lock means RetireIfIdle can no longer find it, so
                // it cannot retire between being handed out and receiving work.
                worker = IdleWorkers[
                    IdleWorkers.Count - 1];
                IdleWorkers.RemoveAt
                (
                    IdleWorkers.Count - 1
                );
            }
        }

        // maximumStackSize only applies here; a reused worker keeps the stack size it was created
        // with.
        if (worker == null)
        {
            worker = new ParserWorkerThread
                (
                    maximumStackSize
                );
        }

        // The captured context, such as async-local values, flows into the worker through
        // ExecutionContext.Run; when capture returns null because flow is suppressed, the work
        // runs as it is.
        var executionContext = System.Threading.ExecutionContext.Capture();
        worker.Execute
            (
                executionContext == null
                    ? work
                    : () => System.Threading.ExecutionContext.Run
                    (
                        executionContext,
                        _ =>
                        {
                            work();
                            return;
                        },
                        null
                    )
            );

        // Reached after the work has finished; an exception from the work is caught on the worker,
        // so Execute returns normally and the worker goes back to the pool.
        lock (SyncRoot)
        {
            IdleWorkers.Add
                (
                    worker
                );
        }
    }

    /// <summary>
    /// Returns true only when the worker was still idle and has now left the pool; false means
    /// Execute has taken it and is about to signal work.
    /// </summary>
    private static bool RetireIfIdle
    (
        ParserWorkerThread worker
    )
    {
        lock (SyncRoot)
        {
            return IdleWorkers.Remove
                (
                    worker
                );
        }
    }

    private sealed class ParserWorkerThread
    {
        private readonly AutoResetEvent work = new(
            false
        );

        private readonly ManualResetEventSlim done = new(
            false
        );

        private Action? workItem;

        public ParserWorkerThread
        (
            int maximumStackSize
        )
        {
            var result = new Thread
                (
                    WorkerLoop,
                    maximumStackSize
                )
            {
                Name = "Draritix SQL parser",
                IsBackground = true
            };
            Interlocked.Increment
            (
                ref startedCount
            );
            result.Start();
        }

        public void Execute
        (
            Action work
        )
        {
            // The reset comes before the work is published, so Wait cannot return early on the
            // previous call's completion signal.
            done.Reset();
            workItem = work;
            this.work.Set();
            done.Wait();
        }

        private void WorkerLoop()
        {
            while (true)
            {
                if (!work.WaitOne
                        (
                            IdleTimeout
                        ))
                {
                    // A timed-out worker that is no longer in the idle list has been taken by
                    // Execute, whose signal is coming, so it keeps waiting instead of exiting.
                    if (!ParserThreads.RetireIfIdle
                            (
                                this
                            ))
                    {
                        continue;
                    }

                    // Once the worker has been removed from the pool no caller can reach it, so
                    // its events can be disposed and the thread ends.
                    work.Dispose();
                    done.Dispose();

                    break;
                }

                var result = workItem;
                // Cleared so the finished delegate and what it captures are not held while the
                // worker sits idle.
                workItem = null;
                try
                {
                    result?
                        .Invoke();
                }
                catch
                {
                    // Keep the worker available.
                }
                finally
                {
                    // Set in finally, so the waiting caller is released even when the work throws.
                    done.Set();
                }
            }
        }
    }
}
