using System.Data.Common;

namespace Draritix.Data;

/// <summary>
/// A data provider that connects to a database or external system described by a
/// <see cref="SerializableDatabase"/> and one of its data containers.
/// </summary>
/// <remarks>
/// This is the current form of the interface; <see cref="GenericConnectionDataProvider"/> implements it for
/// all providers derived from it.
/// </remarks>
public interface IConnectionDataProvider : IDataProvider
{
    /// <summary>
    /// The database the provider was opened on; null when not opened.
    /// </summary>
    SerializableDatabase Database { get; }

    /// <summary>
    /// The data container the provider was opened on; null when not opened.
    /// </summary>
    DataContainer DataContainer { get; }

    /// <summary>
    /// Whether the connection is open.
    /// </summary>
    bool IsOpened { get; }

    /// <summary>
    /// Format of a parameter in a SQL statement of the source: a composite format whose {0} takes the name,
    /// so ':{0}' with "id" gives ':id'.
    /// </summary>
    string SqlParameterFormat { get; }

    /// <summary>
    /// Character that starts a parameter in a SQL statement of the source.
    /// </summary>
    char SqlPrefixParameter { get; }

    /// <summary>
    /// Last SQL action executed by the provider.
    /// </summary>
    string LastActionSql { get; }

    /// <summary>
    /// Whether the source is only reachable remote to the user (for example through ODBC drivers).
    /// </summary>
    bool IsRemote { get; }

    /// <summary>
    /// How the user may enter the log on code.
    /// </summary>
    Editability UserLogonCodeMode { get; }

    /// <summary>
    /// How the user may enter the password.
    /// </summary>
    Editability PasswordMode { get; }

    /// <summary>
    /// Opens the connection on the data container of the database with the credentials.
    /// </summary>
    void Open(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, Credentials credentials, string context, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred);

    /// <summary>
    /// The databases the provider finds on this system, in groups; null when the provider is not discoverable.
    /// </summary>
    SerializableDatabaseGroup[] Discover(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// A native connection string builder of the provider; null when none.
    /// </summary>
    DbConnectionStringBuilder CreateNativeConnectionStringBuilder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// The connection string in use, with secrets removed.
    /// </summary>
    string GetAnonymizedCurrentConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// The data container with the credentials of a credentials server; null when not used.
    /// </summary>
    SerializableCredentialsDataContainer GetCredentialsDataContainer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// A CREATE TABLE statement of the source for the columns, named after the export's target table.
    /// </summary>
    string SqlCreateTableText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IEnumerable<DatabaseColumn> entityFields, ExportSettings exportSettings);

    /// <summary>
    /// INSERT statements of the source that add the rows to the export's target table.
    /// </summary>
    /// <param name="splitOften">Whether each row is a statement of its own; otherwise one statement adds all rows.</param>
    string SqlInsertText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IEnumerable<DatabaseColumn> entityFields, List<ISparseArray> data, ExportSettings exportSettings, bool splitOften = true);

    /// <summary>
    /// A SELECT statement of the source of the columns from the export's target table.
    /// </summary>
    /// <param name="splitOften">Whether each column stands on a line of its own.</param>
    string SqlSelectText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IEnumerable<DatabaseColumn> entityFields, ExportSettings exportSettings, bool splitOften = true);
}
