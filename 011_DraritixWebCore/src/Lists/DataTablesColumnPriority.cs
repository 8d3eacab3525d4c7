namespace Draritix.Web.Core.Lists;

/// <summary>
/// The priority of a column: how much it matters when there is little room.
/// </summary>
public static class DataTablesColumnPriority
{
    /// <summary>
    /// Keep at all costs.
    /// </summary>
    public const int Essential = 1;

    /// <summary>
    /// The default.
    /// </summary>
    public const int Normal = 2;

    /// <summary>
    /// Drop first when there is no room.
    /// </summary>
    public const int Optional = 3;
}
