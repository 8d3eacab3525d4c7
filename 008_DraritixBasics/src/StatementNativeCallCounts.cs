using System;
using System.Collections.Concurrent;

namespace Draritix.Basics;

/// Counts native calls of a statement by data container key.
public sealed class StatementNativeCallCounts
{
    private readonly ConcurrentDictionary<string, long> _counts = new(StringComparer.Ordinal);

    /// Increments the native call count of a data container and returns its new count.
    public long Increment(string dataContainerKey)
    {
        // A key seen for the first time starts at 1; AddOrUpdate makes the read-and-add one atomic
        // update per key.
        return _counts.AddOrUpdate(dataContainerKey, 1, static (_, current) => current + 1);
    }

    /// Decrements the native call count of a data container, never below zero.
    public void Decrement(string dataContainerKey)
    {
        // Decrementing an unknown key creates it with 0 rather than going negative.
        _counts.AddOrUpdate(dataContainerKey, 0, static (_, current) => current > 0 ? current - 1 : 0);
    }

    /// Gets the native call count of a data container.
    public long Get(string dataContainerKey)
    {
        // An unknown key reads as 0 and is not added.
        return _counts.TryGetValue(dataContainerKey, out var v) ? v : 0;
    }
}
