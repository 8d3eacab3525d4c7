namespace Draritix.Data;

/// <summary>
/// Whether the key of a table was found unique on the rows read.
/// </summary>
public enum TableKeyVerdict
{
    /// <summary>
    /// The key cannot be verified.
    /// </summary>
    NotVerifiable,

    /// <summary>
    /// Every key occurs once.
    /// </summary>
    Unique,

    /// <summary>
    /// Keys occur more than once.
    /// </summary>
    NotUnique,

    /// <summary>
    /// Keys occur more than once, possibly because rows moved while reading.
    /// </summary>
    Doubtful
}
