using System;

namespace Draritix.Data;

public class FinallyResult
{
    public FinallyResult(long itemCount, long estimatedSizeBytes, Exception lastException, DateTime? dateLastExceptionOccurredUtc)
    {
        ItemCount = itemCount;
        EstimatedSizeBytes = estimatedSizeBytes;
        Exception = lastException;
        DateExceptionOccurredUtc = dateLastExceptionOccurredUtc;
        // The completion time is stamped when the result is built, not passed in, so build it only
        // once the operation has finished. A slow caller would otherwise record a later time.
        DateCompletionUtc = DateTime.UtcNow;
    }

    /// <summary>
    /// Number of items returned.
    /// </summary>
    public long ItemCount { get; }

    /// <summary>
    /// Estimated size in bytes.
    /// </summary>
    public long EstimatedSizeBytes { get; }

    /// <summary>
    /// Last exception occurred.
    /// Null value indicates no exception occurred.
    /// </summary>
    public Exception Exception { get; }

    /// <summary>
    /// When did the last exception occur, in UTC?
    /// </summary>
    public DateTime? DateExceptionOccurredUtc { get; }

    /// <summary>
    /// When did the operation complete, in UTC.
    /// </summary>
    public DateTime DateCompletionUtc { get; }
}
