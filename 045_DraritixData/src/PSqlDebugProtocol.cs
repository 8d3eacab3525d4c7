using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;

namespace Draritix.Data;

#region Commando's

/// <summary>
/// Opdracht van client naar server.
/// </summary>
public sealed class PSqlDebugCommand
{
    /// <summary>Volgnummer van de opdracht.</summary>
    public long Sequence { get; set; }

    /// <summary>Soort opdracht.</summary>
    public PSqlDebugCommandKind Kind { get; set; }

    /// <summary>Identificatie van een scope-frame.</summary>
    public long? FrameId { get; set; }

    public string? Name { get; set; }

    public string? Text { get; set; }

    public long? Number { get; set; }

    public long? Length { get; set; }

    /// <summary>
    /// Defaults to false when left out, so a command that needs confirmation has to set it
    /// explicitly.
    /// </summary>
    public bool Confirmed { get; set; }

    /// <summary>Breekpunt.</summary>
    public PSqlBreakpoint? Breakpoint { get; set; }

    public PSqlIoBreakpoint? IoBreakpoint { get; set; }

    public PSqlExceptionSettings? ExceptionSettings { get; set; }

    /// <summary>
    /// Null and an empty list are distinct values here. Receivers should not treat them as the
    /// same.
    /// </summary>
    public List<PSqlStepFilter>? StepFilters { get; set; }
}

/// <summary>
/// Een stuk van een waarde.
/// </summary>
public sealed class PSqlDebugValuePiece
{
    /// <summary>
    /// Position of this piece within the whole value. For example, a value of 10000 characters sent
    /// in pieces of 4000 gives offsets 0, 4000 and 8000.
    /// </summary>
    public long     Offset      { get; set; }
    /// <summary>
    /// Length of the whole value, not of this piece. The receiver knows the value is complete once
    /// Offset plus the piece length reaches it.
    /// </summary>
    public long TotalLength { get; set; }
    public string? Text            { get; set; }
    /// <summary>
    /// Base64 form of the piece, for content that is not carried as text.
    /// </summary>
    public string? Base64          { get; set; }
    public string? Type            { get; set; }
}

#endregion
