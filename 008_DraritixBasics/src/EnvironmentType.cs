namespace Draritix.Basics;

/// <summary>
/// Environment type for the module.
/// </summary>
public enum EnvironmentType
{
    /// <summary>
    /// Customer production.
    /// </summary>
    Production = 0,

    /// <summary>
    /// Customer acceptance.
    /// </summary>
    Acceptance = 1,

    /// <summary>
    /// Customer test.
    /// </summary>
    Test = 2,

    /// <summary>
    /// Development.
    /// </summary>
    Development = 3
}
