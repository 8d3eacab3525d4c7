using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Draritix.Basics;

using Npgsql;

namespace Draritix.Data.Providers.PostgreSql;

/// <summary>
/// The session facts of PostgreSQL (user, database, version, time zone), the provider attributes of the notices,
/// notifications, database and missing-table check, and the sets of SQLSTATEs the message handling reads.
/// </summary>
public partial class PostgreSqlProvider
{
  private static readonly GlobalState globalState = GlobalState.ForAuto(nameof(PostgreSqlProvider), "_owner");

  private static bool bulkLoggingInitialized;

  private static readonly object bulkLoggingLock = new object();

  /// <summary>
  /// Warnings of which the statement did not do what it was asked: privilege not granted or not revoked.
  /// </summary>
  private static readonly HashSet<string> failedStatementSqlStates = new HashSet<string>(StringComparer.Ordinal) { "01007", "01006" };

  /// <summary>
  /// Server routines that raise a notice when they skip a table for lack of privileges (VACUUM and ANALYZE).
  /// </summary>
  private static readonly HashSet<string> privilegeSkipRoutines = new HashSet<string>(StringComparer.Ordinal) { "vacuum_is_permitted_for_relation", "vacuum_is_relation_owner" };

  /// <summary>
  /// Tables of the system catalogs, which are skipped for lack of privileges on every database.
  /// </summary>
  private static readonly Regex ignoredTableNameRegex = new Regex(@"^""?(pg_|sql_)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

  /// <summary>
  /// Connection exceptions and operator interventions: the session is gone.
  /// </summary>
  private static readonly HashSet<string> lostConnectionSqlStates = new HashSet<string>(StringComparer.Ordinal) { "08000", "08003", "08006", "08001", "08004", "57P01", "57P02", "57P03" };

  /// <summary>
  /// The provider attribute that switches the check on tables missing from the data dictionary.
  /// </summary>
  private const string checkDataDictionaryTableColumnsCompletenessVariable = "fail-on-missing-tables";

  private bool GetProviderAttributeNpgsqlNotifications(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => NotificationsEnabled;

  private void SetProviderAttributeNpgsqlNotifications(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => NotificationsEnabled = value;

  private bool GetProviderAttributeNpgsqlNotices(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => NoticesEnabled;

  private void SetProviderAttributeNpgsqlNotices(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => NoticesEnabled = value;

  private string GetProviderAttributeDatabase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => CachedText;

  private void SetProviderAttributeDatabase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value) => CachedText = value;

  private bool GetProviderAttributeFailOnMissingTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => FailWhenMissingTables;

  private void SetProviderAttributeFailOnMissingTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => FailWhenMissingTables = value;

  /// <summary>
  /// The name as the catalog holds it: PostgreSQL folds names that are not quoted to lower case.
  /// </summary>
  private static string EnsureCompatibleNameCase(string name) => name?.ToLowerInvariant();

  /// <summary>
  /// Lower case, as the catalog holds the names that are not quoted; the check after a create compares its columns so.
  /// </summary>
  public override DatabaseIdentifierNameCasing RecommendedIdentifierCasing => DatabaseIdentifierNameCasing.Lower;

  protected override string GetCurrentPartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection)
  {
    return DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, pooledConnection, "select /* itgenpsr195 */ current_database()", null, "current_database"));
  }

  protected override UserInformation GetClientInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection)
  {
    // The session user of the server, else the log on code.
    var userName = DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, pooledConnection, "select /* itgenpsr196 */ current_user", null, "current_user"));

    if (string.IsNullOrEmpty(userName))
    {
      userName = GetUserLogOnCode(owner, executionOptions);
    }

    return new UserInformation(owner, executionOptions, null, userName, GetUserLanguage(owner, executionOptions, sqlExecutionStep, pooledConnection)) { Id = userName };
  }

  protected override string GetUserLanguage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection)
  {
    // The language of the server messages, such as 'en' of 'en_US.UTF-8'; English for the C and POSIX locales.
    var messages = DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, pooledConnection, "select /* itgenpsr197 */ current_setting('lc_messages')", null, "lc_messages"));

    return messages != null && messages.Length >= 2 && char.IsLetter(messages[0]) && char.IsLetter(messages[1]) && !messages.StartsWith("POSIX", StringComparison.OrdinalIgnoreCase)
      ? messages.Substring(0, 2).ToLowerInvariant()
      : "en";
  }

  protected override string GetDataContainerId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection)
  {
    // The server address and port as the server sees them, so the id is the same whatever name the connection used.
    return DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, pooledConnection, "select /* itgenpsr198 */ coalesce(host(inet_server_addr()), 'local') || ':' || current_setting('port')", null, "inet_server_addr"));
  }

  protected override string GetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection)
  {
    return DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, pooledConnection, "select /* itgenpsr199 */ version()", null, "version"));
  }

  protected override string GetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection)
  {
    // server_version holds the number first, such as '15.4 (Debian 15.4-1)'.
    return DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, pooledConnection, "select /* itgenpsr200 */ split_part(current_setting('server_version'), ' ', 1)", null, "server_version"));
  }

  protected override int GetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection)
  {
    return DataBasicUtility.ConvertToInt32(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, pooledConnection, "select /* itgenpsr201 */ extract(timezone from now())::integer", null, "timezone")) ?? 0;
  }

  /// <summary>
  /// A block that adds the check constraint to the table unless the table has a constraint of that name.
  /// </summary>
  private string CreateTableCheckConstraintDdl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string standardizedTableName, CheckConstraintSpecification checkConstraint)
  {
    var standardizedName = GetStandardizedIdentifier(owner, executionOptions, checkConstraint.Name, true);

    // The expression is inserted verbatim between the parentheses.
    return CreateTableConstraintDdl(owner, executionOptions, standardizedTableName, standardizedName,
      $"alter /* itgenpsr204 */ table {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName)} add constraint {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedName)} check ({checkConstraint.Expression})");
  }

  /// <summary>
  /// A block that adds the foreign key to the table unless the table has a constraint of that name.
  /// </summary>
  private string CreateTableForeignKeyDdl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string standardizedTableName, ForeignKeySpecification foreignKey)
  {
    var standardizedName = GetStandardizedIdentifier(owner, executionOptions, foreignKey.Name, true);
    var columns = string.Join(", ", foreignKey.Columns.Select(c => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, c)));
    var referencedColumns = string.Join(", ", foreignKey.ReferencedColumns.Select(c => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, c)));
    var onDelete = foreignKey.OnDelete switch
    {
      ForeignKeyDeleteAction.Cascade => " on delete cascade",
      ForeignKeyDeleteAction.SetNull => " on delete set null",
      _ => string.Empty
    };

    return CreateTableConstraintDdl(owner, executionOptions, standardizedTableName, standardizedName,
      $"alter /* itgenpsr205 */ table {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName)} add constraint {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedName)} foreign key ({columns}) references {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, GetStandardizedIdentifier(owner, executionOptions, foreignKey.ReferencedTableName, true))} ({referencedColumns}){onDelete}");
  }

  private string CreateTableConstraintDdl(GlobalState owner, ExecutionOptions executionOptions, string standardizedTableName, string standardizedConstraintName, string createConstraint)
  {
    return "do $$\n"
         + "begin\n"
         + "  if not exists\n"
         + "  ( select 1\n"
         + "    from   pg_catalog.pg_constraint con\n"
         + $"    where  con.conrelid = to_regclass({ValueAsSqlValue(owner, executionOptions, standardizedTableName, "varchar2")})\n"
         + $"    and    con.conname  = {ValueAsSqlValue(owner, executionOptions, standardizedConstraintName, "varchar2")}\n"
         + "  )\n"
         + "  then\n"
         + $"    execute {ValueAsSqlValue(owner, executionOptions, createConstraint, "varchar2")};\n"
         + "  end if;\n"
         + "end $$;\n";
  }

  /// <summary>
  /// Rolls a failed page of a bulk insert back to its savepoint; a failure to do so is only traced, as the page
  /// failure itself is raised.
  /// </summary>
  private static void RevertSavePoint(GlobalState owner, ExecutionOptions executionOptions, NpgsqlTransaction savePointTransaction)
  {
    if (savePointTransaction == null)
    {
      return;
    }

    try
    {
      savePointTransaction.Rollback(BulkInsertSavePointName);
    }
    catch (Exception exception)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Could not roll back to savepoint '{BulkInsertSavePointName}': {exception.Message}", "itgenpsr202", LoggingLevel.Warning);
    }
  }

  /// <summary>
  /// Adds the server and session of the connection to the exception.
  /// </summary>
  private static void SetSqlExceptionData(GlobalState owner, ExecutionOptions executionOptions, Exception exception, NpgsqlConnection npgsqlConnection)
  {
    if (npgsqlConnection == null)
    {
      return;
    }

    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-host", npgsqlConnection.Host, false);
    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-database", npgsqlConnection.Database, false);
    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-state", npgsqlConnection.FullState.ToString(), false);
  }

  /// <summary>
  /// Traces a failure of a bulk insert page before it is raised.
  /// </summary>
  private static void HandleSqlException(GlobalState owner, ExecutionOptions executionOptions, Exception exception, NpgsqlConnection npgsqlConnection)
  {
    var sqlState = (exception as PostgresException)?.SqlState;

    DraritixTrace.WriteLine(owner, executionOptions, $"PostgreSQL bulk insert on '{npgsqlConnection?.Host}/{npgsqlConnection?.Database}' failed (SQLSTATE '{sqlState}'): {exception.Message}", "itgenpsr203", LoggingLevel.Debug);
  }

  /// <summary>
  /// The message of the innermost exception, such as 'Connection is not open'.
  /// </summary>
  private static string ExceptionMessageAbsolute(Exception exception)
  {
    while (exception.InnerException != null)
    {
      exception = exception.InnerException;
    }

    return exception.Message;
  }

  /// <summary>
  /// Whether the failure is a time-out of the runtime (not a command time-out of the server).
  /// </summary>
  private static bool IsScopedTimeoutRuntimeException(Exception exception) => exception is TimeoutException;

  /// <summary>
  /// How a server error is explained to the user: the translation keys of its kind and message, and what the message
  /// names.
  /// </summary>
  private sealed record ExceptionMessageInfo(string KindTranslationKey, string UserMessageTranslationKey, UserMessageFormat UserMessageMode);

  /// <summary>
  /// What the user message of a server error names: nothing, the table, or the table and the column.
  /// </summary>
  private enum UserMessageFormat
  {
    None,
    Table,
    TableAndColumn
  }
}
