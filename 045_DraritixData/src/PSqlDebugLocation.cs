namespace Draritix.Data;

using System.Runtime.CompilerServices;

/// <summary>
/// Where an event occurred.
/// </summary>
public sealed class PSqlDebugLocation
{
    /// <summary>
    /// Stable id of the unit; survives a recompile of its body.
    /// </summary>
    public int UnitId { get; set; }

    /// <summary>
    /// Name of the unit the statement belongs to.
    /// </summary>
    public string Unit { get; set; } = string.Empty;

    /// <summary>
    /// View evaluation is kind-less; the caller tells the two apart by empty Unit and kind.
    /// </summary>
    public string UnitKind { get; set; } = string.Empty;

    /// <summary>
    /// Original source name, e.g. script.sql.
    /// </summary>
    public string? Source { get; set; }

    /// <summary>
    /// Line and Column are read without an offset, so callers must not assume a base for Line.
    /// </summary>
    public int Line { get; set; }

    /// <summary>
    /// 1 based; 0 when the statement has no single column.
    /// </summary>
    public int Column { get; set; }

    public int LastLine { get; set; }

    /// <summary>
    /// Stable id of the statement within the unit; 0 for none.
    /// </summary>
    public int StepPoint { get; set; }

    /// <summary>
    /// Coarse or exact: single step, step over, step out, none.
    /// </summary>
    public string Kind { get; set; } = string.Empty;

    /// <summary>
    /// A MessageCode names the exact statements a step point covers.
    /// </summary>
    public string StatementKind { get; set; } = string.Empty;

    /// <summary>
    /// This defaults to an empty string but accepts null, so a reader checks for both.
    /// </summary>
    public string? Text { get; set; } = string.Empty;

    /// <summary>
    /// 0 when the call depth is zero, no frame.
    /// </summary>
    public long FrameId { get; set; }

    /// <summary>
    /// Depth and FrameId go together: at depth zero there is no frame and FrameId is 0.
    /// </summary>
    public int Depth { get; set; }

    /// <summary>
    /// Which pass of a recompile loop, 0 without debugging of recompiles.
    /// </summary>
    public int Pass { get; set; }

    /// <summary>
    /// Worker that ran the statement, 0 for the main connection.
    /// </summary>
    public int Worker { get; set; }

    public override string ToString()
    {
        // The invariant culture keeps numbers in the same format on every machine; a null Source
        // falls back to the unit name, as in script.sql:12 (pkg, Select).
        return FormattableString.Invariant($"{Source ?? Unit}:{Line} ({Unit}, {StatementKind})");
    }
}
