namespace Draritix.Data;

/// <summary>
/// Skips step points by unit, pass or source.
/// </summary>
public sealed class PSqlStepFilter
{
    /// <summary>
    /// Kind decides whether Pattern is matched against unit names or source names.
    /// </summary>
    public PSqlStepFilterKind Kind { get; set; }

    /// <summary>
    /// Unit name or source name, * and ? wildcards.
    /// </summary>
    public string Pattern { get; set; } = string.Empty;

    /// <summary>
    /// Also skip step points on planted breakpoint statements.
    /// </summary>
    public bool IgnoreBreakpoints { get; set; }
}
