namespace Draritix.Data;

/// <summary>
/// Fill state of the buffer between parallel producers and the consumer of an asynchronous enumeration (see
/// <see cref="ParallelAsyncSelectManyEnumerator{TSource, TResult}"/>), for tracing why producers wait.
/// </summary>
public interface IConsumerBufferFullEvents
{
    /// <summary>Number of items waiting in the buffer.</summary>
    int CurrentDataBufferCount { get; }

    /// <summary>Fill rate in percent; null when not measured.</summary>
    int? FillRate { get; }

    /// <summary>Number of items above which producers wait.</summary>
    int MaxDataBufferCount { get; }

    /// <summary>Longest wait of a producer in milliseconds.</summary>
    int MaxTimeoutMs { get; }
}
