namespace Draritix.Basics;

/// <summary>
/// Uppercase operation names used as logging codes; text changes alter what analytics filter on.
/// </summary>
public static class ScriptSqlOperations
{
    public const string Select = "SELECT";
    public const string Insert = "INSERT";
    public const string Update = "UPDATE";
    public const string Delete = "DELETE";
    public const string Set = "SET";
    public const string Use = "USE";

    /// <summary>
    /// Platform specific SQL (PSQL).
    /// </summary>
    public const string Psql = "PSQL";

    /// <summary>
    /// Set operator, metadata, CONNECT/ DISCONNECT.
    /// </summary>
    public const string Other = "OTHER";
}
