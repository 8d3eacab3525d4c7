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
}
