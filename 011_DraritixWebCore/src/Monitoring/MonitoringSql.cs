using System.Data.Common;

using Npgsql;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Query building and SQLSTATE classification for the monitoring store, so readers and
/// writers do not repeat it.
/// </summary>
public static class MonitoringSql
{
    /// <summary>
    /// SQLSTATE for an undefined relation, i.e. the database is from an older release.
    /// </summary>
    public const string UNDEFINED_TABLE = "42P01";

    /// <summary>
    /// SQLSTATE for an undefined column, i.e. an older schema without some column.
    /// </summary>
    public const string UNDEFINED_COLUMN = "42703";

    /// <summary>
    /// SQLSTATE for insufficient privilege, i.e. a database user without the grants.
    /// </summary>
    public const string INSUFFICIENT_PRIVILEGE = "42501";

    /// <summary>
    /// Builds a command with named parameters.
    /// </summary>
    /// <param name="connection">the already open connection.</param>
    /// <param name="sql">the statement; reference parameters by their names only.</param>
    /// <param name="parameters">parameter name and value pairs.</param>
    /// <returns>the prepared command, not yet executed.</returns>
    public static DbCommand Command(
        DbConnection connection,
        string sql,
        params (string Name, object Value)[] parameters)
    {
        // The caller owns the returned command and must dispose it; the connection is neither
        // opened nor checked here.
        DbCommand command = connection.CreateCommand();
        command.CommandText = sql;
        foreach ((string name, object value) in parameters)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // A null value becomes DBNull, since ADO.NET sends no parameter at all for a plain
            // null.
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        return command;
    }

    /// <summary>
    /// Tells whether the exception says the database is from an older release, so a missing
    /// relation can be treated as an empty result instead of an error.
    /// </summary>
    /// <param name="exception">the thrown exception.</param>
    /// <returns>true for the undefined-relation SQLSTATE.</returns>
    public static bool IsUndefinedTable(Exception exception)
    {
        // Matching on DbException.SqlState keeps callers provider-neutral; any other exception,
        // including a non-database one, gives false.
        return exception is DbException db && db.SqlState == UNDEFINED_TABLE;
    }

    /// <summary>
    /// Tells whether the exception says the schema is from an older release.
    /// </summary>
    /// <param name="exception">the thrown exception.</param>
    /// <returns>true for the undefined-column SQLSTATE.</returns>
    public static bool IsUndefinedColumn(Exception exception)
    {
        return exception is DbException db && db.SqlState == UNDEFINED_COLUMN;
    }

    /// <summary>
    /// Tells whether the exception says the database user has no rights.
    /// </summary>
    /// <param name="exception">the thrown exception.</param>
    /// <returns>true for insufficient privilege.</returns>
    public static bool IsInsufficientPrivilege(Exception exception)
    {
        return exception is DbException db && db.SqlState == INSUFFICIENT_PRIVILEGE;
    }

    /// <summary>
    /// Makes a non-negative <c>int</c> out of a <c>long</c> counter, without wrapping.
    /// </summary>
    /// <param name="value">the counter.</param>
    /// <returns>0 up to <see cref="int.MaxValue"/>.</returns>
    public static int ToInt(long value)
    {
        // A negative counter gives 0 and one above int.MaxValue gives int.MaxValue, e.g.
        // 3000000000 becomes 2147483647 instead of wrapping negative.
        return (int)Math.Clamp(value, 0, int.MaxValue);
    }

    /// <summary>
    /// Truncates a string to the given number of characters.
    /// </summary>
    /// <param name="value">the string.</param>
    /// <param name="length">the number of characters to keep.</param>
    /// <returns>the string, cut if longer.</returns>
    public static string Cut(string value, int length)
    {
        // Length is in UTF-16 code units, so a cut can split a surrogate pair; value must not be
        // null and length must not be negative.
        return value.Length > length ? value.Substring(0, length) : value;
    }
}
