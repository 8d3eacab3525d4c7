namespace Draritix.Sql.V1;

/// <summary>
/// Language variant.
/// </summary>
public enum QueryMode
{
    /// <summary>
    /// Pure SQL.
    /// </summary>
    SQL,

    /// <summary>
    /// Procedural SQL.
    /// </summary>
    PSQL,

    /// <summary>
    /// Formatting of a query, without expanding the columns of '*'.
    /// </summary>
    QueryFormattingWithoutFieldExpansion
}
