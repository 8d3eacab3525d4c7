namespace Draritix.Data;

/// <summary>
/// What asking the platform again for a referenced row found.
/// </summary>
public enum RelationCheckResult
{
    /// <summary>
    /// The referenced row exists and its carried attributes agree.
    /// </summary>
    Exists,

    /// <summary>
    /// The referenced row does not exist.
    /// </summary>
    Missing,

    /// <summary>
    /// The referenced row exists, but a carried attribute differs.
    /// </summary>
    AttributeDiffers
}
