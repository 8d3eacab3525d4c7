namespace Draritix.Basics;

/// <summary>
/// Helper that keeps state per session or for the process; registered by the program.
/// </summary>
public interface IStateHelper
{
    /// <summary>
    /// Identifier of the current session.
    /// </summary>
    string SessionId { get; }

    /// <summary>
    /// Whether all callers share one session.
    /// </summary>
    bool IsSharedSession { get; }

    /// <summary>
    /// Gets the value stored under the key in the current session, creating and storing it when
    /// missing.
    /// </summary>
    T Get<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<T> creator);

    /// <summary>
    /// Gets the value stored under the key in the current session; the default when missing.
    /// </summary>
    T Get<T>(GlobalState owner, ExecutionOptions executionOptions, string key);

    /// <summary>
    /// Gets the value stored under the key in the current session, creating and storing it when
    /// missing or when <paramref name="predicate"/> rejects the stored value.
    /// </summary>
    T Get<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<T> creator, Func<T, bool> predicate);

    /// <summary>
    /// Gets the value stored under the key in the current session; the default when missing.
    /// </summary>
    Task<T> GetAsync<T>(GlobalState owner, ExecutionOptions executionOptions, string key);

    /// <summary>
    /// Gets the value stored under the key in the current session, creating and storing it when
    /// missing.
    /// </summary>
    Task<T> GetAsync<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<Task<T>> creator);

    /// <summary>
    /// Gets the value stored under the key in the current session, creating and storing it when
    /// missing or when <paramref name="predicate"/> rejects the stored value.
    /// </summary>
    Task<T> GetAsync<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<Task<T>> creator, Func<Task<T>, bool> predicate);

    /// <summary>
    /// Stores the value under the key in the current session.
    /// </summary>
    void Set<T>(GlobalState owner, ExecutionOptions executionOptions, string key, T value);

    /// <summary>
    /// Removes the value stored under the key in the current session.
    /// </summary>
    void Remove(GlobalState owner, ExecutionOptions executionOptions, string key);

    /// <summary>
    /// Removes all values of the current session.
    /// </summary>
    void ClearSession(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Identifier of the current session.
    /// </summary>
    string GetSessionId(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Unique identifier of the current session; a new one after the session is cleared.
    /// </summary>
    Guid GetSessionUid(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Name of the user of the front end in the current session; null when none.
    /// </summary>
    string GetFrontendUserName(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// The sessions held.
    /// </summary>
    IEnumerable<SessionData> GetSessions(GlobalState owner, ExecutionOptions executionOptions);
}
