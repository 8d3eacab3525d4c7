namespace Draritix.Drive.Repository;

using System.Diagnostics;
using System.Reflection;
using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// The per-process owner of the trace infrastructure: bound once to the server's one owner and execution options.
/// </summary>
public static class DriveTrace
{
    /// <summary>
    /// This lock guards the owner and options as a pair, so no reader sees the owner of one binding
    /// together with the options of another.
    /// </summary>
    private static readonly object Sync = new();
    private static GlobalState? _owner;
    private static ExecutionOptions? _options;

    /// <summary>
    /// Binds the trace scope to the server process's owner and execution options.
    /// </summary>
    /// <param name="processOwner">The server's one owner.</param>
    /// <param name="processExecutionOptions">The server's default execution options.</param>
    public static void Initialize(GlobalState processOwner, ExecutionOptions processExecutionOptions)
    {
        // Both fields are assigned under the lock, so Close and Context always read a matching
        // pair. A later call replaces an earlier binding, including one that Context created
        // lazily.
        lock (Sync)
        {
            _owner = processOwner;
            _options = processExecutionOptions;
        }
    }

    /// <summary>
    /// Starts trace logging (and the trace to OpenTelemetry bridge, when enabled) with the configured global
    /// settings; initializes when needed.
    /// </summary>
    /// <param name="assembly">The assembly to initialize with, e.g. the entry assembly.</param>
    public static void EnsureStarted(Assembly? assembly)
    {
        // Any failure, including a failure to build the context, ends up as a single line on
        // System.Diagnostics.Trace, and startup goes on without Drive trace logging.
        try
        {
            var (owner, options) = Context(assembly);

            ErrorToTrace.Initialize(owner, options);
        }
        catch (Exception exception)
        {
            // This writes to the platform's Trace because the Drive's own trace outputs may be
            // what failed to start.
            Trace.WriteLine($"Trace logging of Draritix Drive could not be started: {exception.Message}");
        }
    }

    /// <summary>
    /// Closes the configured trace outputs so that the trace files are complete and the service is spun down.
    /// </summary>
    public static void Close()
    {
        // The pair is copied under the lock and cleaned up outside it, so a slow cleanup never
        // blocks Context or Write in other threads.
        GlobalState? owner;
        ExecutionOptions? options;

        lock (Sync)
        {
            owner = _owner;
            options = _options;
        }

        // Close never creates a context. When nothing was bound or lazily created, there are no
        // outputs to close and shutdown returns at once.
        if (owner is null || options is null)
        {
            return;
        }

        try
        {
            BaseSystemHelper.Cleanup(owner, options);
        }
        catch (Exception)
        {
            // Closing the trace outputs may never break the shutdown.
        }
    }

    /// <summary>
    /// Returns the bound owner and execution options, initializing them from the current process environment when needed.
    /// </summary>
    internal static (GlobalState Owner, ExecutionOptions Options) Context(Assembly? assembly = null)
    {
        lock (Sync)
        {
            // Creating the context inside the lock means concurrent first callers build only one
            // pair. If either field is null, both are rebuilt, so the owner is replaced as well.
            if (_owner is null || _options is null)
            {
                _owner = GlobalState.FromBootState();
                _options = ExecutionOptions.GetDefaultExecutionOptions(
                    _owner,
                    null,
                    assembly ?? typeof(DriveTrace).Assembly,
                    true,
                    "GetContext");
            }

            return (_owner, _options);
        }
    }

    //
    // Runtime-configurable settings (DS11), exposed via DS13.
    //

    /// <summary>
    /// Gets the Drive trace configuration of the current process: globally set logging and trace enlistment toggles, trace
    /// file behaviour, and the OpenTelemetry export target.
    /// </summary>
    /// <returns>The current trace settings.</returns>
    public static DriveTraceSettings GetSettings()
    {
        var (owner, options) = Context();

        // An empty or whitespace-only variable is reported as null, the same as an unset one.
        var folder = Environment.GetEnvironmentVariable("DRARITIX_TRACE_FOLDER");

        return new DriveTraceSettings
        {
            Active = DraritixTrace.GetActive(owner, options),
            ToFile = TraceUtility.LogToFile,
            Folder = string.IsNullOrWhiteSpace(folder) ? null : folder
        };
    }

    /// <summary>
    /// Gets the default folder of the global trace files, preferring the configured trace folder.
    /// </summary>
    public static string DefaultFolder
    {
        get
        {
            var (owner, options) = Context();

            return TraceUtility.GetDefaultTraceFolder(owner, options);
        }
    }

    /// <summary>
    /// Gets the file of the current global trace, or null when file logging is inactive.
    /// </summary>
    public static string? CurrentFile => TraceUtility.LogToFile ? TraceUtility.TraceFileNamePath : null;

    /// <summary>
    /// Applies the Drive trace configuration to the current process: the logging and trace enlistment switches, and
    /// optionally a trace file folder, where an explicit folder activates the current trace file immediately.
    /// </summary>
    /// <param name="settings">The trace settings to apply.</param>
    public static void ApplySettings(DriveTraceSettings settings)
    {
        var (owner, options) = Context();

        // The record is written after applying, so it goes through the switches and folder that
        // were just set.
        TraceUtility.ApplySettings(owner, options, settings.Active, settings.ToFile, settings.Folder);

        Write(
            DriveMessageCodes.itgendrv142,
            LoggingLevel.Info,
            $"Trace settings applied: active {settings.Active}, to file {settings.ToFile}, folder '{settings.Folder ?? "default"}'.");
    }

    //
    // Drive diagnostics: a per-client trace switch (DS11) and trace calls per connection (DS13).
    //

    /// <summary>
    /// Writes a per-call diagnostic trace record.
    /// </summary>
    /// <param name="messageCode">The message code of the record.</param>
    /// <param name="loggingLevel">The logging level; lower levels get lower priority in the trace enlistment.</param>
    /// <param name="message">The message.</param>
    /// <param name="quantity">The quantity of the diagnostic event, e.g. bytes; null when unknown.</param>
    /// <param name="durationMs">The duration of the event in milliseconds; null when unknown.</param>
    public static void Write(string messageCode, LoggingLevel loggingLevel, string message, long? quantity = null, double? durationMs = null)
    {
        // Failures of Context as well as of the write are swallowed here. Callers, including
        // Operate on its success path, rely on Write never throwing.
        try
        {
            var (owner, options) = Context();

            DraritixTrace.WriteLine(
                owner,
                options,
                message,
                messageCode,
                loggingLevel,
                durationMs: durationMs,
                quantity: quantity,
                tags: LoggingTags.Apps);
        }
        catch (Exception)
        {
            // Drive diagnostics may never break the called work.
        }
    }

    /// <summary>
    /// Writes a trace record of an exception that is handled without rethrowing (ctc3: Exception).
    /// </summary>
    /// <param name="messageCode">The message code of the record.</param>
    /// <param name="exception">The handled exception.</param>
    /// <param name="consequence">The consequence of the handling, e.g. 'File not created.'.</param>
    public static void Handled(string messageCode, Exception exception, string consequence)
    {
        try
        {
            var (owner, options) = Context();

            DraritixTrace.WriteLine(
                owner,
                options,
                $"Handled exception of type '{exception.GetType().Name}': {exception.Message} {consequence}",
                messageCode,
                LoggingLevel.Warning,
                tags: LoggingTags.ExceptionHandlingTags,
                stackTrace: exception.ToString());
        }
        catch (Exception)
        {
            // Diagnostics may never break the called work.
        }
    }

    //
    // OpenTelemetry-aligned trace spans (CpTraceAct): a semantic operation embeds its diagnostic trace calls.
    //

    /// <summary>
    /// Starts an OpenTelemetry activity (trace span) that, while current, parents and enlists the diagnostic trace
    /// calls of its operation; it ends when the returned scope is disposed.
    /// </summary>
    /// <param name="name">The operation name, for instance a knownMarker-brokering call or a search.</param>
    /// <param name="messageCode">The DriveMessageCodes message code of the operation.</param>
    /// <param name="kind">The OpenTelemetry kind of the activity.</param>
    /// <returns>The activity scope.</returns>
    public static TraceActivityScope StartSpan(string name, string messageCode, ActivityKind kind = ActivityKind.Internal)
    {
        var (owner, options) = Context();

        return TraceActivity.Start(owner, options, name, kind, messageCode);
    }

    /// <summary>
    /// Starts an OpenTelemetry activity (trace span) around an entry call of this process, with the caller's owner and
    /// execution options.
    /// </summary>
    /// <param name="callerOwner">The process's owner, e.g. of the entry call's execution options.</param>
    /// <param name="callerExecutionOptions">The execution options of the entry call.</param>
    /// <param name="name">The operation name.</param>
    /// <param name="messageCode">The DriveMessageCodes message code of the operation.</param>
    /// <param name="kind">The OpenTelemetry kind of the activity.</param>
    /// <returns>The activity scope.</returns>
    public static TraceActivityScope StartSpan(GlobalState callerOwner, ExecutionOptions callerExecutionOptions, string name, string messageCode, ActivityKind kind = ActivityKind.Internal)
        => TraceActivity.Start(callerOwner, callerExecutionOptions, name, kind, messageCode);

    /// <summary>
    /// Runs a function within an operation span that, while current, parents and enlists its diagnostic trace calls,
    /// and logs the span duration and failure.
    /// </summary>
    /// <typeparam name="T">The function result.</typeparam>
    /// <param name="name">The operation name.</param>
    /// <param name="messageCode">The DriveMessageCodes message code of the operation, logged with its duration.</param>
    /// <param name="work">The function to run within the span.</param>
    /// <param name="kind">The OpenTelemetry kind of the activity.</param>
    /// <param name="detail">An optional detail of the work, e.g. a path: an extra span tag with a footprint duration log.</param>
    /// <returns>The function result.</returns>
    public static T InSpan<T>(string name, string messageCode, Func<T> work, ActivityKind kind = ActivityKind.Internal, string? detail = null)
    {
        // The scope is disposed after Operate returns or rethrows, so the span ends only after the
        // failure status and the duration record have been set.
        using var scope = StartSpan(name, messageCode, kind);

        return Operate(scope, name, messageCode, work, detail);
    }

    /// <summary>
    /// Runs a function within an operation span, like DriveTrace.InSpan, with the caller's owner and execution options.
    /// </summary>
    /// <typeparam name="T">The function result.</typeparam>
    /// <param name="callerOwner">The process's owner, e.g. of the entry call's execution options.</param>
    /// <param name="callerExecutionOptions">The execution options of the entry call.</param>
    /// <param name="name">The operation name.</param>
    /// <param name="messageCode">The DriveMessageCodes message code of the operation, logged with its duration.</param>
    /// <param name="work">The function to run within the span.</param>
    /// <param name="kind">The OpenTelemetry kind of the activity.</param>
    /// <param name="detail">An optional detail of the work, e.g. a path: an extra span tag with a footprint duration log.</param>
    /// <returns>The function result.</returns>
    public static T InSpan<T>(GlobalState callerOwner, ExecutionOptions callerExecutionOptions, string name, string messageCode, Func<T> work, ActivityKind kind = ActivityKind.Internal, string? detail = null)
    {
        using var scope = StartSpan(callerOwner, callerExecutionOptions, name, messageCode, kind);

        return Operate(scope, name, messageCode, work, detail);
    }

    /// <summary>
    /// Runs an action within an operation span that, while current, parents and enlists its diagnostic trace calls.
    /// </summary>
    /// <param name="name">The operation name.</param>
    /// <param name="messageCode">The DriveMessageCodes message code of the operation, logged with its duration.</param>
    /// <param name="work">The action to run within the span.</param>
    /// <param name="kind">The OpenTelemetry kind of the activity.</param>
    /// <param name="detail">An optional detail of the work, e.g. a path: an extra span tag with a footprint duration log.</param>
    public static void InSpan(string name, string messageCode, Action work, ActivityKind kind = ActivityKind.Internal, string? detail = null)
        => InSpan(
            name,
            messageCode,
            () =>
            {
                // The action is wrapped as a Func<bool> so that it shares the generic span path.
                // The true result is discarded.
                work();

                return true;
            },
            kind,
            detail);

    /// <summary>
    /// Runs an action within an operation span, like DriveTrace.InSpan, with the caller's owner and execution options.
    /// </summary>
    /// <param name="callerOwner">The process's owner, e.g. of the entry call's execution options.</param>
    /// <param name="callerExecutionOptions">The execution options of the entry call.</param>
    /// <param name="name">The operation name.</param>
    /// <param name="messageCode">The DriveMessageCodes message code of the operation, logged with its duration.</param>
    /// <param name="work">The action to run within the span.</param>
    /// <param name="kind">The OpenTelemetry kind of the activity.</param>
    /// <param name="detail">An optional detail of the work, e.g. a path: an extra span tag with a footprint duration log.</param>
    public static void InSpan(GlobalState callerOwner, ExecutionOptions callerExecutionOptions, string name, string messageCode, Action work, ActivityKind kind = ActivityKind.Internal, string? detail = null)
        => InSpan(
            callerOwner,
            callerExecutionOptions,
            name,
            messageCode,
            () =>
            {
                work();

                return true;
            },
            kind,
            detail);

    /// <summary>
    /// Records a failed operation on its enclosing span.
    /// </summary>
    /// <param name="scope">The operation span scope, from StartSpan.</param>
    /// <param name="exception">The cause of the failure.</param>
    public static void Fail(TraceActivityScope scope, Exception exception)
    {
        try
        {
            // Activity is null when no listener sampled the span, so both calls then do nothing.
            scope.Activity?.SetStatus(ActivityStatusCode.Error, exception.Message);
            scope.Activity?.SetTag("exception.type", exception.GetType().FullName);
        }
        catch (Exception)
        {
            // Diagnostics may never break the called work.
        }
    }

    private static T Operate<T>(TraceActivityScope scope, string name, string messageCode, Func<T> work, string? detail)
    {
        if (detail is not null)
        {
            // The tag is set only for a non-null detail. An empty detail is still tagged.
            scope.Activity?.SetTag("draritix.drive.detail", detail);
        }

        // This holds a raw timestamp, not a Stopwatch instance. GetElapsedTime converts the tick
        // difference into a TimeSpan.
        var stopwatch = Stopwatch.GetTimestamp();

        try
        {
            var result = work();

            // Write cannot throw, so a failing trace never turns a successful result into an
            // exception.
            Write(
                messageCode,
                LoggingLevel.Debug,
                detail is null
                    ? $"{name} finished."
                    : $"{name} of '{detail}' finished.",
                durationMs: Stopwatch.GetElapsedTime(stopwatch).TotalMilliseconds);

            return result;
        }
        catch (Exception exception)
        {
            // The span is marked as failed before the record is written, and the record keeps the
            // Debug level and the same message code as a success.
            Fail(scope, exception);

            Write(
                messageCode,
                LoggingLevel.Debug,
                detail is null
                    ? $"{name} failed with {exception.GetType().Name}."
                    : $"{name} of '{detail}' failed with {exception.GetType().Name}.",
                durationMs: Stopwatch.GetElapsedTime(stopwatch).TotalMilliseconds);

            // A bare throw rethrows the original exception with its stack trace intact.
            throw;
        }
    }
}
