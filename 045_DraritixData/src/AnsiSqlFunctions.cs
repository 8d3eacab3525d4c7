namespace Draritix.Data;

/// <summary>
/// Enumeration of supported ANSI SQL functions.
/// </summary>
public static class AnsiSqlFunctions
{
    /// <summary>
    /// Converts text to upper case.
    /// </summary>
    public const string Upper = "ANSI_SQL_UPPER";

    /// <summary>
    /// Converts text to lower case.
    /// </summary>

    public const string Lower = "ANSI_SQL_LOWER";

    /// <summary>
    /// Surrounds text with LIKE wildcards.
    /// </summary>
    public const string SurroundWithLikeWildcard = "ANSI_SQL_SURROUND_WITH_LIKE_WILDCARD";

    /// <summary>
    /// Ends text with a LIKE wildcard.
    /// </summary>
    public const string EndWithLikeWildcard = "ANSI_SQL_POSTFIX_WITH_LIKE_WILDCARD";

    /// <summary>
    /// Converts a value to text.
    /// </summary>

    public const string ToCharacter = "ANSI_SQL_TO_CHARACTER";
}
