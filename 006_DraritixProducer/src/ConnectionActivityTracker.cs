namespace Draritix.Producer;

using Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Aggregates connection activity across one or more <see cref="ConnectionManager"/> instances
/// and exposes the data required to drive a connection activity visualisation.
/// </summary>
/// <remarks>
/// The tracker subscribes to the external request event of every registered
/// connection manager, folds call start and call end notices through a
/// <see cref="ConnectionActivityMonitor"/> and surfaces the recorded sessionio history
/// filtered by recency.
/// </remarks>
/// <creation-version>2019-08-01</creation-version>
public sealed class ConnectionActivityTracker : IDisposable
{
    /// <summary>
    /// Guards only the list of attached managers; the monitors are updated from event handlers
    /// outside this lock.
    /// </summary>
    private readonly object _lock = new();
    private readonly List<ConnectionManager> _attachedManagers = new();

    private GlobalState? _owner;
    private ExecutionOptions? _executionOptions;

    /// <summary>
    /// Monitor that folds external request events of all calls.
    /// </summary>
    public ConnectionActivityMonitor Monitor { get; } = new ConnectionActivityMonitor();

    /// <summary>
    /// Monitor that folds external request events of the calls marked
    /// <see cref="SessionIOOrigin.FetchingAhead"/>.
    /// </summary>
    public ConnectionActivityMonitor FetchingAheadMonitor { get; } = new ConnectionActivityMonitor();

    /// <summary>
    /// Attaches the tracker to the external request events of a connection manager.
    /// </summary>
    /// <param name="owner">Owner of the manager.</param>
    /// <param name="executionOptions">Execution options context.</param>
    /// <param name="manager">Manager to attach.</param>
    public void Attach(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ConnectionManager manager)
    {
        if (manager == null)
        {
            return;
        }

        lock (_lock)
        {
            if (_attachedManagers.Contains(manager))
            {
                return;
            }

            // The last attached owner and options are kept so Dispose can log detach failures;
            // attaching an already attached manager leaves them unchanged.
            _owner = owner;
            _executionOptions = executionOptions;

            _attachedManagers.Add(manager);
            // Subscribing inside the lock keeps the list and the subscriptions in step, so a
            // manager is never subscribed twice.
            manager.ExternalRequest += OnExternalRequest;
        }
    }

    /// <summary>
    /// Detaches the tracker from the external request events of a connection manager.
    /// </summary>
    /// <param name="owner">Owner of the manager.</param>
    /// <param name="executionOptions">Execution options context.</param>
    /// <param name="manager">Manager to detach.</param>
    public void Detach(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ConnectionManager manager)
    {
        if (manager == null)
        {
            return;
        }

        lock (_lock)
        {
            // Detaching a manager that was never attached, or was already detached, does nothing.
            if (!_attachedManagers.Remove(manager))
            {
                return;
            }

            manager.ExternalRequest -= OnExternalRequest;
        }
    }

    /// <summary>
    /// Retrieves the aggregate change marker for every attached connection manager.
    /// </summary>
    /// <returns>Sum of attached manager change counters.</returns>
    public long GetChangeMarker()
    {
        var aggregate = 0L;

        lock (_lock)
        {
            foreach (var manager in _attachedManagers)
            {
                // The sum only serves as a repaint marker: any change in any manager changes it,
                // but attaching or detaching a manager also shifts it.
                aggregate += manager.SessionGalvoDor.Changes;
            }
        }

        return aggregate;
    }

    /// <summary>
    /// Retrieves the sql statement bound to the prepared statement query plan cache
    /// whose <see cref="QueryPlanCacheEntry.Id"/> matches the supplied prepared statement identifier.
    /// </summary>
    /// <remarks>
    /// The lookup walks every attached manager and compares only the entry identifier.
    /// </remarks>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options for tracing.</param>
    /// <param name="statementId">Prepared statement identifier to look up.</param>
    /// <returns>Sql statement if found, null otherwise.</returns>
    public string? GetUniversalSqlStatement(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Guid statementId)
    {
        List<ConnectionManager> snapshot;

        lock (_lock)
        {
            // Working on a copy lets the cache walk run without holding the lock, so event
            // handlers and Attach are not blocked.
            snapshot = new List<ConnectionManager>(_attachedManagers);
        }

        foreach (var manager in snapshot)
        {
            foreach (var entry in manager.SqlEngine.QueryPlanCache)
            {
                // The first matching entry across all managers wins; a null result means no
                // attached manager has that identifier.
                if (entry.Value.Id == statementId)
                {
                    return entry.Value.SqlStatement;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Retrieves the recorded sessionio calls within the supplied maximum age, ordered with the
    /// most recent first.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options for tracing.</param>
    /// <param name="maximumAge">Maximum age of history to return.</param>
    /// <returns>Recorded sessionio calls ordered with the most recent first.</returns>
    public IReadOnlyList<LoggedSessionIO> GetRecentCalls(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TimeSpan maximumAge)
    {
        List<ConnectionManager> snapshot;

        lock (_lock)
        {
            snapshot = new List<ConnectionManager>(_attachedManagers);
        }

        // A zero maximum age gives an empty list in practice; a negative age moves the cutoff into
        // the future and also yields nothing.
        var cutoff = DateTime.UtcNow - maximumAge;
        var combined = new List<LoggedSessionIO>();

        foreach (var manager in snapshot)
        {
            try
            {
                foreach (var call in manager.SessionGalvoDor.GetHistory())
                {
                    if (call.ExecutionDateUtc >= cutoff)
                    {
                        combined.Add(call);
                    }
                }
            }
            catch (Exception exceptionOnHistory)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Reading the calls of a connection manager failed with: {exceptionOnHistory}.",
                    "itgenacm003",
                    loggingLevel: LoggingLevel.Error,
                    tags: LoggingTags.ExceptionHandlingTags);
            }
        }

        // Newest first across all managers combined, since each history is read separately.
        combined.Sort((left, right) => right.ExecutionDateUtc.CompareTo(left.ExecutionDateUtc));

        return combined;
    }

    /// <summary>
    /// Detaches from every attached connection manager and clears the tracked managers.
    /// </summary>
    public void Dispose()
    {
        lock (_lock)
        {
            foreach (var manager in _attachedManagers)
            {
                try
                {
                    // Each detach is attempted on its own so one failure does not leave the
                    // remaining managers subscribed.
                    manager.ExternalRequest -= OnExternalRequest;
                }
                catch (Exception exceptionOnDetach)
                {
                    // Nothing is logged when no manager was ever attached, because there is then
                    // no owner to trace against.
                    if (_owner != null && _executionOptions != null)
                    {
                        DraritixTrace.WriteLine(_owner, _executionOptions,
                            $"Detaching from a connection manager failed with: {exceptionOnDetach}.",
                            "itgenacm003",
                            loggingLevel: LoggingLevel.Error,
                            tags: LoggingTags.ExceptionHandlingTags);
                    }
                }
            }

            _attachedManagers.Clear();
        }
    }

    private void OnExternalRequest(object? sender, StatusChangeEventArgs statusArguments)
    {
        try
        {
            if (statusArguments.EventType == EventType.ExternalRequestStarted)
            {
                // A start event without a timestamp is taken as starting now.
                var startTime = statusArguments.Data is DateTime timestamp
                    ? timestamp
                    : DateTime.UtcNow;

                Monitor.NoticeCallStarted(statusArguments.Owner, statusArguments.ExecutionOptions, startTime);
            }
            else if (statusArguments.EventType == EventType.ExternalRequestEnded)
            {
                // The in-flight count drops on every end event, even one without call details, so
                // starts and ends stay balanced.
                Monitor.NoticeCallNoLongerInFlight(statusArguments.Owner, statusArguments.ExecutionOptions);

                if (statusArguments.Data is LoggedSessionIO loggedSessionIo)
                {
                    Monitor.NoticeCallCompleted(
                        statusArguments.Owner,
                        statusArguments.ExecutionOptions,
                        loggedSessionIo.ExecutionDateUtc,
                        loggedSessionIo.DurationOnClockMs ?? 0);

                    // Prefetch calls are counted in both monitors: the overall one above and this
                    // separate one.
                    if (loggedSessionIo.Origin == SessionIOOrigin.FetchingAhead)
                    {
                        FetchingAheadMonitor.NoticeCallCompleted(
                            statusArguments.Owner,
                            statusArguments.ExecutionOptions,
                            loggedSessionIo.ExecutionDateUtc,
                            loggedSessionIo.DurationOnClockMs ?? 0);
                    }
                }
            }
        }
        catch (Exception exceptionOnEvent)
        {
            // Exceptions are caught here because this runs inside the manager's event raise and
            // must not break the request that raised it.
            DraritixTrace.WriteLine(statusArguments.Owner, statusArguments.ExecutionOptions,
                $"Taking note of a platform call failed with: {exceptionOnEvent}.",
                "itgenacm003",
                loggingLevel: LoggingLevel.Error,
                tags: LoggingTags.ExceptionHandlingTags);
        }
    }
}
