using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Draritix.Basics;

/// <summary>
/// Internal telemetry wiring for spans, sessions, and invocations.
/// </summary>
public static class TraceActivity
{
    /// <summary>
    /// Name of the activity source spanning our tracing.
    /// </summary>
    public const string ACTIVITY_SOURCE_NAME = "Draritix";

    /// <summary>
    /// Name used for a span for which no name was supplied.
    /// </summary>
    public const string UNNAMED_SPAN_NAME = "unnamed";

    /// <summary>
    /// The activity source for hierarchical in-process tracing. It carries the
    /// native .NET <see cref="Activity"/>s which are nested along the asynchronous
    /// flow of control.
    /// </summary>
    private static readonly ActivitySource ActivitySource =
        new ActivitySource(
            ACTIVITY_SOURCE_NAME);

    /// <summary>
    /// Names of the activity sources observed by the listener.
    /// </summary>
    private static readonly HashSet<string> _activitySourceNames =
        new HashSet<string>(
            StringComparer.Ordinal)
        {
            ACTIVITY_SOURCE_NAME,
            "Microsoft.AspNetCore",
            "System.Net.Http"
        };

    /// <summary>
    /// Names of the activity sources of which the activities are exported.
    /// </summary>
    private static readonly HashSet<string> _exportedActivitySourceNames =
        new HashSet<string>(
            StringComparer.Ordinal)
        {
            ACTIVITY_SOURCE_NAME,
            "Microsoft.AspNetCore"
        };

    /// <summary>
    /// Activity sources of which the activities are exported only when they
    /// have a parent activity.
    /// </summary>
    private static readonly HashSet<string> _alwaysExportedActivitySourceNames =
        new HashSet<string>(
            StringComparer.Ordinal)
        {
            "System.Net.Http"
        };

    /// <summary>
    /// Guards registration of the listener and changes to the source name sets, so a name added
    /// while registering is neither lost nor seen half added.
    /// </summary>
    private static readonly object _listenerLock =
        new object();

    /// <summary>
    /// The registered activity listener; set when identity is established.
    /// </summary>
    private static ActivityListener _activityListener;

    /// <summary>
    /// Read without the lock as a fast path; EnsureIdentityListener checks it again under the lock
    /// before registering.
    /// </summary>
    private static bool _isIdentityListenerRegistered;
    private static bool _traceSpanLifecycle;
    /// <summary>
    /// Only changed through Interlocked, since finalizers that count open spans run on the
    /// finalizer thread while other threads read the count.
    /// </summary>
    private static long _spansLeftOpen;

    /// <summary>
    /// Gets the name to use for a span; empty names are replaced by
    /// <see cref="UNNAMED_SPAN_NAME"/> since W3C requires non-empty names.
    /// </summary>
    private static string SpanName(string name)
        => string.IsNullOrEmpty(name)
            ? UNNAMED_SPAN_NAME
            : name;

    /// <summary>
    /// Caps how many parents the ancestor walks follow, so a very deep or cyclic parent chain
    /// cannot loop without end; at most 64 activities are inspected.
    /// </summary>
    private const int OPTION_BITS = 64;

    /// <summary>
    /// Maximum number of recorded records per span before old ones are removed.
    /// </summary>
    public const int MAX_RECORDS_PER_SPAN = 128;

    /// <summary>
    /// Name of the unnamed span.
    /// </summary>
    public const string UnnamedSpanName = "(unnamed)";

    /// <summary>
    /// Custom property, not a tag, so the owner object stays on the activity in process and is
    /// never exported.
    /// </summary>
    internal const string TagOwner =
        "draritix.owner";

    /// <summary>
    /// Custom property holding the ExecutionOptions object; only read in process by
    /// GetExecutionOptionsOfCurrentActivity.
    /// </summary>
    internal const string TagExecutionOptions =
        "draritix.execution-options";

    internal const string TagRequestId =
        "draritix.request-id";

    internal const string TagRequestPath =
        "draritix.request-path";

    /// <summary>
    /// Gets whether the span identity listener has been registered.
    /// </summary>
    public static bool IsIdentityListenerRegistered {
        get {
            return _isIdentityListenerRegistered;
        }

        private set {
            _isIdentityListenerRegistered =
                value;
        }
    }

    /// <summary>
    /// Determines whether span lifecycle events shall be traced.
    /// </summary>
    public static bool TraceSpanLifecycle {
        get {
            return _traceSpanLifecycle;
        }

        set {
            _traceSpanLifecycle =
                value;
        }
    }

    /// <summary>
    /// Gets the number of spans which were started but not stopped until they
    /// were garbage collected.
    /// </summary>
    public static long SpansLeftOpen {
        get {
            return
                Interlocked.
                    Read(
                        ref _spansLeftOpen);
        }
    }

    /// <summary>
    /// Called from the finalizer of TraceActivityScope, which can run on any thread, hence the
    /// atomic increment.
    /// </summary>
    internal static void CountSpanLeftOpen()
    {
        Interlocked.Increment(ref _spansLeftOpen);
    }

    /// <summary>
    /// Adds the trace message as an event on the current activity; does nothing when there is no
    /// activity, it records no data, or the context is null.
    /// </summary>
    internal static void AddActivityEvent(TraceContext context)
    {
        Activity activity = Activity.Current;

        // Skips building tags when the listener only asked for propagation data, since the event
        // would then be discarded anyway.
        if (activity is not { IsAllDataRequested: true } || context == null)
        {
            return;
        }

        try
        {
            ActivityTagsCollection tags = new ActivityTagsCollection
            {
                { "draritix.message", context.Message },
                { "draritix.message.code", context.MessageCode }
            };

            // Optional values are only added when present, so absent values do not show up as
            // empty tags.
            if (context.LoggingLevel.HasValue)
            {
                tags.Add("draritix.level", TraceContext.GetLevelName(context.LoggingLevel.Value));
            }

            if (context.DurationMs.HasValue)
            {
                tags.Add("draritix.duration.ms", context.DurationMs);
            }

            if (context.Quantity.HasValue)
            {
                tags.Add("draritix.quantity", context.Quantity);
            }

            if (!string.IsNullOrEmpty(context.TableName))
            {
                tags.Add("draritix.table", context.TableName);
            }

            if (!string.IsNullOrEmpty(context.PartitionCode))
            {
                tags.Add("draritix.partition", context.PartitionCode);
            }

            // The event is named after the message code, falling back to "trace" when there is
            // none.
            activity.AddEvent(
                new ActivityEvent(
                    context.MessageCode ?? "trace",
                    (DateTimeOffset)context.OccurredUtc,
                    tags));
        }
        catch (Exception)
        {
            // Traces are meant to describe errors; they may never cause one.
        }
    }

    /// <summary>
    /// Registers the activity listener which gives the activities of the known
    /// activity sources their identity; registration happens once.
    /// </summary>
    public static void EnsureIdentityListener(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Lock-free check so each Start after registration costs no lock; double-checked below.
        if (IsIdentityListenerRegistered)
        {
            return;
        }

        lock (_listenerLock)
        {
            // Another thread may have registered while this one waited for the lock.
            if (IsIdentityListenerRegistered)
            {
                // Another thread may have registered while waiting.
                return;
            }

            // A failed registration is reported as a warning and leaves the flag unset, so the
            // next Start tries again.
            try
            {
                ActivityListener listener =
                    new()
                    {
                        // Consider all activities of the sources which are
                        // known.
                        ShouldListenTo =
                            ShouldListenTo,

                        // Record the activities together with their identity;
                        // without this the created ids would be empty.
                        Sample =
                            delegate (ref ActivityCreationOptions<ActivityContext> _)
                            {
                                // PropagationData gives activities ids and a parent link but does
                                // not request all data, so tags and events added only when
                                // IsAllDataRequested is true are skipped.
                                return
                                    ActivitySamplingResult.PropagationData;
                            },

                        SampleUsingParentId =
                            delegate (ref ActivityCreationOptions<string> _)
                            {
                                return ActivitySamplingResult.PropagationData;
                            }
                    };

                ActivitySource.AddActivityListener(
                    listener);

                _activityListener =
                    listener;

                // Set only after AddActivityListener succeeded, so a failure leaves registration
                // to be retried.
                IsIdentityListenerRegistered =
                    true;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Registered the span identity listener on activity source '" +
                        ACTIVITY_SOURCE_NAME +
                        "'.",
                    "itgenbed039",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.TracingTags);
            }
            catch (Exception listener)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The span identity listener could not be registered: " +
                        listener.Message,
                    "itgenbed040",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.TracingTags,
                    null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null,
                    null,
                    listener.StackTrace);
            }
        }
    }

    /// <summary>
    /// Starts a span.
    /// When there is no current activity, the span from the provided
    /// <paramref name="executionOptions"/> is used as parent when it has
    /// the W3C format.
    /// </summary>
    /// <param name="owner">
    /// The GlobalState.
    /// </param>
    /// <param name="executionOptions">
    /// The ExecutionOptions.
    /// </param>
    /// <param name="name">
    /// The name of the activity to create.
    /// </param>
    /// <param name="kind">
    /// The ActivityKind.
    /// </param>
    /// <param name="originCode">
    /// Optional non-localized identifier of what initiated this span.
    /// </param>
    /// <returns>
    /// The scope of the started span; its activity is null when no activity
    /// was created.
    /// </returns>
    public static TraceActivityScope Start(GlobalState owner, ExecutionOptions executionOptions, string name, ActivityKind kind = ActivityKind.Internal, string originCode = null)
    {
        // Without provided options, default options are fetched so the new span can still be
        // stored and later restored on them.
        ExecutionOptions effectiveExecutionOptions =
            executionOptions
            ??
            ExecutionOptions.
                GetDefaultExecutionOptions(
                    owner,
                    null,
                    null,
                    false,
                    "Start");

        // Without a registered listener StartActivity returns null, so the listener must exist
        // before the first span starts.
        EnsureIdentityListener(owner, effectiveExecutionOptions);

        if (string.IsNullOrEmpty(name))
        {
            // Uses "(unnamed)" here, while StartFromRemote uses SpanName and so "unnamed"; both
            // constants stay in use.
            name = UnnamedSpanName;
        }

        Activity newActivity;

        // A failure to start leaves newActivity null; the returned scope then does nothing on
        // dispose.
        try
        {
            // The parent into which the new activity is nested along the
            // asynchronous flow of control, or otherwise the parent from the
            // execution options.
            if (Activity.Current == null
                && effectiveExecutionOptions.TraceSpan is
                    {
                        // Only a W3C parent is passed on explicitly; a non-W3C span on the options
                        // leads to a parentless start from the ambient context.
                        IdFormat: ActivityIdFormat.W3C
                    })
            {
                newActivity =
                    ActivitySource.StartActivity(
                        name,
                        kind,
                        effectiveExecutionOptions.TraceSpan.Context);
            }
            else
            {
                newActivity = ActivitySource.StartActivity(name, kind);
            }
        }
        catch (Exception)
        {
            // Tracing may never cause an error.
            newActivity = null;
        }

        // Remembered before being replaced so Dispose can put back the span the options held, even
        // when that was null.
        Activity spanOfExecutionOptionsBefore =
            effectiveExecutionOptions.TraceSpan;

        // The options keep their span when no activity was created, so a missed start never clears
        // the parent of later spans.
        if (newActivity != null)
        {
            effectiveExecutionOptions.TraceSpan =
                newActivity;

            if (!string.IsNullOrEmpty(originCode))
            {
                newActivity.SetTag(
                    "draritix.origin",
                    originCode);
            }

            if (TraceSpanLifecycle)
            {
                DraritixTrace.WriteLine(
                    owner,
                    effectiveExecutionOptions,
                    "Start span '" + name + "'.",
                    "itgenbed036",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.TracingTags);
            }
        }

        return
            new TraceActivityScope(
                owner,
                effectiveExecutionOptions,
                name,
                newActivity,
                spanOfExecutionOptionsBefore);
    }

    /// <summary>
    /// Determines whether activities of the activity source with the provided
    /// name shall be considered.
    /// This method is public since it is a callback of the platform.
    /// </summary>
    public static bool ShouldListenTo(ActivitySource source)
    {
        // Called by the platform for every activity source; null sources are rejected instead of
        // throwing.
        return
            source != null
            &&
            _activitySourceNames.Contains(source.Name);
    }

    /// <summary>
    /// Determines whether activities of the activity source with the provided
    /// name shall be exported.
    /// </summary>
    public static bool ShouldExport(ActivitySource source)
    {
        return
            source != null
            &&
            (_exportedActivitySourceNames.Contains(source.Name)
             || _alwaysExportedActivitySourceNames.Contains(source.Name));
    }

    /// <summary>
    /// Determines whether an activity of the activity source with the provided
    /// name shall be exported given its parent.
    /// </summary>
    public static bool ShouldExport(ActivitySource source, ActivityContext parent)
    {
        // Sources in the always set are exported only when nested under a parent; a default parent
        // means an orphan root, which is dropped.
        if (source == null)
        {
            return false;
        }

        if (_alwaysExportedActivitySourceNames.Contains(source.Name))
        {
            // Example: an HTTP client call started outside any span has a default parent and
            // yields false.
            return parent != default;
        }

        return
            _exportedActivitySourceNames.Contains(source.Name);
    }

    /// <summary>
    /// Registers the specified name of an activity source as one of which the
    /// activities are listened to and exported.
    /// </summary>
    public static void AddActivitySourceName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        // Takes the listener lock because ShouldListenTo may read these sets from other threads.
        lock (_listenerLock)
        {
            _activitySourceNames.Add(name);
            _exportedActivitySourceNames.Add(name);
        }
    }

    /// <summary>
    /// Gets the W3C trace parent of the current activity; null when there is
    /// no current activity in the W3C format.
    /// </summary>
    public static string GetTraceParent()
    {
        Activity activity = Activity.Current;

        // Also returns null when there is no current activity, because a null IdFormat differs
        // from W3C.
        if (activity?.IdFormat != ActivityIdFormat.W3C)
        {
            return null;
        }

        return activity.Id;
    }

    /// <summary>
    /// Gets the 32 hexadecimal characters of the trace id of the current
    /// activity.
    /// </summary>
    public static string GetTraceId()
    {
        Activity activity = Activity.Current;

        if (activity?.IdFormat != ActivityIdFormat.W3C)
        {
            return null;
        }

        return activity.TraceId.ToHexString();
    }

    /// <summary>
    /// Gets the 32 hexadecimal characters of the trace id of the provided
    /// trace parent.
    /// </summary>
    public static string GetTraceId(string traceParent)
    {
        // A W3C traceparent of version 00 has 2+1+32+1+16+1+2 = 55 characters; the trace id starts
        // at index 3 and the dash after it is at index 35.
        if (traceParent == null
            || traceParent.Length != 55
            || !traceParent.StartsWith(
                "00-",
                StringComparison.Ordinal)
            || traceParent[35] != '-')
        {
            return null;
        }

        // Returns the 32 characters as given; their hex content and case are not checked.
        return traceParent.Substring(3, 32);
    }

    /// <summary>
    /// Gets the trace id recorded on the provided exception or any of its
    /// inner exceptions.
    /// Null when no trace id is known.
    /// </summary>
    /// <param name="exception">
    /// The exception and any following in the chain can be provided.
    /// </param>
    /// <returns>
    /// Null or the trace id.
    /// </returns>
    public static string GetTraceId(Exception exception)
    {
        for (Exception next = exception;
             next != null;
             next = next.InnerException)
        {
            // Returns the first trace id found from the outer exception inward, so an outer id
            // wins over an inner one.
            if (next.Data["draritix-exception-trace-id"]
                is string traceId)
            {
                return traceId;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the session id recorded on the provided exception or any of its
    /// inner exceptions.
    /// </summary>
    public static string GetSessionId(Exception exception)
    {
        for (Exception next = exception;
             next != null;
             next = next.InnerException)
        {
            // Empty session ids are skipped so an inner exception with a real id can still be
            // found.
            if (next.Data["draritix-exception-session-id"]
                is string sessionId
                && sessionId.Length > 0)
            {
                return sessionId;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the session id to quote to support; preferably the session id of
    /// the provided exception, otherwise the current session id. Session ids
    /// of a shared session are withheld.
    /// </summary>
    public static string GetSessionIdToQuote(GlobalState owner, Exception exception)
    {
        return
            GetSessionIdToQuote(owner, GetSessionId(exception));
    }

    /// <summary>
    /// Gets the session id to quote to support; the provided session id when
    /// not empty or otherwise the current session id. Session ids of a shared
    /// session are withheld.
    /// </summary>
    public static string GetSessionIdToQuote(GlobalState owner, string preferredSessionId = null)
    {
        // An empty preferred id counts as none, so the session of the owner is used; owner must
        // then be non-null.
        string sessionId =
            string.IsNullOrEmpty(preferredSessionId)
                ? owner.SessionId
                : preferredSessionId;

        // Null is returned both for an unknown session and for the id of a shared session, so
        // callers cannot tell them apart.
        if (string.IsNullOrEmpty(sessionId)
            || IsSharedSessionId(sessionId))
        {
            return null;
        }

        return sessionId;
    }

    /// <summary>
    /// True only when the resolved state is a shared session with exactly this id; compared
    /// ordinally.
    /// </summary>
    private static bool IsSharedSessionId(string sessionId)
    {
        try
        {
            return
                Helpers.StateIsResolved
                && Helpers.State.IsSharedSession
                && string.Equals(
                    Helpers.State.SessionId,
                    sessionId,
                    StringComparison.Ordinal);
        }
        catch (Exception fault)
            when (StateHelperBase.IsSessionStateGone(fault))
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the provided trace id in lower case when it consists of 32
    /// hexadecimal characters; otherwise null.
    /// </summary>
    public static string CleanTraceId(string traceId)
    {
        // Only exactly 32 characters pass; 31 or 33 give null even when all are hex.
        if (traceId == null
            || traceId.Length != 32)
        {
            return null;
        }

        string cleanTraceId = traceId;

        // Check for hex.
        for (int i = 0;
             i < cleanTraceId.Length;
             i++)
        {
            char c =
                cleanTraceId[i];

            if (c < '0'
                || c > '9')
            {
                if (c < 'a'
                    || c > 'f')
                {
                    if (c < 'A'
                        || c > 'F')
                    {
                        // Not a hex digit.
                        return null;
                    }
                }
            }
        }

        // Mixed case input such as "ABcd..." is returned as lower case, matching the lower case
        // hex of ActivityTraceId.
        return traceId.ToLowerInvariant();
    }

    /// <summary>
    /// Records the provided exception as an event on the provided activity
    /// and marks the activity as failed when the exception was not handled.
    /// </summary>
    /// <param name="activity">
    /// The Activity to record the exception on.
    /// </param>
    /// <param name="exception">
    /// The exception to record.
    /// </param>
    /// <param name="exceptionHandled">
    /// When true then the exception has been handled and the status of the
    /// activity is left unchanged.
    /// </param>
    public static void RecordException(Activity activity, Exception exception, bool exceptionHandled)
    {
        // Both a missing activity and a missing exception make this a no-op, so callers may pass
        // the activity of a scope whose span was not created.
        if (activity == null || exception == null)
        {
            return;
        }

        try
        {
            // Tag names follow the OpenTelemetry semantic conventions for exception events;
            // escaped is true when the exception was not handled.
            ActivityTagsCollection tags = new ActivityTagsCollection
            {
                { "exception.type", exception.GetType().FullName },
                { "exception.message", exception.Message },
                { "exception.stacktrace", exception.ToString() },
                {
                    "exception.escaped", !exceptionHandled }
            };

            // The natural key, partition, billing id, request id, inbound
            // correlation ids, and client id of the data of the exception.
            if (exception.Data != null)
            {
                AddExceptionDataTag(tags, exception, "draritix-exception-natural-key", "nk");
                AddExceptionDataTag(tags, exception, "draritix-exception-partition", "partition");
                AddExceptionDataTag(tags, exception, "draritix-billing-id", "billingid");
                AddExceptionDataTag(tags, exception, "draritix-exception-request-id", "requestid");
                AddExceptionDataTag(tags, exception, "draritix-exception-inbound-correlation-ids", "inboundcorrelationids");
                AddExceptionDataTag(tags, exception, "draritix-exception-client-id", "clientid");
            }

            activity.AddEvent(
                new ActivityEvent(
                    "exception",
                    tags: tags));

            // Handled exceptions are recorded as events only, leaving the status of the span
            // unchanged.
            if (!exceptionHandled)
            {
                activity.SetStatus(
                    ActivityStatusCode.Error,
                    exception.Message);
            }
        }
        catch (Exception)
        {
            // Tracing may never cause new failures.
        }
    }

    /// <summary>
    /// Only non-empty string values are copied; values of other types under the key are ignored.
    /// </summary>
    private static void AddExceptionDataTag(ActivityTagsCollection tags, Exception exception, string dataKey, string tagName)
    {
        if (!exception.Data.Contains(dataKey))
        {
            return;
        }

        if (exception.Data[dataKey] is string value
            && !string.IsNullOrEmpty(value))
        {
            tags[tagName] = value;
        }
    }

    /// <summary>
    /// Starts a span which nests under the remote parent span as provided by
    /// the given W3C trace parent and optional trace state; typically the
    /// incoming HTTP traceparent and tracestate headers. When no trace parent
    /// is provided, the span is an orphan root.
    /// </summary>
    public static TraceActivityScope StartFromRemote(GlobalState owner, ExecutionOptions executionOptions, string name, string traceParent, string traceState = null, ActivityKind kind = ActivityKind.Server)
    {
        ExecutionOptions effectiveExecutionOptions =
            executionOptions
            ??
            ExecutionOptions.
                GetDefaultExecutionOptions(
                    owner,
                    null,
                    null,
                    false,
                    "StartFromRemote");

        EnsureIdentityListener(owner, effectiveExecutionOptions);

        name = SpanName(name);

        Activity newActivity;

        try
        {
            // An unparsable or missing traceparent silently yields a span nested in the current
            // activity, or a new root when there is none.
            if (!string.IsNullOrEmpty(traceParent)
                && ActivityContext.TryParse(
                    traceParent,
                    traceState,
                    out ActivityContext parent))
            {
                newActivity =
                    ActivitySource.StartActivity(
                        name,
                        kind,
                        parent);
            }
            else
            {
                newActivity = ActivitySource.StartActivity(name, kind);
            }
        }
        catch (Exception)
        {
            // Tracing may never cause an error.
            newActivity = null;
        }

        Activity spanOfExecutionOptionsBefore =
            effectiveExecutionOptions.TraceSpan;

        // Unlike Start, no origin tag and no lifecycle trace are written here.
        if (newActivity != null)
        {
            effectiveExecutionOptions.TraceSpan =
                newActivity;
        }

        return
            new TraceActivityScope(
                owner,
                effectiveExecutionOptions,
                name,
                newActivity,
                spanOfExecutionOptionsBefore);
    }

    /// <summary>
    /// Starts a span for a wait.
    /// </summary>
    public static TraceActivityScope StartWait(GlobalState owner, ExecutionOptions executionOptions, string messageCodeOrigin, string descriptionOrigin)
    {
        TraceActivityScope spanScope;

        // The check uses the provided options only, before any defaults are fetched.
        if (Activity.Current == null
            && executionOptions?.TraceSpan == null)
        {
            // No span is known yet; it would become top-level. Do not create
            // an orphan.
            ExecutionOptions effectiveExecutionOptions =
                executionOptions
                ??
                ExecutionOptions.
                    GetDefaultExecutionOptions(
                        owner,
                        null,
                        null,
                        false,
                        "StartWait");

            // The returned scope has no activity, so disposing it stops nothing and leaves the
            // options unchanged.
            return
                new TraceActivityScope(
                    owner,
                    effectiveExecutionOptions,
                    "wait " + messageCodeOrigin,
                    null,
                    effectiveExecutionOptions.TraceSpan);
        }

        // Passes the original options, possibly null; Start then fetches defaults itself.
        spanScope =
            Start(
                owner,
                executionOptions,
                "wait " + messageCodeOrigin,
                originCode: messageCodeOrigin);

        if (spanScope.Activity != null
            && !string.IsNullOrEmpty(descriptionOrigin))
        {
            spanScope.Activity.SetTag("draritix.wait.reason", descriptionOrigin);
        }

        return spanScope;
    }

    /// <summary>
    /// Records the provided request id and path on the current span; the
    /// current span and its descendants find them through
    /// <see cref="GetRequestOfCurrentSpan"/>.
    /// </summary>
    public static void SetRequestOfCurrentSpan(string requestId, string path)
    {
        Activity activity =
            Activity.Current;

        // Without a request id nothing is recorded, so an existing ancestor request id stays the
        // one found.
        if (activity == null
            || string.IsNullOrEmpty(requestId))
        {
            return;
        }

        // Custom properties stay in process and are not exported as tags; descendants find them by
        // walking parents.
        activity.SetCustomProperty(
            TagRequestId,
            requestId);

        activity.SetCustomProperty(
            TagRequestPath,
            path);
    }

    /// <summary>
    /// Gets the request id and path of the closest ancestor of the current
    /// span on which they were recorded.
    /// </summary>
    public static string GetRequestOfCurrentSpan(out string path)
    {
        Activity activity =
            Activity.Current;

        // Walks at most OPTION_BITS ancestors; a request id set further up is not found.
        for (int depth = 0;
            activity != null
            && depth < OPTION_BITS;
             activity = activity.Parent, depth++)
        {
            // The path is read from the same activity as the request id, so the two always belong
            // together, and the path may be null.
            if (activity.GetCustomProperty(TagRequestId)
                is string requestId
                && requestId.Length > 0)
            {
                path =
                    activity.GetCustomProperty(TagRequestPath)
                        as string;

                return requestId;
            }
        }

        path =
            null;

        return null;
    }

    /// <summary>
    /// Gets the execution options of the innermost activity, returning the
    /// global state it belongs to.
    /// </summary>
    internal static ExecutionOptions GetExecutionOptionsOfCurrentActivity(out GlobalState owner)
    {
        Activity activity =
            Activity.Current;

        for (int depth = 0;
            activity != null
            && depth < OPTION_BITS;
             activity = activity.Parent, depth++)
        {
            // Both properties must be on the same activity; an activity with only one of them is
            // passed over.
            if (activity.GetCustomProperty(TagExecutionOptions)
                is ExecutionOptions executionOptions
                && activity.GetCustomProperty(TagOwner)
                is GlobalState candidateOwner)
            {
                owner =
                    candidateOwner;

                return
                    executionOptions;
            }
        }

        owner =
            null;

        return null;
    }
}
