namespace Draritix.Data;

/// <summary>
/// What a save of a settings file did.
/// </summary>
public class SaveOutcome
{
    /// <summary>
    /// Constructs the outcome of a save.
    /// </summary>
    /// <param name="snapshot">The file as it is after the save; further saves must use it.</param>
    /// <param name="archivedAs">Where the previous file was copied to; null when there was none.</param>
    /// <param name="hasCommentThatWouldBeLost">Whether the previous text had comments, which the save removed.</param>
    public SaveOutcome(SettingsFileSnapshot snapshot, string archivedAs, bool hasCommentThatWouldBeLost)
    {
        Snapshot = snapshot;
        ArchivedAs = archivedAs;
        HasCommentThatWouldBeLost = hasCommentThatWouldBeLost;
    }

    /// <summary>
    /// The file as it is after the save.
    /// </summary>
    public SettingsFileSnapshot Snapshot { get; }

    /// <summary>
    /// Where the previous file was copied to; null when there was none.
    /// </summary>
    public string ArchivedAs { get; }

    /// <summary>
    /// Whether the previous text had comments, which the save removed; they remain in the copy.
    /// </summary>
    public bool HasCommentThatWouldBeLost { get; }

    /// <summary>
    /// Whether this was the first write of a file written by hand, so its comments are only kept in the copy.
    /// </summary>
    public bool FirstWriteOfHandWrittenFile => HasCommentThatWouldBeLost;
}
