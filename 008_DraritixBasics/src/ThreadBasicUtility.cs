/*
 * Wraps blocking sleeps, async delays and task waits with trace logging and measured timing. Each
 * sleep or delay opens a TraceActivity wait scope, decides once whether the call is sampled for
 * debug logging, caps the requested time at Int32.MaxValue, waits, and measures the elapsed time
 * from DateTime.UtcNow. Blocking sleeps go through WaitOnToken, which waits on a cancellation
 * token's wait handle so that a stop request ends the sleep early. Async delays use Task.Delay
 * instead. The shared set of high-frequency origins hides only the start and done debug messages
 * for those callers; warnings are written regardless.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Draritix.Basics;
/// <summary>
/// Threading operations providing function codes and logging.
/// These are thread functions like 'delay' and 'wait'.
///
/// The naming convention matches the original Framework versions for easier migration.
///
/// Codes are unique for the entire C# framework etc.
/// </summary>
public static class ThreadBasicUtility
{
    /// <summary>
    /// Provide a delay for 'milliseconds' specified.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Sleep(
        GlobalState owner,
        ExecutionOptions executionOptions,
        double milliSeconds,
        string messageCodeOrigin,
        string descriptionOrigin,
        string? partitionCode,
        string? tableName,
        int consecutiveSleeps)
    {
        // Delegates to the overload below and discards the three timing outputs, so the sleep
        // waits on the execution options' own cancellation token.
        Sleep(
            owner,
            executionOptions,
            milliSeconds,
            messageCodeOrigin,
            descriptionOrigin,
            partitionCode,
            tableName,
            consecutiveSleeps,
            out _,
            out _,
            out _);
    }

    /// <summary>
    /// Provide a delay for 'milliSeconds' specified, reporting the actual and wanted sleeping time.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="milliSeconds"></param>
    /// <param name="messageCodeOrigin"></param>
    /// <param name="descriptionOrigin"></param>
    /// <param name="partitionCode"></param>
    /// <param name="tableName"></param>
    /// <param name="consecutiveSleeps"></param>
    /// <param name="actualMs"></param>
    /// <param name="startUtc"></param>
    /// <param name="endUtc"></param>
    public static void Sleep(
        GlobalState owner,
        ExecutionOptions executionOptions,
        double milliSeconds,
        string messageCodeOrigin,
        string descriptionOrigin,
        string? partitionCode,
        string? tableName,
        int consecutiveSleeps,
        out double actualMs,
        out DateTime startUtc,
        out DateTime endUtc)
    {
        using TraceActivityScope waitScope = TraceActivity.StartWait(owner, executionOptions, messageCodeOrigin, descriptionOrigin);

        // Samples debug logging so that tight retry loops do not flood the trace. Calls 1, 2 and 3
        // are logged, as are 0 and negative counts, since they are also at most 3. Calls 4 to 9
        // are skipped, then 10, 20, 30 and so on up to 100 are logged, and every call above 100 is
        // logged. Origins in the high-frequency set are never logged here, whatever the count.
        bool log = !__highFrequencyTraceOrigins.Contains(messageCodeOrigin) &&
            (consecutiveSleeps <= 3 || consecutiveSleeps > 100 || consecutiveSleeps % 10 == 0 || consecutiveSleeps % 100 == 0);

        if (log)
        {
            // The start message carries the requested milliseconds before any capping, so it can
            // show a value above Int32.MaxValue.
            DraritixTrace.WriteLine(owner, executionOptions, $"Start sleeping {descriptionOrigin} for #{consecutiveSleeps:N0} time by {milliSeconds:N0} ms. Origin {messageCodeOrigin}.", "itgentut001", LoggingLevel.Debug, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, partitionCode: partitionCode, tableName: tableName, tags: LoggingTags.Threading, durationMs: milliSeconds);
        }

        // The start time is taken after the start message, so the time spent logging is not
        // counted in actualMs.
        startUtc = DateTime.UtcNow;

        // Caps the wait so that the later cast to int cannot overflow. For example, 3,000,000,000
        // ms becomes 2,147,483,647 ms, about 24.8 days.
        if (milliSeconds > Int32.MaxValue)
        {
            milliSeconds = Int32.MaxValue;
        }

        // Zero, and a NaN value, fall through both branches without waiting or warning. A positive
        // fraction below 1 truncates to 0 in the cast, so WaitOne(0) returns at once.
        if (milliSeconds > 0)
        {
            // Waits on the execution token, so stopping the run wakes this sleep early. The code
            // itgentut026 tells the WaitOnToken warning from this overload apart from the
            // explicit-token one.
            WaitOnToken(owner, executionOptions, executionOptions.CancellationToken, (int)milliSeconds, messageCodeOrigin, descriptionOrigin, "itgentut026");
        }
        else if (milliSeconds < 0)
        {
            // A negative time is reported and not waited on, so actualMs comes out close to zero.
            // No exception is thrown.
            DraritixTrace.WriteLine(owner, executionOptions, $"Invalid sleep time of {milliSeconds:N0} ms for {descriptionOrigin}. Origin {messageCodeOrigin}.", "itgentut008", LoggingLevel.Warning, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: milliSeconds, partitionCode: partitionCode, tableName: tableName, tags: LoggingTags.Threading, durationMs: milliSeconds);
        }

        endUtc = DateTime.UtcNow;
        // As an example, a request of 500 ms that is woken by cancellation after 120 ms gives an
        // actualMs of about 120.
        actualMs = (endUtc - startUtc).TotalMilliseconds;

        if (log)
        {
            // The done message reports the capped milliSeconds, so it can differ from the value in
            // the start message.
            DraritixTrace.WriteLine(owner, executionOptions, $"Done sleeping {descriptionOrigin} for #{consecutiveSleeps:N0} time by {milliSeconds:N0} ms. Took {actualMs:N0} ms. Origin {messageCodeOrigin}.", "itgentut002", LoggingLevel.Debug, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: milliSeconds, partitionCode: partitionCode, tableName: tableName, tags: LoggingTags.Threading, durationMs: actualMs);
        }

        // Compares against the capped value, so a sleep that ran its full length while
        // cancellation was requested afterwards is not reported. A negative request always gives
        // an actualMs at or above milliSeconds, so it is never reported as cut short.
        if (executionOptions.CancellationToken.IsCancellationRequested && actualMs < milliSeconds)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Sleeping {descriptionOrigin} by {milliSeconds:N0} ms was cut short after {actualMs:N0} ms because the run is being stopped. Origin {messageCodeOrigin}.", "itgentut020", LoggingLevel.Warning, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: milliSeconds, partitionCode: partitionCode, tableName: tableName, tags: LoggingTags.Threading, durationMs: actualMs);
        }
    }

    /// <summary>
    /// Waits until handed cancellation token is set or the timeout expires.
    ///
    /// Do not use the execution token, this method is specifically intended
    /// to provide a different or broader control signal.
    /// </summary>
    public static void Sleep(
        GlobalState owner,
        ExecutionOptions executionOptions,
        double milliSeconds,
        string messageCodeOrigin,
        string descriptionOrigin,
        string? partitionCode,
        string? tableName,
        int consecutiveSleeps,
        CancellationToken cancellationToken,
        out double actualMs,
        out DateTime startUtc,
        out DateTime endUtc)
    {
        using TraceActivityScope waitScope = TraceActivity.StartWait(owner, executionOptions, messageCodeOrigin, descriptionOrigin);

        // Uses the same sampling rule as the execution-token overload. The message codes in this
        // overload differ so that log entries show which overload ran.
        bool log = !__highFrequencyTraceOrigins.Contains(messageCodeOrigin) &&
            (consecutiveSleeps <= 3 || consecutiveSleeps > 100 || consecutiveSleeps % 10 == 0 || consecutiveSleeps % 100 == 0);

        if (log)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Start sleeping {descriptionOrigin} for #{consecutiveSleeps:N0} time by {milliSeconds:N0} ms. Origin {messageCodeOrigin}.", "itgentut012", LoggingLevel.Debug, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, partitionCode: partitionCode, tableName: tableName, tags: LoggingTags.Threading, durationMs: milliSeconds);
        }

        // As in the other overload, the start time excludes the start message.
        startUtc = DateTime.UtcNow;

        // Caps the value for the int cast, as above.
        if (milliSeconds > Int32.MaxValue)
        {
            milliSeconds = Int32.MaxValue;
        }

        if (milliSeconds > 0)
        {
            // Waits on the caller's token rather than the execution token. Unlike the overload
            // above, this one writes no cut-short warning afterwards.
            WaitOnToken(owner, executionOptions, cancellationToken, (int)milliSeconds, messageCodeOrigin, descriptionOrigin, "itgentut027");
        }
        else if (milliSeconds < 0)
        {
            // Negative values are reported only. There is no wait and no exception.
            DraritixTrace.WriteLine(owner, executionOptions, $"Invalid sleep time of {milliSeconds:N0} ms for {descriptionOrigin}. Origin {messageCodeOrigin}.", "itgentut013", LoggingLevel.Warning, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: milliSeconds, partitionCode: partitionCode, tableName: tableName, tags: LoggingTags.Threading, durationMs: milliSeconds);
        }

        endUtc = DateTime.UtcNow;
        // Elapsed wall-clock time. It stays below the requested time when the caller's token fires
        // first.
        actualMs = (endUtc - startUtc).TotalMilliseconds;

        if (log)
        {
            // The done message reports the capped milliSeconds and the measured actualMs.
            DraritixTrace.WriteLine(owner, executionOptions, $"Done sleeping {descriptionOrigin} for #{consecutiveSleeps:N0} time by {milliSeconds:N0} ms. Took {actualMs:N0} ms. Origin {messageCodeOrigin}.", "itgentut014", LoggingLevel.Debug, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: milliSeconds, partitionCode: partitionCode, tableName: tableName, tags: LoggingTags.Threading, durationMs: actualMs);
        }
    }

    /// <summary>
    /// Waits on the cancellation token for the given time.
    /// When the token is no longer usable, waits without it unless the run was already stopped.
    /// </summary>
    private static void WaitOnToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        CancellationToken cancellationToken,
        int milliSeconds,
        string messageCodeOrigin,
        string descriptionOrigin,
        string messageCode)
    {
        // The boolean result of WaitOne is ignored. Callers learn whether the wait ended early
        // only by comparing actualMs with the request or by checking the token.
        try
        {
            // Blocks the thread until the token is cancelled or the timeout passes, whichever
            // comes first. A token whose source was disposed makes the WaitHandle access throw,
            // and the catch below handles that.
            cancellationToken.WaitHandle.WaitOne(milliSeconds);
        }
        catch (ObjectDisposedException ex)
        {
            // Passes the caller's message code through, so the warning shows which Sleep overload
            // fell back to a plain sleep.
            DraritixTrace.WriteLine(owner, executionOptions, $"Waiting {descriptionOrigin} on the cancellation token failed with: {ex}. Wait {milliSeconds:N0} ms without the token, unless the run was already stopped. Origin {messageCodeOrigin}.", messageCode, LoggingLevel.Warning, sourceReference: messageCodeOrigin, sourceData: milliSeconds, tags: LoggingTags.ExceptionHandlingTags, durationMs: milliSeconds);

            // Skips the fallback sleep when cancellation was already requested, so a stopping run
            // does not block for the full time.
            if (!cancellationToken.IsCancellationRequested)
            {
                // Sleeps for the full time with no way to be interrupted, since no usable token
                // remains.
                Thread.Sleep(milliSeconds);
            }
        }
    }

    /// <summary>
    /// Provide an async delay for 'milliSeconds' specified.
    /// </summary>
    [SuppressMessage("Usage", "CC0031:Check for null before calling a delegate")]
    public static async Task<(double actualMs, DateTime startUtc, DateTime endUtc)> Delay(
        GlobalState owner,
        ExecutionOptions executionOptions,
        double milliSeconds,
        CancellationToken cancellationToken,
        string messageCodeOrigin,
        string descriptionOrigin,
        string? partitionCode,
        string? tableName,
        int consecutiveSleeps,
        string[] tags)
    {
        // The try covers the whole body, including the scope and logging, so any failure gets the
        // delay context attached before it is rethrown.
        try
        {
            using TraceActivityScope waitScope = TraceActivity.StartWait(owner, executionOptions, messageCodeOrigin, descriptionOrigin);

            // Uses the same sampling rule as the blocking sleeps.
            bool log = !__highFrequencyTraceOrigins.Contains(messageCodeOrigin) &&
                (consecutiveSleeps <= 3 || consecutiveSleeps > 100 || consecutiveSleeps % 10 == 0 || consecutiveSleeps % 100 == 0);

            if (log)
            {
                // A null tags array falls back to LoggingTags.Threading here and in every later
                // message of this method.
                DraritixTrace.WriteLine(owner, executionOptions, $"Start delaying {descriptionOrigin} for #{consecutiveSleeps:N0} time on {messageCodeOrigin} by {milliSeconds:N0} ms. Origin {messageCodeOrigin}.", "itgentut003", LoggingLevel.Debug, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, partitionCode: partitionCode, tableName: tableName, tags: tags ?? LoggingTags.Threading, durationMs: milliSeconds);
            }

            DateTime startUtc = DateTime.UtcNow;

            // Caps the value so the int cast passed to Task.Delay cannot overflow.
            if (milliSeconds > Int32.MaxValue)
            {
                milliSeconds = Int32.MaxValue;
            }

            if (milliSeconds > 0)
            {
                // When the token is cancelled, Task.Delay throws OperationCanceledException, which
                // the catch below decorates and rethrows. This overload therefore never returns
                // normally after a cancellation.
                await Task.Delay((int)milliSeconds, cancellationToken).ConfigureAwait(false);
            }
            else if (milliSeconds < 0)
            {
                // A negative value is reported and not passed to Task.Delay, so the method returns
                // an actualMs close to zero.
                DraritixTrace.WriteLine(owner, executionOptions, $"Invalid sleep time of {milliSeconds:N0} ms for {descriptionOrigin}. Origin {messageCodeOrigin}.", "itgentut007", LoggingLevel.Warning, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: milliSeconds, partitionCode: partitionCode, tableName: tableName, tags: tags ?? LoggingTags.Threading, durationMs: milliSeconds);
            }

            DateTime endUtc = DateTime.UtcNow;
            double actualMs = (endUtc - startUtc).TotalMilliseconds;

            if (log)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Done sleeping {descriptionOrigin} for #{consecutiveSleeps:N0} time by {milliSeconds:N0} ms. Took {actualMs:N0} ms. Origin {messageCodeOrigin}.", "itgentut004", LoggingLevel.Debug, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: milliSeconds, partitionCode: partitionCode, tableName: tableName, tags: tags ?? LoggingTags.Threading, durationMs: actualMs);
            }

            // Returns the measured duration together with its start and end times. These are the
            // same three values the blocking Sleep overload hands back through out parameters.
            return new(actualMs, startUtc, endUtc);
        }
        catch (Exception ex)
        {
            // Adds the sleep count, the delay, the origin, the partition code and the table name
            // to the exception's Data under draritix-thread keys through AddOrKeepUntyped.
            // Handlers further up can then read the context of the failed delay.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-thread-consecutive", consecutiveSleeps, false);
            // If capping happened before the failure, this records the capped value, not the
            // requested one.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-thread-delay-ms", milliSeconds, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-thread-delay-origin", messageCodeOrigin, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-thread-delay-partition-code", partitionCode, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-thread-delay-table-name", tableName, false);

            // A bare throw rethrows the same exception with its original stack trace.
            throw;
        }
    }

    /// <summary>
    /// Provide an async delay for 'TimeSpan' specified.
    /// NB: prefer operation with milliSeconds for migrating to .NET and ensure to pass the origin.
    /// </summary>
    [SuppressMessage("Usage", "CC0031:Check for null before calling a delegate")]
    public static async Task<(double actualMs, DateTime startUtc, DateTime endUtc)> Delay(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TimeSpan delay,
        CancellationToken cancellationToken,
        string messageCodeOrigin,
        string descriptionOrigin,
        string? partitionCode,
        string? tableName,
        int consecutiveSleeps)
    {
        using TraceActivityScope waitScope = TraceActivity.StartWait(owner, executionOptions, messageCodeOrigin, descriptionOrigin);

        // Uses the same sampling rule. This overload has no try/catch, so a cancellation
        // propagates without the extra Data entries that the milliseconds overload adds.
        bool log = !__highFrequencyTraceOrigins.Contains(messageCodeOrigin) &&
            (consecutiveSleeps <= 3 || consecutiveSleeps > 100 || consecutiveSleeps % 10 == 0 || consecutiveSleeps % 100 == 0);

        if (log)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Start delaying {descriptionOrigin} for #{consecutiveSleeps:N0} time by {delay.TotalMilliseconds:N0} ms. Origin {messageCodeOrigin}.", "itgentut005", LoggingLevel.Debug, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, partitionCode: partitionCode, tableName: tableName, tags: LoggingTags.Threading, durationMs: delay.TotalMilliseconds);
        }

        // The start time is taken after the start message, so logging is not counted.
        DateTime startUtc = DateTime.UtcNow;
        double milliSeconds = delay.TotalMilliseconds;
        // No capping is applied here. The TimeSpan goes to Task.Delay unchanged, and only positive
        // durations are awaited.
        if (milliSeconds > 0)
        {
            // Cancellation makes Task.Delay throw, and the exception propagates to the caller.
            await Task.Delay(delay, cancellationToken).ConfigureAwait(false);
        }
        else if (milliSeconds < 0)
        {
            // A negative TimeSpan is reported and not awaited.
            DraritixTrace.WriteLine(owner, executionOptions, $"Invalid sleep time of {milliSeconds:N0} ms for {descriptionOrigin}. Origin {messageCodeOrigin}.", "itgentut009", LoggingLevel.Warning, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: milliSeconds, partitionCode: partitionCode, tableName: tableName, tags: LoggingTags.Threading, durationMs: milliSeconds);
        }

        DateTime endUtc = DateTime.UtcNow;
        double actualMs = (endUtc - startUtc).TotalMilliseconds;

        if (log)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Done sleeping {descriptionOrigin} for #{consecutiveSleeps:N0} time by {delay.TotalMilliseconds:N0} ms. Took {actualMs:N0} ms. Origin {messageCodeOrigin}.", "itgentut006", LoggingLevel.Debug, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: delay.TotalMilliseconds, partitionCode: partitionCode, tableName: tableName, tags: LoggingTags.Threading, durationMs: actualMs);
        }

        // Returns the measured duration with its start and end times.
        return new(actualMs, startUtc, endUtc);
    }

    /// <summary>
    /// Provide an async delay for 'milliSeconds' specified, aborted when the cancellation token is provided.
    /// Returns whether the delay aborted prematurely so the caller can check the cancellation token.
    /// </summary>
    public static async Task<(double actualMs, bool wasInterrupted, DateTime startUtc, DateTime endUtc)> DelayInterruptible(
        GlobalState owner,
        ExecutionOptions executionOptions,
        double milliSeconds,
        CancellationToken cancellationToken,
        string messageCodeOrigin,
        string descriptionOrigin,
        string? partitionCode,
        string? tableName,
        int consecutiveSleeps,
        string[] tags)
    {
        using TraceActivityScope waitScope = TraceActivity.StartWait(owner, executionOptions, messageCodeOrigin, descriptionOrigin);

        // Uses the same sampling rule as the other sleeps and delays.
        bool log = !__highFrequencyTraceOrigins.Contains(messageCodeOrigin) &&
            (consecutiveSleeps <= 3 || consecutiveSleeps > 100 || consecutiveSleeps % 10 == 0 || consecutiveSleeps % 100 == 0);

        if (log)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Start delaying {descriptionOrigin} for #{consecutiveSleeps:N0} time on {messageCodeOrigin} by {milliSeconds:N0} ms. Origin {messageCodeOrigin}.", "itgentut023", LoggingLevel.Debug, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, partitionCode: partitionCode, tableName: tableName, tags: tags ?? LoggingTags.Threading, durationMs: milliSeconds);
        }

        DateTime startUtc = DateTime.UtcNow;
        // Stays false unless the awaited delay is cancelled. A zero or negative request therefore
        // always reports that it was not interrupted.
        bool wasInterrupted = false;

        // Caps the value for the int cast, as in the other overloads.
        if (milliSeconds > Int32.MaxValue)
        {
            milliSeconds = Int32.MaxValue;
        }

        if (milliSeconds > 0)
        {
            // Cancellation is turned into a return value instead of an exception. Other exceptions
            // from Task.Delay still propagate.
            try
            {
                await Task.Delay((int)milliSeconds, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Any OperationCanceledException counts as an interruption, including
                // TaskCanceledException, which derives from it.
                wasInterrupted = true;
            }
        }
        else if (milliSeconds < 0)
        {
            // Negative values are reported only, and the method returns without waiting.
            DraritixTrace.WriteLine(owner, executionOptions, $"Invalid sleep time of {milliSeconds:N0} ms for {descriptionOrigin}. Origin {messageCodeOrigin}.", "itgentut025", LoggingLevel.Warning, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: milliSeconds, partitionCode: partitionCode, tableName: tableName, tags: tags ?? LoggingTags.Threading, durationMs: milliSeconds);
        }

        DateTime endUtc = DateTime.UtcNow;
        // For an interrupted delay this is the time until cancellation. For example, a request of
        // 1,000 ms cancelled after 250 ms gives about 250.
        double actualMs = (endUtc - startUtc).TotalMilliseconds;

        if (log)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Done sleeping {descriptionOrigin} for #{consecutiveSleeps:N0} time by {milliSeconds:N0} ms. Took {actualMs:N0} ms. Origin {messageCodeOrigin}.", "itgentut024", LoggingLevel.Debug, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: milliSeconds, partitionCode: partitionCode, tableName: tableName, tags: tags ?? LoggingTags.Threading, durationMs: actualMs);
        }

        // This warning is written even when sampling skipped the debug messages, so interruptions
        // are always visible.
        if (wasInterrupted)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Delaying {descriptionOrigin} by {milliSeconds:N0} ms was cut short after {actualMs:N0} ms because the run is being stopped. Origin {messageCodeOrigin}.", "itgentut021", LoggingLevel.Warning, consecutiveSleeps: consecutiveSleeps, sourceReference: messageCodeOrigin, sourceData: milliSeconds, partitionCode: partitionCode, tableName: tableName, tags: tags ?? LoggingTags.Threading, durationMs: actualMs);
        }

        // Returns the interruption flag so callers can tell an early stop from a normal timeout
        // without catching anything.
        return new(actualMs, wasInterrupted, startUtc, endUtc);
    }

    /// <summary>
    /// Waits for the Task to complete execution for a specified time in milliseconds.
    /// Does not wait for completion, may throw exceptions inside worker tasks.
    /// </summary>
    public static bool Wait(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Task task,
        long timeoutMs,
        string messageCodeOrigin)
    {
        // A negative timeout is rejected before Task.Wait is called. The method returns false,
        // exactly as if the task had not finished in time.
        if (timeoutMs < 0)
        {
            // The arguments are passed by position in WriteLine's parameter order. Adding or
            // reordering parameters of WriteLine would silently change what each of these values
            // means.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Invalid wait time of {timeoutMs:N0} ms. Origin {messageCodeOrigin}.",
                "itgentut011",
                LoggingLevel.Warning,
                null,
                null,
                null,
                null,
                LoggingTags.Threading,
                null,
                null,
                null,
                null,
                null,
                messageCodeOrigin,
                timeoutMs,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false,
                timeoutMs,
                null);

            return false;
        }

        // Returns true if the task completed within the timeout and false otherwise. A faulted or
        // cancelled task makes Task.Wait throw an AggregateException. A timeout of 0 only checks
        // whether the task has already completed.
        return task.Wait(TimeSpan.FromMilliseconds(timeoutMs));
    }

    /// <summary>
    /// Waits for the Task to complete execution for a specified time in milliseconds or cancellation.
    ///
    /// Do not use the execution token, this method is specifically intended
    /// to provide a different or broader control signal.
    /// </summary>
    public static bool Wait(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Task task,
        long timeoutMs,
        CancellationToken cancellationToken,
        string messageCodeOrigin)
    {
        // Rejects negative timeouts the same way as the overload without a token, returning false.
        if (timeoutMs < 0)
        {
            // These are also positional arguments in WriteLine's parameter order, mirroring the
            // call above with a different message code.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Invalid wait time of {timeoutMs:N0} ms. Origin {messageCodeOrigin}.",
                "itgentut010",
                LoggingLevel.Warning,
                null,
                null,
                null,
                null,
                LoggingTags.Threading,
                null,
                null,
                null,
                null,
                null,
                messageCodeOrigin,
                timeoutMs,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false,
                timeoutMs,
                null);

            return false;
        }

        // Returns true if the task finished in time and false on timeout. If the caller's token is
        // cancelled first, Task.Wait throws OperationCanceledException instead of returning.
        return task.Wait((int)timeoutMs, cancellationToken);
    }

    /// <summary>
    /// Holds origins whose start and done debug messages are always suppressed. Matching is
    /// ordinal, so an origin must match an entry exactly, including case. The warnings from those
    /// origins are still written.
    /// </summary>
    private static readonly HashSet<string> __highFrequencyTraceOrigins = new(StringComparer.Ordinal)
        {
            "itgenpmr024",
            "itgenmme045",
            "itgenmme046",
            "itgenmme047",
            "itgencfr025"
        };
}
