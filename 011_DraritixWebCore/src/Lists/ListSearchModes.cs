namespace Draritix.Web.Core.Lists;

/// <summary>
/// Column search modes.
/// </summary>
public static class ListSearchModes
{
    /// <summary>
    /// The searched text matches the columns value exactly.
    /// </summary>
    public const string Exact = "exact";

    /// <summary>
    /// The columns value starts with the searched text.
    /// </summary>
    public const string Prefix = "prefix";

    /// <summary>
    /// The columns value contains the searched text.
    /// </summary>
    public const string Contains = "contains";

    /// <summary>
    /// The column is not searchable.
    /// </summary>
    public const string None = "none";
}
