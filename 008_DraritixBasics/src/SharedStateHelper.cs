using System.Collections.Concurrent;

namespace Draritix.Basics;

/// <summary>
/// State helper of a program in which all callers share one session, such as a driver or a
/// service for one user: the values are kept per key for the whole process.
/// </summary>
public sealed class SharedStateHelper : IStateHelper
{
    private readonly ConcurrentDictionary<string, Lazy<object?>> values = new(StringComparer.Ordinal);

    /// <summary>
    /// Identifier of the one session; new for each process.
    /// </summary>
    public string SessionId { get; } = $"SHARED-{Guid.NewGuid()}";

    /// <summary>
    /// Always true: all callers share the one session.
    /// </summary>
    public bool IsSharedSession => true;

    /// <summary>
    /// The value stored under the key; created once by <paramref name="creator"/> when missing, also
    /// when several callers ask at the same time.
    /// </summary>
    public T Get<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<T> creator)
    {
        return (T)values.GetOrAdd(key, _ => new Lazy<object?>(() => creator())).Value!;
    }

    private Guid sessionUid = Guid.NewGuid();

    private readonly DateTime startedUtc = DateTime.UtcNow;

    /// <summary>
    /// The value stored under the key; the default when missing.
    /// </summary>
    public T Get<T>(GlobalState owner, ExecutionOptions executionOptions, string key)
    {
        return values.TryGetValue(key, out Lazy<object?>? value) && value.Value is T result ? result : default!;
    }

    /// <summary>
    /// The value stored under the key; created by <paramref name="creator"/> when missing or when
    /// <paramref name="predicate"/> rejects the stored value.
    /// </summary>
    public T Get<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<T> creator, Func<T, bool> predicate)
    {
        T result = Get(owner, executionOptions, key, creator);

        if (predicate != null && !predicate(result))
        {
            result = creator();
            Set(owner, executionOptions, key, result);
        }

        return result;
    }

    /// <summary>
    /// The value stored under the key; the default when missing.
    /// </summary>
    public Task<T> GetAsync<T>(GlobalState owner, ExecutionOptions executionOptions, string key)
        => Task.FromResult(Get<T>(owner, executionOptions, key));

    /// <summary>
    /// The value stored under the key; created once by <paramref name="creator"/> when missing.
    /// </summary>
    public Task<T> GetAsync<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<Task<T>> creator)
        => Get(owner, executionOptions, key, creator);

    /// <summary>
    /// The value stored under the key; created by <paramref name="creator"/> when missing or when
    /// <paramref name="predicate"/> rejects the stored value.
    /// </summary>
    public Task<T> GetAsync<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<Task<T>> creator, Func<Task<T>, bool> predicate)
        => Get(owner, executionOptions, key, creator, predicate);

    /// <summary>
    /// Stores the value under the key.
    /// </summary>
    public void Set<T>(GlobalState owner, ExecutionOptions executionOptions, string key, T value)
    {
#if NETFRAMEWORK
        // .NET Framework's Lazy has no constructor that takes the value itself.
        values[key] = new Lazy<object?>(() => value);
#else
        values[key] = new Lazy<object?>(value);
#endif
    }

    /// <summary>
    /// Removes the value stored under the key.
    /// </summary>
    public void Remove(GlobalState owner, ExecutionOptions executionOptions, string key)
    {
        values.TryRemove(key, out _);
    }

    /// <summary>
    /// Removes all values; the session gets a new unique identifier.
    /// </summary>
    public void ClearSession(GlobalState owner, ExecutionOptions executionOptions)
    {
        values.Clear();
        sessionUid = Guid.NewGuid();
    }

    /// <summary>
    /// Identifier of the one session.
    /// </summary>
    public string GetSessionId(GlobalState owner, ExecutionOptions executionOptions) => SessionId;

    /// <summary>
    /// Unique identifier of the one session.
    /// </summary>
    public Guid GetSessionUid(GlobalState owner, ExecutionOptions executionOptions) => sessionUid;

    /// <summary>
    /// Null: a shared session has no user of a front end.
    /// </summary>
    public string GetFrontendUserName(GlobalState owner, ExecutionOptions executionOptions) => null!;

    /// <summary>
    /// The one session.
    /// </summary>
    public IEnumerable<SessionData> GetSessions(GlobalState owner, ExecutionOptions executionOptions)
        => [new SessionData(owner, executionOptions, SessionId, null, true, startedUtc, null, values.Count, null, null, null, null, null, null, null, null, 0, 0)];
}
