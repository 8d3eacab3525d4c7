namespace Draritix.Basics;

/// <summary>
/// How to apply casing to the application name, e.g. recorded for activities.
/// </summary>
public enum ApplicationNameCasing
{
    /// <summary>
    /// Freely as provided by Microsoft.
    /// </summary>
    Unchanged = 0,

    /// <summary>
    /// Convert to lowercase only.
    /// </summary>
    ToLower = 1,

    /// <summary>
    /// Convert to uppercase only.
    /// </summary>
    ToUpper = 2
}
