namespace Draritix.Data.Debugging;

/// <summary>
/// Which values a PSQL debugger journal renders.
/// </summary>
public enum PSqlDebugJournalValues
{
    /// <summary>
    /// No values.
    /// </summary>
    Not,

    /// <summary>
    /// The values of the watched expressions.
    /// </summary>
    Watched,

    /// <summary>
    /// All values.
    /// </summary>
    All,

    /// <summary>
    /// No values; the same as <see cref="Not"/>.
    /// </summary>
    None = Not
}
