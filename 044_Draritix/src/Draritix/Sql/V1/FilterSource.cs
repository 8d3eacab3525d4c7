namespace Draritix.Sql.V1;

/// <summary>
/// Source of filtering.
/// </summary>
public enum FilterSource
{
    /// <summary>
    /// Filter for selection.
    /// </summary>
    Where,
    /// <summary>
    /// Filter for join.
    /// </summary>
    Join
}
