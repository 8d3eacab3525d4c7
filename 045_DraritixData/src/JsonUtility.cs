namespace Draritix.Data;

/// <summary>
/// A utility class specially for working with JSON.
/// </summary>
public static class JsonUtility
{
    /// <summary>
    /// The text to add a cell value to its ancestor in a hierarchical result set.
    /// </summary>
    public const string ANCESTOR = "::ancestor";

    /// <summary>
    /// The text to add a cell value to itself in a hierarchical result set.
    /// </summary>
    public const string SELF = "::self";
}
