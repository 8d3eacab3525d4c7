namespace Draritix.Data;

/// <summary>
/// What moving a database from one settings file to another did.
/// </summary>
public class MoveDatabaseOutcome
{
    /// <summary>
    /// Constructs the outcome of a move.
    /// </summary>
    /// <param name="saved">The save to the target file.</param>
    /// <param name="removed">The removal from the source file.</param>
    public MoveDatabaseOutcome(SaveOutcome saved, SaveOutcome removed)
    {
        Saved = saved;
        Removed = removed;
    }

    /// <summary>
    /// The save to the target file.
    /// </summary>
    public SaveOutcome Saved { get; }

    /// <summary>
    /// The removal from the source file.
    /// </summary>
    public SaveOutcome Removed { get; }
}
