namespace Draritix.Data;

/// <summary>
/// Level of discretion with which data must be handled.
/// </summary>
public enum DiscretionLevel
{
    /// <summary>
    /// Public data.
    /// </summary>
    Public,

    /// <summary>
    /// Data not classified.
    /// </summary>
    Unclassified,

    /// <summary>
    /// Internal data.
    /// </summary>
    Internal,

    /// <summary>
    /// Confidential data.
    /// </summary>
    Confidential,

    /// <summary>
    /// Personal data.
    /// </summary>
    Personal,

    /// <summary>
    /// Sensitive data.
    /// </summary>
    Sensitive,

    /// <summary>
    /// Special category data.
    /// </summary>
    Special,

    /// <summary>
    /// Secret data.
    /// </summary>
    Secret,
}
