/*
 * Keeps per-key values by forwarding every IStateHelper member to a private SharedStateHelper, and
 * tracks TDS sessions in a static map keyed by session id. EndAllSessionsAsync walks a snapshot of
 * that map and removes each entry before calling the two end delegates given to the constructor.
 * The synchronous handler runs first, then the asynchronous one.
 */
using System.Collections.Concurrent;

using Draritix.Basics;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// The state helper of the server. Values are kept as the shared state helper keeps them; the TDS
/// sessions (one <see cref="TdsSessionVariables"/> per connection) are held by session id, and
/// ending them runs the server's session-end handlers.
/// </summary>
public sealed class UssStateHelper : IStateHelper
{
    /// <summary>
    /// Static, so every UssStateHelper instance reads and ends the same set of sessions; the
    /// concurrent dictionary lets removal run while other threads change the map.
    /// </summary>
    private static readonly ConcurrentDictionary<string, TdsSessionVariables> s_sessions = new();

    /// <summary>
    /// Holds the key/value data; the IStateHelper members below pass straight through to it with
    /// the same arguments.
    /// </summary>
    private readonly SharedStateHelper _values = new();

    /// <summary>
    /// Receives the session id together with the session's TdsConnectionId, and runs before the
    /// asynchronous end step for the same session.
    /// </summary>
    private readonly Action<GlobalState, ExecutionOptions, string, Guid, TdsSessionVariables> _handleSessionEnd;

    private readonly Func<GlobalState, ExecutionOptions, string, TdsSessionVariables, Task> _endSessionAsync;

    private readonly Func<GlobalState, ExecutionOptions, string, TdsSessionVariables, bool> _isSessionInUse;

    public UssStateHelper(
        Action<GlobalState, ExecutionOptions, string, Guid, TdsSessionVariables> handleSessionEnd,
        Func<GlobalState, ExecutionOptions, string, TdsSessionVariables, Task> endSessionAsync,
        Func<GlobalState, ExecutionOptions, string, TdsSessionVariables, bool> isSessionInUse)
    {
        _handleSessionEnd = handleSessionEnd;
        _endSessionAsync = endSessionAsync;
        _isSessionInUse = isSessionInUse;
    }

    /// <summary>
    /// The open TDS sessions.
    /// </summary>
    public static IEnumerable<TdsSessionVariables> DataContextSessions => s_sessions.Values;

    /// <summary>
    /// Ends every session (at shutdown): each is taken out, its end is handled and its data
    /// contexts are closed. The errors of one session do not stop the others; they are thrown
    /// together at the end.
    /// </summary>
    public async Task EndAllSessionsAsync(GlobalState owner, ExecutionOptions executionOptions, CancellationToken cancellationToken)
    {
        List<Exception> exceptions = [];

        // ToArray takes a snapshot, so the loop never enumerates a map that is changing, and
        // sessions added during the loop are not visited.
        foreach (var (sessionId, sessionVariables) in s_sessions.ToArray())
        {
            // When another caller already removed the session, it is skipped, so this loop runs
            // the end handlers for a session at most once.
            if (!s_sessions.TryRemove(sessionId, out _))
            {
                continue;
            }

            try
            {
                // If this handler throws, _endSessionAsync is not called for that session; the
                // exception is recorded and the loop moves on to the next session.
                _handleSessionEnd(owner, executionOptions, sessionId, sessionVariables.TdsConnectionId, sessionVariables);
                await _endSessionAsync(owner, executionOptions, sessionId, sessionVariables).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                exceptions.Add(ex);
            }
        }

        if (exceptions.Count > 0)
        {
            // For example, with five sessions of which two fail, the other three still end, and
            // the AggregateException holds the two inner exceptions.
            throw new AggregateException(exceptions);
        }
    }

    public string SessionId => _values.SessionId;

    public bool IsSharedSession => _values.IsSharedSession;

    public T Get<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<T> creator) => _values.Get(owner, executionOptions, key, creator);

    public T Get<T>(GlobalState owner, ExecutionOptions executionOptions, string key) => _values.Get<T>(owner, executionOptions, key);

    public T Get<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<T> creator, Func<T, bool> predicate) => _values.Get(owner, executionOptions, key, creator, predicate);

    public Task<T> GetAsync<T>(GlobalState owner, ExecutionOptions executionOptions, string key) => _values.GetAsync<T>(owner, executionOptions, key);

    public Task<T> GetAsync<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<Task<T>> creator) => _values.GetAsync(owner, executionOptions, key, creator);

    public Task<T> GetAsync<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<Task<T>> creator, Func<Task<T>, bool> predicate) => _values.GetAsync(owner, executionOptions, key, creator, predicate);

    public void Set<T>(GlobalState owner, ExecutionOptions executionOptions, string key, T value) => _values.Set(owner, executionOptions, key, value);

    public void Remove(GlobalState owner, ExecutionOptions executionOptions, string key) => _values.Remove(owner, executionOptions, key);

    public void ClearSession(GlobalState owner, ExecutionOptions executionOptions) => _values.ClearSession(owner, executionOptions);

    public string GetSessionId(GlobalState owner, ExecutionOptions executionOptions) => _values.GetSessionId(owner, executionOptions);

    public Guid GetSessionUid(GlobalState owner, ExecutionOptions executionOptions) => _values.GetSessionUid(owner, executionOptions);

    public string GetFrontendUserName(GlobalState owner, ExecutionOptions executionOptions) => _values.GetFrontendUserName(owner, executionOptions);

    public IEnumerable<SessionData> GetSessions(GlobalState owner, ExecutionOptions executionOptions) => _values.GetSessions(owner, executionOptions);
}
