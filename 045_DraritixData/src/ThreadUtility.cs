/*
 * Sleeps or delays through ThreadBasicUtility, which waits and reports the actual milliseconds
 * waited together with start and end moments, then hands the requested and actual duration, the
 * origin codes and those moments to the execution step's RegisterSleepTime. When no step is given,
 * the wait still happens but nothing is registered. Each method returns the actual milliseconds
 * rather than the requested ones. Overloads without a token wait on CancellationToken.None, and
 * nullable tokens fall back to it. PauseKeepingOwnThread picks between the async delay and the
 * blocking sleep and wraps the outcome in a task that is already completed or canceled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Sleeping and delaying, registering the time slept on the execution step.
/// </summary>
public static class ThreadUtility
{
    /// <summary>
    /// Sleep and register the time slept.
    /// </summary>
    public static double Sleep(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, double milliSeconds, string? messageCodeOrigin, string? descriptionOrigin, string? partitionCode, string tableName = null, int consecutiveSleeps = 0)
    {
        // The blocking wait happens here on the calling thread; registration only follows once it
        // has returned, so the step records a finished sleep with both its start and end.
        ThreadBasicUtility.Sleep(owner, executionOptions, milliSeconds, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, consecutiveSleeps, out var actualSleepInMilliSeconds, out var start, out var end);

        // Both the requested and the actual duration are passed, so the step can set the time
        // asked for against the time actually spent.
        sqlExecutionStep?.RegisterSleepTime(owner, executionOptions, milliSeconds, actualSleepInMilliSeconds, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, start, end);

        return actualSleepInMilliSeconds;
    }

    /// <summary>
    /// Sleep with cancellation and register the time slept.
    /// </summary>
    public static double Sleep(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, double milliSeconds, string? messageCodeOrigin, string? descriptionOrigin, string? partitionCode, string tableName, int consecutiveSleeps, CancellationToken cancellationToken)
    {
        // The token goes to the basic sleep, which may end the wait early; the shorter actual time
        // is what gets returned and registered.
        ThreadBasicUtility.Sleep(owner, executionOptions, milliSeconds, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, consecutiveSleeps, cancellationToken, out var actualSleepInMilliSeconds, out var start, out var end);

        sqlExecutionStep?.RegisterSleepTime(owner, executionOptions, milliSeconds, actualSleepInMilliSeconds, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, start, end);

        return actualSleepInMilliSeconds;
    }

    /// <summary>
    /// Delay and register the time slept.
    /// </summary>
    public static async Task<double> Delay(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, double milliSeconds, string? messageCodeOrigin, string? descriptionOrigin, string? partitionCode, string tableName, int consecutiveSleeps, string?[]? tags = null)
    {
        // ConfigureAwait(false) lets the registration below run on any thread rather than the
        // captured context.
        var (actualSleepInMilliSeconds, start, end) = await ThreadBasicUtility.Delay(owner, executionOptions, milliSeconds, CancellationToken.None, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, consecutiveSleeps, tags).ConfigureAwait(false);

        sqlExecutionStep?.RegisterSleepTime(owner, executionOptions, milliSeconds, actualSleepInMilliSeconds, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, start, end);

        return actualSleepInMilliSeconds;
    }

    /// <summary>
    /// Delay with optional cancellation and register the time slept.
    /// </summary>
    public static async Task<double> Delay(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, double milliSeconds, CancellationToken? cancellationToken, string? messageCodeOrigin, string? descriptionOrigin, string? partitionCode, string tableName, int consecutiveSleeps, string?[]? tags)
    {
        // A null token becomes CancellationToken.None, so this overload then waits exactly like
        // the one without a token.
        var (actualSleepInMilliSeconds, start, end) = await ThreadBasicUtility.Delay(owner, executionOptions, milliSeconds, cancellationToken ?? CancellationToken.None, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, consecutiveSleeps, tags).ConfigureAwait(false);

        sqlExecutionStep?.RegisterSleepTime(owner, executionOptions, milliSeconds, actualSleepInMilliSeconds, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, start, end);

        return actualSleepInMilliSeconds;
    }

    /// <summary>
    /// Delay and register the time slept.
    /// </summary>
    public static async Task<double> Delay(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, TimeSpan delay, string? messageCodeOrigin, string? descriptionOrigin, string? partitionCode, string tableName, int consecutiveSleeps)
    {
        // The TimeSpan itself is passed to the basic delay; only the registration below converts
        // it to milliseconds.
        var (actualSleepInMilliSeconds, start, end) = await ThreadBasicUtility.Delay(owner, executionOptions, delay, CancellationToken.None, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, consecutiveSleeps).ConfigureAwait(false);

        // The requested time is registered as TotalMilliseconds, so a delay of 1.5 seconds
        // registers 1500.
        sqlExecutionStep?.RegisterSleepTime(owner, executionOptions, delay.TotalMilliseconds, actualSleepInMilliSeconds, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, start, end);

        return actualSleepInMilliSeconds;
    }

    /// <summary>
    /// Delay with optional cancellation and register the time slept.
    /// </summary>
    public static async Task<double> Delay(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, TimeSpan delay, CancellationToken? cancellationToken, string? messageCodeOrigin, string? descriptionOrigin, string? partitionCode, string tableName, int consecutiveSleeps)
    {
        var (actualSleepInMilliSeconds, start, end) = await ThreadBasicUtility.Delay(owner, executionOptions, delay, cancellationToken ?? CancellationToken.None, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, consecutiveSleeps).ConfigureAwait(false);

        sqlExecutionStep?.RegisterSleepTime(owner, executionOptions, delay.TotalMilliseconds, actualSleepInMilliSeconds, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, start, end);

        return actualSleepInMilliSeconds;
    }

    /// <summary>
    /// Interruptible delay; registers the time slept and tells whether it was interrupted.
    /// </summary>
    public static async Task<(double actualSleepInMilliSeconds, bool wasInterrupted)> DelayInterruptible(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, double milliSeconds, string? messageCodeOrigin, string? descriptionOrigin, string? partitionCode, string tableName, int consecutiveSleeps, string?[]? tags)
    {
        // The token comes from the execution options, so executionOptions must not be null here,
        // despite its nullable type. The basic call also reports whether the wait was interrupted,
        // which is returned with the actual time.
        var (actualSleepInMilliSeconds, wasInterrupted, start, end) = await ThreadBasicUtility.DelayInterruptible(owner, executionOptions, milliSeconds, executionOptions!.CancellationToken, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, consecutiveSleeps, tags).ConfigureAwait(false);

        // An interrupted wait is still registered, with its shorter actual duration.
        sqlExecutionStep?.RegisterSleepTime(owner, executionOptions, milliSeconds, actualSleepInMilliSeconds, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, start, end);

        return (actualSleepInMilliSeconds, wasInterrupted);
    }
    /// <summary>
    /// Pause, used for just stepping through code in ThreadPool, as a breakpoint typically leads to a thread switch:
    /// https://stackoverflow.com/questions/72378605/is-it-possible-to-debug-code-running-in-a-thread-pool-thread-and-not-have-it-sw
    /// </summary>
    public static Task<double> PauseKeepingOwnThread(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, TimeSpan delay, CancellationToken? cancellationToken = null, string? messageCodeOrigin = null, string? descriptionOrigin = null, string? partitionCode = null, string? tableName = null, int consecutiveSleeps = 0)
    {
        // On a thread-pool thread without a debugger this uses an ordinary async delay; the blocking
        // sleep below keeps the current thread and is used for other threads and while debugging.
        if (Thread.CurrentThread.IsThreadPoolThread && !System.Diagnostics.Debugger.IsAttached)
        {
            // Either branch gives the same wait, since the nullable-token overload maps a null
            // token to CancellationToken.None.
            if (cancellationToken != null)
            {
                return ThreadUtility.Delay(owner, executionOptions, sqlExecutionStep, delay, cancellationToken, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, consecutiveSleeps);
            }
            else
            {
                return ThreadUtility.Delay(owner, executionOptions, sqlExecutionStep, delay, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, consecutiveSleeps);
            }
        }

        // The blocking path needs a concrete token for the sleep and for the cancellation checks
        // around it.
        var finalCancellationToken = cancellationToken ?? CancellationToken.None;

        if (finalCancellationToken.IsCancellationRequested)
        {
            // An already canceled token yields a canceled task without sleeping or registering
            // anything.
            return Task.FromCanceled<double>(finalCancellationToken);
        }

        // This blocks the current thread for the whole delay, and the task returned below is
        // already completed, so a caller awaiting it continues on this same thread.
        var sleepedInMilliSeconds = Sleep(owner, executionOptions, sqlExecutionStep, delay.TotalMilliseconds, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, consecutiveSleeps, finalCancellationToken);

        // Cancellation that arrives during the sleep is checked only afterwards; the sleep has
        // already been registered by then, but the caller gets a canceled task and not the
        // milliseconds slept.
        if (!finalCancellationToken.IsCancellationRequested)
        {
            return Task.FromResult(sleepedInMilliSeconds);
        }
        else
        {
            // The value slept is dropped here, so a caller awaiting this task receives a
            // cancellation exception instead of a number.
            return Task.FromCanceled<double>(finalCancellationToken);
        }
    }
}
