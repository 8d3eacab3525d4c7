namespace Draritix.Data;

using System;

/// <summary>
/// A state change reported by a running program.
/// </summary>
public sealed class PSqlDebugEvent
{
    /// <summary>
    /// Monotonic across one debug session; lets a client detect lost events.
    /// </summary>
    public long Sequence { get; set; }

    /// <summary>
    /// Default DateTime values serialize as 0001-01-01, so an unset time is not left out the way
    /// null fields are.
    /// </summary>
    public DateTime TakenUtc { get; set; }

    /// <summary>
    /// Empty when reported through the legacy observer interface.
    /// </summary>
    public string Run { get; set; } = string.Empty;

    /// <summary>
    /// Reason, Breakpoint, the exception fields and Message are each filled only for the matching
    /// Kind and are otherwise null and left out of the JSON.
    /// </summary>
    public PSqlDebugEventKind Kind { get; set; }

    /// <summary>
    /// Only for <see cref="PSqlDebugEventKind.Paused"/>.
    /// </summary>
    public PSqlDebugPauseReason? Reason { get; set; }

    public PSqlDebugLocation? Location { get; set; }

    /// <summary>
    /// Message of a <see cref="PSqlDebugEventKind.Message"/>.
    /// </summary>
    public string? Message { get; set; }

    /// <summary>
    /// Kind of a <see cref="PSqlDebugEventKind.Message"/>, e.g. PVM.OUTPUT.INFO. Empty for an unattributed message.
    /// </summary>
    public string? OutputKind { get; set; }

    /// <summary>
    /// Identifier of the <see cref="PSqlBreakpoint"/> that fired, when <see cref="PSqlDebugPauseReason.Breakpoint"/>.
    /// </summary>
    public int? Breakpoint { get; set; }

    /// <summary>
    /// Stable identifier of the .NET exception type, when <see cref="PSqlDebugPauseReason.Exception"/>.
    /// </summary>
    public string? ExceptionMessageCode { get; set; }

    /// <summary>
    /// Human readable message, when <see cref="PSqlDebugPauseReason.Exception"/>.
    /// </summary>
    public string? ExceptionMessage { get; set; }

    /// <summary>
    /// Set together with HandlerLine when a handler deals with the event, and null otherwise.
    /// </summary>
    public string? Handler { get; set; }

    /// <summary>
    /// True when every running worker received the same request.
    /// </summary>
    public bool AllStop { get; set; }

    /// <summary>
    /// Line of the failing handler, when known; otherwise first executable line.
    /// </summary>
    public int? HandlerLine { get; set; }

    public override string ToString()
    {
        return FormattableString.Invariant($"#{Sequence} {Kind} {Reason} {Location} {Message}");
    }
}
