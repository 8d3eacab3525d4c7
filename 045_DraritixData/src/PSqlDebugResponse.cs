namespace Draritix.Data;

/// <summary>
/// Reply from the engine to a <see cref="PSqlDebugRequest"/>.
/// </summary>
public sealed class PSqlDebugResponse
{
    /// <summary>
    /// Echoed from the request.
    /// </summary>
    public long Sequence { get; set; }

    /// <summary>
    /// Sequence is the only field every reply carries, so a reader must check this flag before
    /// trusting any of the optional lists below.
    /// </summary>
    public bool Succeeded { get; set; }

    /// <summary>
    /// The reason the request failed.
    /// </summary>
    public string? Error { get; set; }

    /// <summary>
    /// Stable identifier of the failure, so a caller can react without parsing the text.
    /// </summary>
    public string? MessageCode { get; set; }

    /// <summary>
    /// Every list here is null unless the request asked for it, and the shared JSON options then
    /// leave it out of the output altogether.
    /// </summary>
    public List<PSqlBreakpoint>? Breakpoints { get; set; }

    public PSqlIoBreakpoint? IoBreakpoint { get; set; }

    /// <summary>
    /// Call frames, outermost first.
    /// </summary>
    public List<PSqlDebugFrameInfo>? Frames { get; set; }

    /// <summary>
    /// Variables of one frame.
    /// </summary>
    public List<PSqlDebugValue>? Values { get; set; }

    /// <summary>
    /// Result of an expression.
    /// </summary>
    public PSqlDebugEvaluation? Evaluation { get; set; }

    /// <summary>
    /// A chunk of a value too large to travel in one event.
    /// </summary>
    public PSqlDebugValuePiece? Piece { get; set; }

    /// <summary>
    /// Null and an empty list mean different things on the wire: null leaves the property out, an
    /// empty list writes it as [].
    /// </summary>
    public List<PSqlDebugWatch>? Watches { get; set; }

    /// <summary>
    /// Value hints over a range of source lines.
    /// </summary>
    public List<PSqlDebugInlineValue>? InlineValues { get; set; }

    /// <summary>
    /// Usage and limit of one resource.
    /// </summary>
    public List<PSqlDebugResourceUse>? ResourceUse { get; set; }

    /// <summary>
    /// Standalone file written by Debug.Snapshot, or null.
    /// </summary>
    public string? Snapshot { get; set; }

    /// <summary>
    /// Source text of a registered unit, for showing code the caller does not have.
    /// </summary>
    public PSqlDebugSource? Source { get; set; }

    /// <summary>
    /// Worker lanes of a parallel region.
    /// </summary>
    public List<PSqlDebugWorkerLane>? Parallel { get; set; }

    /// <summary>
    /// Data exchanged between workers.
    /// </summary>
    public List<PSqlDebugSharedItem>? BetweenWorkers { get; set; }

    /// <summary>
    /// Lines that ran and lines that did not.
    /// </summary>
    public List<PSqlDebugCoverageLine>? Coverage { get; set; }

    /// <summary>
    /// Tables returned inside a loop when plsql.trace.collect_loops is true.
    /// </summary>
    public List<PSqlDebugLoopTable>? LoopTables { get; set; }
}
