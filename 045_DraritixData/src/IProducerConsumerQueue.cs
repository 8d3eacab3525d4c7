namespace Draritix.Data;

/// <summary>
/// Fill state of the output cache between parallel producers and the consumer of an enumeration (see
/// <see cref="ParallelSelectManyEnumerator{TSource, TResult}"/>), for tracing why producers wait.
/// </summary>
public interface IProducerConsumerQueue
{
    /// <summary>Number of items waiting in the output cache.</summary>
    int OutputCacheCount { get; }

    /// <summary>Number of items below which producers are woken; null when not used.</summary>
    int? OutputCacheSizeMin { get; }

    /// <summary>Number of items above which producers wait.</summary>
    int OutputCacheSizeMax { get; }

    /// <summary>Longest wait of a producer in milliseconds.</summary>
    int MaxTimeoutMs { get; }
}
