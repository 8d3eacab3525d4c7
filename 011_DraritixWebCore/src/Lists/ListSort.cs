namespace Draritix.Web.Core.Lists;

/// <summary>
/// Sort directions, as used in paging queries and column descriptions.
/// </summary>
public static class ListSort
{
    /// <summary>
    /// Ascending order.
    /// </summary>
    public const string Ascending = "asc";

    /// <summary>
    /// Descending order.
    /// </summary>
    public const string Descending = "desc";
}
