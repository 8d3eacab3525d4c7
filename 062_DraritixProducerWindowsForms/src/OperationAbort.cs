using System;
using System.Threading;

using Draritix.Basics;
using Draritix.Producer.Communication;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Cross-cutting abort machinery for long-running, modal per-session operations. Any code region can be wrapped with
/// <see cref="RunAbortable(GlobalState, ExecutionOptions, Action{ExecutionOptions})"/>: an abort request from the
/// operating user (Esc, the Draritix icon) then fails the operation with an
/// <see cref="OperationCanceledException"/>.
///
/// The coordinator is deliberately coarse: one operation at a time. Concurrent operations share the current
/// global abort flag.
/// </summary>
public static class OperationAbort
{
    private static readonly object LockObject = new();

    /// <summary>
    /// The flag is volatile so that work threads polling IsAbortRequested without the lock see a
    /// request made on the UI thread.
    /// </summary>
    private static volatile bool isAbortRequested;

    /// <summary>
    /// Written only under LockObject, together with the flag.
    /// </summary>
    private static OperationAbortReason reason = OperationAbortReason.None;

    /// <summary>
    /// The progress notifier of the operation in flight.
    /// </summary>
    internal static readonly OperationProgress Progress = new();

    /// <summary>
    /// The nesting count of running abortable calls; 0 means no operation is in flight.
    /// </summary>
    private static int progressDepth;

    private static long operationStartedAtTicks;

    private static long stepsCompleted;

    private static long stepsExpected;

    private static string? currentOperation;

    private static string? currentStepUnit;

    /// <summary>
    /// The nesting count of open user dialogs, which stop the clock of the operation in flight.
    /// </summary>
    private static int dialogDepth;

    /// <summary>
    /// True from the <see cref="RequestAbort"/> call until the current operation finished.
    /// </summary>
    public static bool IsAbortRequested => isAbortRequested;

    /// <summary>
    /// The reason of the pending abort; see <see cref="OperationAbortReason"/>.
    /// </summary>
    public static OperationAbortReason Reason => reason;

    /// <summary>
    /// The point in time at which the current operation was started; null when no operation is in
    /// flight or a user dialog is open.
    /// </summary>
    internal static DateTime? OperationStartedAt
    {
        get
        {
            // The ticks are a long, so Interlocked.Read keeps the read whole in a 32-bit process.
            var ticks = Interlocked.Read(ref operationStartedAtTicks);

            // Zero ticks stands for "not running", which the setters use while no operation or an
            // outer dialog is in flight.
            return ticks == 0 ? null : new DateTime(ticks, DateTimeKind.Utc);
        }
    }

    /// <summary>
    /// The number of completed progress steps of the current operation.
    /// </summary>
    internal static long StepsCompleted => Interlocked.Read(ref stepsCompleted);

    /// <summary>
    /// Records a completed progress step.
    /// </summary>
    public static void NoticeStepCompleted()
    {
        Interlocked.Increment(ref stepsCompleted);
    }

    /// <summary>
    /// The current fine-grained description of the operation - a table, site or file; null when none is set.
    /// </summary>
    internal static string? CurrentOperation => Volatile.Read(ref currentOperation);

    /// <summary>
    /// The expected number of completed steps of the current operation; 0 when unknown or not announced.
    /// </summary>
    internal static long StepsExpected => Interlocked.Read(ref stepsExpected);

    /// <summary>
    /// The unit of the progress steps of the current operation, e.g. "rows" or "requests"; null when none set.
    /// </summary>
    internal static string? CurrentStepUnit => Volatile.Read(ref currentStepUnit);

    /// <summary>
    /// Describes the operation in flight ever more precisely: the current table, site or file. The latest
    /// description wins.
    /// </summary>
    /// <param name="description">The description of the current activity.</param>
    public static void DescribeOperation(
        string description)
    {
        Interlocked.Exchange(ref currentOperation, description);
    }

    /// <summary>
    /// Announces the expected number of steps of the current operation. Negative counts are registered as 0.
    /// </summary>
    public static void DescribeSteps(
        long expectedStepCount,
        string? stepUnit)
    {
        // A negative count is stored as 0, which readers treat as an unknown total; for example -5
        // becomes 0.
        Interlocked.Exchange(ref stepsExpected, Math.Max(0L, expectedStepCount));
        Interlocked.Exchange(ref currentStepUnit, stepUnit);
    }

    /// <summary>
    /// Announces a UI dialog with user input, modally open during the operation.
    /// </summary>
    /// <remarks>
    /// Calls may nest: only the outermost call clears the start time of the operation in flight, and the
    /// matching outermost <see cref="NoticeUserDialogClosed"/> restarts it.
    /// </remarks>
    public static void NoticeUserDialogOpened()
    {
        // Only the first of nested dialogs clears the start time, and only while an operation is
        // in flight; with two dialogs open, closing the inner one leaves the time cleared.
        if (Interlocked.Increment(ref dialogDepth) == 1 &&
            progressDepth > 0)
        {
            Interlocked.Exchange(ref operationStartedAtTicks, 0);
        }
    }

    /// <summary>
    /// Ends a <see cref="NoticeUserDialogOpened"/> suspension.
    /// </summary>
    public static void NoticeUserDialogClosed()
    {
        // Opens and closes must pair up; an extra close drives the depth below zero, and the next
        // open then no longer reaches 1.
        if (Interlocked.Decrement(ref dialogDepth) == 0 &&
            progressDepth > 0)
        {
            // The start time is set to now rather than restored, so the elapsed time counts from
            // the last dialog closing, not from the original start.
            Interlocked.Exchange(ref operationStartedAtTicks, DateTime.UtcNow.Ticks);
        }
    }

    /// <summary>
    /// Requests an abort of the operation in flight, identified with its cause via <paramref name="abortReason"/>.
    /// </summary>
    public static void RequestAbort(
        GlobalState owner,
  ExecutionOptions executionOptions,
        OperationAbortReason abortReason)
    {
        lock (LockObject)
        {
            // A second request while one is pending returns here, so the first reason is kept and
            // the abort is logged only once.
            if (isAbortRequested)
            {
                return;
            }

            isAbortRequested = true;
            reason = abortReason;
        }

        // Logging and the progress abort run outside the lock, so neither can block a concurrent
        // finish or a later request.
        DraritixTrace.WriteLine(owner, executionOptions, $"Abort of the operation running requested with reason '{abortReason}'.", "itgenoab001", default(DateTime?), default(string?), default(double?), default(long?), LoggingLevel.Info, default, default, default, default, default, default, abortReason.ToString());

        // A failing abort of the progress notifier is only logged, because the flag is already set
        // and the work can still observe it.
        try
        {
            Progress.Abort();
        }
        catch (Exception ex)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Requesting the run in flight to stop failed with: {ex}.", "itgenoab002", default(DateTime?), default(string?), default(double?), default(long?), LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
        }
    }

    /// <summary>
    /// Executes work which may be aborted with <see cref="RequestAbort"/>: nested operations share the outermost
    /// operation.
    /// </summary>
    public static void RunAbortable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Action<ExecutionOptions> work)
    {
        RunAbortable<object?>(
  owner,
executionOptions,
      executionOptions =>
            {
                work(executionOptions);

                return default(object?);
            });
    }

    /// <summary>
    /// Executes work which may be aborted and returns the result. The work runs with a clone of the
    /// execution options.
    /// </summary>
    public static T? RunAbortable<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Func<ExecutionOptions, T?> work)
    {
        // The work gets a clone, so changes it makes to the options do not leak back to the
        // caller; the caller's options are still used for logging and the start and finish
        // notices.
        var executionOptionsClone = executionOptions.Clone(owner, executionOptions, nameof(RunAbortable));

        // Only the outermost call resets the counters and description and reports the start;
        // nested calls join the running operation, so their steps add to the outer count.
        if (Interlocked.Increment(ref progressDepth) == 1)
        {
            Interlocked.Exchange(ref operationStartedAtTicks, DateTime.UtcNow.Ticks);
            Interlocked.Exchange(ref stepsCompleted, 0);
            Interlocked.Exchange(ref stepsExpected, 0);
            Interlocked.Exchange(ref currentOperation, null);
            Interlocked.Exchange(ref currentStepUnit, null);

            ExecutionService.OperationStarted(owner, executionOptions);
        }

        try
        {
            // The scope is disposed before the catch and finally blocks run, so the query abort
            // hookup ends before the operation is reported finished.
            using var queryAbortScope = new QueryAbortScope(owner, executionOptionsClone, Progress);

            return work(executionOptionsClone);
        }
        catch (OperationCanceledException)
        {
            // Cancellation is logged at information level and rethrown unchanged, so callers can
            // still tell it apart with IsAbortException.
            DraritixTrace.WriteLine(owner, executionOptions, $"An operation was ended before it finished, reason '{reason}'.", "itgenoab003", default(DateTime?), default(string?), default(double?), default(long?), LoggingLevel.Info);

            throw;
        }
        finally
        {
            // Only the outermost exit clears the start time and ends the abort request, so an
            // abort raised inside a nested call still stops the enclosing work until it unwinds.
            if (Interlocked.Decrement(ref progressDepth) == 0)
            {
                Interlocked.Exchange(ref operationStartedAtTicks, 0);

                NoticeOperationFinished(owner, executionOptions);
            }
        }
    }

    /// <summary>
    /// Shares the current operation like <see cref="RunAbortable(GlobalState, ExecutionOptions, Action{ExecutionOptions})"/>,
    /// but runs the work with the caller's execution options instead of a clone.
    /// </summary>
    /// <param name="owner">The global state owner.</param>
    /// <param name="executionOptions">The execution options of the operation.</param>
    /// <param name="work">The work to do in the shared operation.</param>
    /// <seealso cref="RunAbortable(GlobalState, ExecutionOptions, Action{ExecutionOptions})"/>
    public static void RunAbortableShared(
    GlobalState owner,
        ExecutionOptions executionOptions,
        Action work)
    {
        if (Interlocked.Increment(ref progressDepth) == 1)
        {
            Interlocked.Exchange(ref operationStartedAtTicks, DateTime.UtcNow.Ticks);
            Interlocked.Exchange(ref stepsCompleted, 0);
            Interlocked.Exchange(ref stepsExpected, 0);
            Interlocked.Exchange(ref currentOperation, null);
            Interlocked.Exchange(ref currentStepUnit, null);

            ExecutionService.OperationStarted(owner, executionOptions);
        }

        try
        {
            // Unlike RunAbortable, the scope uses the caller's options directly, so whatever it
            // changes on them stays visible to the caller.
            using var queryAbortScope = new QueryAbortScope(owner, executionOptions, Progress);

            work();
        }
        catch (OperationCanceledException)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"An operation was ended before it finished, reason '{reason}'.", "itgenoab003", default(DateTime?), default(string?), default(double?), default(long?), LoggingLevel.Info);

            throw;
        }
        finally
        {
            if (Interlocked.Decrement(ref progressDepth) == 0)
            {
                Interlocked.Exchange(ref operationStartedAtTicks, 0);

                NoticeOperationFinished(owner, executionOptions);
            }
        }
    }

    /// <summary>
    /// Ends a pending abort request at the end of the operation - whether or not an
    /// <see cref="OperationCanceledException"/> was thrown.
    /// </summary>
    public static void NoticeOperationFinished(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        bool wasAbortRequested;

        // Reading and clearing under the lock pairs with the check in RequestAbort, so a request
        // is either seen here and logged, or arrives afterwards and stays pending.
        lock (LockObject)
        {
            wasAbortRequested = isAbortRequested;

            isAbortRequested = false;
            reason = OperationAbortReason.None;
        }

        if (wasAbortRequested)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "The operation has ended after an abort. The next operation runs unhindered.", "itgenoab004", default(DateTime?), default(string?), default(double?), default(long?), LoggingLevel.Info);
        }
    }

    /// <summary>
    /// Indicates whether <paramref name="ex"/> is due to an abort of the operation:
    /// an <see cref="OperationCanceledException"/>, possibly wrapped in inner or aggregated exceptions.
    /// </summary>
    public static bool IsAbortException(
        Exception ex)
    {
        // The loop follows the InnerException chain, and each AggregateException met on the way is
        // searched recursively through all of its inner exceptions.
        for (var exception = ex; exception is not null; exception = exception.InnerException)
        {
            if (exception is OperationCanceledException)
            {
                return true;
            }

            if (exception is AggregateException aggregateException)
            {
                foreach (var innerException in aggregateException.InnerExceptions)
                {
                    // Returns on the first match; an aggregate that holds any cancellation counts
                    // as an abort, even when its other exceptions are unrelated.
                    if (IsAbortException(innerException))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
