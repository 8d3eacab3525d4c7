using System;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// An event kept in memory by a node without a database, with the columns of a row of the events table.
/// </summary>
public sealed class MemoryEvent
{
    /// <summary>The number of the event within this process.</summary>
    public long EventId { get; init; }

    /// <summary>When the event occurred (UTC).</summary>
    public DateTime OccurredUtc { get; init; }

    /// <summary>The level: "critical", "error" or "warning".</summary>
    public string Level { get; init; } = string.Empty;

    /// <summary>The message code.</summary>
    public string MessageCode { get; init; } = string.Empty;

    /// <summary>The message.</summary>
    public string Message { get; init; } = string.Empty;

    /// <summary>Where the event came from, such as "request".</summary>
    public string? Origin { get; init; }

    /// <summary>The path of the request, when the event occurred for one.</summary>
    public string? Path { get; init; }

    /// <summary>The request identifier.</summary>
    public string? RequestId { get; init; }

    /// <summary>The trace identifier.</summary>
    public string? TraceId { get; init; }

    /// <summary>The unique identifier of the exception or trace record.</summary>
    public string? ExceptionId { get; init; }

    /// <summary>How many events with the same code in the same minute were left out for this one.</summary>
    public int Suppressed { get; internal set; }
}
