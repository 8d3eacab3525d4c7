namespace Draritix.Data;

/// <summary>
/// What the share of the rows the conditions select is based on.
/// </summary>
public enum ReadEstimateSelectivityBasis
{
    /// <summary>
    /// Assumed selectivities of the conditions.
    /// </summary>
    Assumptions,

    /// <summary>
    /// Counts with the conditions applied.
    /// </summary>
    Counts,

    /// <summary>
    /// Counts of some conditions and assumptions for the others.
    /// </summary>
    CountsAndAssumptions,

    /// <summary>
    /// A page of rows read to probe the conditions.
    /// </summary>
    Probe
}
