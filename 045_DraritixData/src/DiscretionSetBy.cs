namespace Draritix.Data;

/// <summary>
/// Who or what set the discretion of data.
/// </summary>
public enum DiscretionSetBy
{
    /// <summary>
    /// Not set.
    /// </summary>
    Nobody,

    /// <summary>
    /// Set from public data.
    /// </summary>
    PublicData,

    /// <summary>
    /// Set by the data container.
    /// </summary>
    DataContainer,

    /// <summary>
    /// Set by a user.
    /// </summary>
    User,

    /// <summary>
    /// Set by artificial intelligence.
    /// </summary>
    Ai,

    /// <summary>
    /// Set in the session.
    /// </summary>
    Session,

    /// <summary>
    /// Set by several parties.
    /// </summary>
    Several,
}
