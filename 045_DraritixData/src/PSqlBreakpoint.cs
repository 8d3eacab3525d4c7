namespace Draritix.Data;

/// <summary>
/// A breakpoint the client asks the engine to set.
/// </summary>
/// <remarks>
/// The engine accepts the following identification:
/// - a <see cref="PSqlBreakpointKind.Statement"/> by <see cref="Id"/>;
/// - a <see cref="PSqlBreakpointKind.Line"/> by <see cref="Source"/>, <see cref="Line"/>, <see cref="LineText"/> and <see cref="Unit"/>;
/// - a <see cref="PSqlBreakpointKind.Exception"/> by one or more <see cref="PSqlDebugRequestKind.SetExceptionSettings"/> rules;
/// - a <see cref="PSqlBreakpointKind.Output"/> by <see cref="Source"/> only.
/// </remarks>
public sealed class PSqlBreakpoint
{
    /// <summary>
    /// Set by the engine; the client sends its value back for remove and update.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Kind decides which of the fields below the engine reads to identify the breakpoint, as the
    /// remarks above list.
    /// </summary>
    public PSqlBreakpointKind Kind { get; set; }

    /// <summary>
    /// Original source name, e.g. C:\sql\user.sql. Not the name of the loaded unit.
    /// </summary>
    public string? Source { get; set; }

    /// <summary>
    /// Used only by line breakpoints, together with LineText, to find the statement again after
    /// edits.
    /// </summary>
    public int Line { get; set; }

    /// <summary>
    /// Text of the line, whitespace trimmed. The engine re-resolves the line when
    /// edits above it shift the line numbers of the wrapped source.
    /// </summary>
    public string? LineText { get; set; }

    /// <summary>
    /// Qualified name of the unit. Empty matches every unit that loads the
    /// source at that line.
    /// </summary>
    public string? Unit { get; set; }

    /// <summary>
    /// PL/SQL boolean expression evaluated in the paused frame.
    /// </summary>
    public string? Condition { get; set; }

    /// <summary>
    /// HitCount means nothing without a mode that uses it; Hits counts every hit, including those
    /// the mode filters out.
    /// </summary>
    public PSqlHitCountMode HitCountMode { get; set; }

    /// <summary>
    /// Threshold for the hit count mode.
    /// </summary>
    public long HitCount { get; set; }

    /// <summary>
    /// Message the engine writes instead of suspending, one {...} per expression.
    /// </summary>
    public string? LogMessage { get; set; }

    /// <summary>
    /// The default enum value applies when the JSON leaves Action out.
    /// </summary>
    public PSqlBreakpointAction Action { get; set; }

    /// <summary>
    /// When false, installed but never fires.
    /// </summary>
    public bool Enabled { get; set; } = true;

    /// <summary>
    /// Removed after its first hit.
    /// </summary>
    public bool Temporary { get; set; }

    /// <summary>
    /// False when no loaded statement matches.
    /// </summary>
    public bool Bound { get; set; }

    /// <summary>
    /// Why a statement breakpoint did not bind.
    /// </summary>
    public string? PendingReason { get; set; }

    /// <summary>
    /// Every line a line breakpoint resolved to.
    /// </summary>
    public List<int> BoundLines { get; set; } = new();

    /// <summary>
    /// Times the breakpoint has fired, including ignored hits.
    /// </summary>
    public long Hits { get; set; }

    /// <summary>
    /// Copy with its own BoundLines list.
    /// </summary>
    public PSqlBreakpoint Clone()
    {
        // MemberwiseClone copies every scalar and string; BoundLines alone is a mutable reference,
        // so it is copied next to keep the copies from sharing one list.
        PSqlBreakpoint result = (PSqlBreakpoint)MemberwiseClone();
        // Without this copy, changing the bound lines of a clone would also change the original
        // breakpoint.
        result.BoundLines = new(BoundLines);

        return result;
    }
}
