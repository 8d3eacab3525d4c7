using System.Collections.Concurrent;

namespace Draritix.Basics;

/// <summary>
/// Hands out one instrumented semaphore with a single entry per name and keeps it until removed,
/// so all callers using the same name exclude each other.
/// </summary>
public class NamedLock
{
    private readonly ConcurrentDictionary<string, SemaphoreSlimInstrumented> locks = new(StringComparer.Ordinal);

    /// <summary>
    /// Only the code and name are stored; owner and options are not kept.
    /// </summary>
    public NamedLock(GlobalState owner, ExecutionOptions executionOptions, string collectionCode, string collectionName)
    {
        CollectionCode = collectionCode;
        CollectionName = collectionName;
    }

    public string CollectionCode { get; }

    public string CollectionName { get; }

    /// <summary>
    /// The semaphore of a name; the descriptions apply only when it is created.
    /// </summary>
    public SemaphoreSlimInstrumented GetLock(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string semaphoreStyle,
        string name,
        string? providerName = null,
        string? dataContainerId = null,
        string? dataContainerAlias = null,
        string? partitionCode = null,
        string? tableName = null,
        string? sqlStatement = null)
    {
        if (locks.TryGetValue(name, out SemaphoreSlimInstrumented? semaphore))
        {
            return semaphore;
        }

        // Creation is serialized so the semaphore, which registers itself, is made once per name.
        lock (locks)
        {
            return locks.GetOrAdd(
                name,
                _ => new SemaphoreSlimInstrumented(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    semaphoreStyle,
                    1,
                    1,
                    $"Named.{CollectionName}.{name}",
                    CollectionCode,
                    tableName: tableName,
                    sqlStatement: sqlStatement));
        }
    }

    /// <summary>
    /// Runs <paramref name="action"/> while holding the semaphore of the name, see <see cref="GetLock"/>;
    /// returns its result. A task returned by the action is handed back without awaiting it.
    /// </summary>
    public async Task<T> RunWithLockAsync<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string semaphoreStyle,
        string name,
        string? providerName,
        string? dataContainerId,
        string? dataContainerAlias,
        string? partitionCode,
        string? tableName,
        string? sqlStatement,
        Func<T> action,
        CancellationToken cancellationToken)
    {
        SemaphoreSlimInstrumented semaphore = GetLock(owner, executionOptions, sqlExecutionStep, semaphoreStyle, name, providerName, dataContainerId, dataContainerAlias, partitionCode, tableName, sqlStatement);

        await semaphore.WaitAsync(owner, executionOptions, cancellationToken, CollectionCode).ConfigureAwait(false);

        try
        {
            return action();
        }
        finally
        {
            semaphore.Release(owner, executionOptions, CollectionCode);
        }
    }

    /// <summary>
    /// Forgets the semaphore of a name; a holder can still release it.
    /// </summary>
    public void RemoveLock(GlobalState owner, ExecutionOptions executionOptions, string name)
    {
        if (locks.TryRemove(name, out SemaphoreSlimInstrumented? semaphore))
        {
            semaphore.Deregister(owner, executionOptions);
        }
    }

    /// <summary>
    /// Number of names with a semaphore.
    /// </summary>
    public int Count => locks.Count;
}
