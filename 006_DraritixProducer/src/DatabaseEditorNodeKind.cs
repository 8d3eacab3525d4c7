namespace Draritix.Producer;

/// <summary>The kind of a node shown by the Database Editor.</summary>
public enum DatabaseEditorNodeKind
{
    /// <summary>
    /// Obsolete marks a node the editor still shows.
    /// </summary>
    Database,
    DataContainer,
    Obsolete,
}
