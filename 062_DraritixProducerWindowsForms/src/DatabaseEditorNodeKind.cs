namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The database tree node kinds.
/// </summary>
public enum DatabaseEditorNodeKind
{
    /// <summary>
    /// The lowest-level database policy.
    /// </summary>
    Database,

    /// <summary>
    /// The 2nd record tree policy.
    /// </summary>
    DataContainer,

    /// <summary>
    /// Obsolete connection.
    /// </summary>
    Obsolete
}
