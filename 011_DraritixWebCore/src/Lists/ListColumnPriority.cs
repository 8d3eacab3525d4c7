namespace Draritix.Web.Core.Lists;

/// <summary>
/// Column priorities for responsive collapsing.
/// </summary>
public static class ListColumnPriority
{
    /// <summary>
    /// Never hidden.
    /// </summary>
    public const int Essential = 1;

    /// <summary>
    /// Hidden only on narrow screens.
    /// </summary>
    public const int Normal = 2;

    /// <summary>
    /// Hidden first.
    /// </summary>
    public const int Optional = 3;
}
