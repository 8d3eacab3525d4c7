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
    PSQL
}
