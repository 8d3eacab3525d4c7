namespace Draritix.Web.Core.Lists;

/// <summary>
/// Logical operators combining multiple searched words.
/// </summary>
public static class PagingLogicalOperators
{
    /// <summary>
    /// And combination.
    /// </summary>
    public const string And = "and";

    /// <summary>
    /// Or combination.
    /// </summary>
    public const string Or = "or";
}
