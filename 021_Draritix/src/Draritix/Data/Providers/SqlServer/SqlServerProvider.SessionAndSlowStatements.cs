using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers;
using Microsoft.Data.SqlClient;

namespace Draritix.Data.Providers.SqlServer;

/// <summary>
/// SQL Server data provider.
/// </summary>
// ReSharper disable once InconsistentNaming
public partial class SqlServerProvider
  : AnsiSqlProviderBase
{
  /// <summary>
  /// Determine whether an exception raised by SQL Server is transient, so the operation may be retried.
  /// </summary>
  /// <param name="owner">Global state in which the operation is executed.</param>
  /// <param name="executionOptions">Execution options which describe the runtime behavior of the execution.</param>
  /// <param name="sqlExecutionStep">Queryable which led to the execution.</param>
  /// <param name="connection">Connection over which the execution took place.</param>
  /// <param name="ex">Exception underlying the current execution.</param>
  /// <param name="defaultMessageCode">Message code of the exception which should be used by default.</param>
  /// <param name="convertedException">Exception to report.</param>
  /// <returns><c>true</c> if the conditions are fulfilled so a retry is permissible; otherwise <c>false</c>.</returns>
  protected override bool MustRetryOnException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ref Connection connection, Exception ex, string defaultMessageCode, out Exception convertedException)
  {
    if (ex is SqlException sqlException)
    {
      var errorCode = (uint)sqlException.Number;

      // The signed Number is cast unchecked, so a Number of -2 arrives here as uint.MaxValue - 1.
      // Both codes allow a retry before the individual errors are examined.
      if (errorCode == 0x80131904u || errorCode == uint.MaxValue - 1)
      {
        convertedException = ex;
        DraritixTrace.WriteLine(owner, executionOptions, $"Allow retry exception of type '{ex.GetType().Name}' on error code {errorCode:N0}.", "itgenspr088", LoggingLevel.Debug);
        return true;
      }

      // https://docs.microsoft.com/en-us/sql/relational-databases/errors-events/database-engine-events-and-errors?view=sql-server-ver16
      foreach (SqlError sqlError in sqlException.Errors)
      {
        switch (sqlError.Number)
        {
          case 20:    // SNAC central proces deaaktiveerd.
          case 64:    // A connection was successfully established with the server, but then an error occurred during the login process. (provider: Shared Memory Provider, error: 0 - The handle is invalid.).
          case 121:   // The semaphore timeout period has expired.
          case 233:   // There was an error encountered during a non-pooled connection related to client processes not being attached to a Windows account. If you are using SQL Server authentication via a DSN, please verify that the Network Library string has been correctly set in the Client Network Utility program for this client.
          case 1205:  // De laatste uitvoerbare instructie werd afgebroken wegens deadlock situatie. Voer de transactie opnieuw uit.
          case 10053: // A transport-level error has occurred when sending the request to the server.
          case 10054: // A transport-level error has occurred when sending the request to the server.
          case 10060: // Netwerkfout voor timeout.
          case 10928: // Resource ID : %d.  The %s limit for the database is %d and has been reached.
          case 10929: // Resource ID : %d.  The %s minimum guarantee is %d, maximum limit is %d and the current usage for the database is %d.  However, the server is currently too busy to support requests greater than %d for this database.
          case 40197: // Namelijk: De service heeft een fout geretourneerd bij het verwerken van de aanvraag. Probeer het later opnieuw.
          case 40501: // Namelijk: De server is bezig met het verwerken van te veel aanvragen op dit moment. De aanvraag is afgebroken. Probeer het later opnieuw. Resource Type: COMPILATION. Requested: 4. Limit: 4. Limit is restored every 10 seconds. (poolname PerDbGlobal_201_Instance)
          case 40613: // Namelijk: Database is momenteel niet beschikbaar. Verbind u opnieuw of probeer het later opnieuw. Neem contact op met Ondersteuning voor Azure-database als het probleem zich blijft voordoen. Geef de sessie- en tijdgegevens van de client op. Id van fout op de server: 1, ingeblikte gegevens: -1099850381. Interne fout opgetreden: 15, toestand: 1. AdminMutex: 00000000B41B2F18
          case 41301:
          case 41302: // The current transaction attempted to update a record that has been updated since the transaction started.  Try rerunning the transaction.
          case 41305: // The current transaction failed to commit due to a repeatable read validation failure.
          case 41325: // The current transaction failed to commit due to a serializable validation failure.
          case 41839: // Unable to reacquire state. Aborting query.
          case 49918: // Cannot process request. Not enough resources to process request.
          case 49919: // Cannot process create or update request. Too many create or update operations in progress for subscription "%ld".
          case 49920: // Kan update- of maakprocess niet verwerken. Er worden te veel maak- of updatebewerkingen uitgevoerd in het abonnement "%ld".
            convertedException = ex;
            DraritixTrace.WriteLine(owner, executionOptions, $"Allow retry exception of type '{ex.GetType().Name}' on error code {errorCode:N0} and SQL Server error {sqlError.Number:N0}.", "itgenspr089", LoggingLevel.Debug);
            return true;
        }
      }
    }

    return base.MustRetryOnException(owner, executionOptions, sqlExecutionStep, ref connection, ex, defaultMessageCode, out convertedException);
  }

  /// <summary>
  /// Retrieve the user language.
  /// </summary>
  /// <param name="owner">Global state in which the operation is executed.</param>
  /// <param name="executionOptions">Execution options which describe the runtime behavior of the execution.</param>
  /// <param name="sqlExecutionStep">Queryable which led to the request for the language.</param>
  /// <param name="connection">Connection over which to retrieve the language.</param>
  protected override string GetUserLanguage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
  {
    // The @@langid value maps to a two-letter language code. Several ids share a code, and any id
    // not listed falls back to "en".
    return
      DataUtility.ConvertToInt32(
          owner,
          executionOptions,
          RetrieveSimpleScalar(

            // https://docs.microsoft.com/en-us/sql/t-sql/functions/langid-transact-sql?view=sql-server-ver15
            owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            "select /* itgenspr067 */ @@langid",
            parameters: null,
            "langid")
          ) switch
      {
        0 => "en",
        1 => "de",
        2 => "fr",
        3 => "ja",
        4 => "da",
        5 => "es", // Spanish.
        6 => "it",
        7 => "nl",
        8 or 33 => "nb",
        9 or 27 => "pt",
        10 => "fi",
        11 => "sv",
        12 => "cs",
        14 => "pl",
        21 => "ru",
        28 or 30 => "zh",
        29 => "ko",
        31 => "ar",
        _ => "en",
      };
  }

  /// <summary>
  /// Retrieve an ID for the data container of the provider &amp; connection. In a SQL server scenario, derived from the data source and the server name.
  /// </summary>
  /// <param name="owner">Global state in which the operation is executed.</param>
  /// <param name="executionOptions">Execution options which describe the runtime behavior of the execution.</param>
  /// <param name="sqlExecutionStep">Queryable which led to the request for data container.</param>
  /// <param name="connection">Connection over which to retrieve the database version.</param>
  /// <returns>Unique ID per data container.</returns>
  protected override string? GetDataContainerId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
  {
    var nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection) ?? throw
      new DraritixSystemException(
        owner,
        executionOptions,
        "itgenspr154",
        "Missing native database connection.");

    // Both the data source and the server name are lowercased, so the comparison and the ID ignore
    // case. A null data source becomes empty text in the interpolated ID.
    var dataSource = nativeConnection.DataSource?.ToLower();

    string? dataContainerId;

    if (IsAzureSqlServer(owner, executionOptions, sqlExecutionStep, connection))
    {
      var azureServerName = DataBasicUtility.ConvertToString(owner, executionOptions,
          RetrieveSimpleScalar(

            // https://techcommunity.microsoft.com/t5/azure-database-support-blog/azure-sql-how-to-extract-server-name-from-current-connection/ba-p/3663151

            owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            "select /* itgenspr127 */ coalesce(cast(SERVERPROPERTY('ServerName') as varchar), '') + '-' + coalesce(db_name(), '')",
            parameters: null,
            "servername")
          )
        ?.ToLower();

      // A null or empty result stops here, so an Azure ID always starts with a non-empty
      // server-database part.
      if (string.IsNullOrEmpty(azureServerName))
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            "itgenspr128",
            "Data container ID unknown on Azure SQL Server.");

      // For example, a server-database value of "srv-db" with data source "host" gives
      // "srv-db@host\azure".
      dataContainerId = $"{azureServerName}@{dataSource}\\azure";
    }
    else
    {
      var sqlServerName = DataBasicUtility.ConvertToString(owner, executionOptions,
          RetrieveSimpleScalar(

            // https://docs.microsoft.com/en-us/sql/t-sql/functions/servername-transact-sql?view=sql-server-ver15

            owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            "select /* itgenspr069 */ coalesce(@@servername, serverproperty('servername'))",
            parameters: null,
            "servername")
          )
        ?.ToLower();

      if (string.IsNullOrEmpty(sqlServerName))
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            "itgenspr129",
            "Data container ID unknown on on-premises SQL Server.");

      // With data source "srv01" and server name "srv01" the ID is "srv01\regular". With data
      // source "tcp:srv01,1433" it becomes "tcp:srv01,1433\srv01\regular".
      if (dataSource == sqlServerName)
      {
        // Data source equals the server name.

        dataContainerId = $"{dataSource}\\regular";
      }
      else
      {
        // Data source differs from the server name, so the server name is mentioned too.

        dataContainerId = $"{dataSource}\\{sqlServerName}\\regular";
      }
    }

    if (dataContainerId == "\\")
    {
      dataContainerId = null;
    }

    return dataContainerId;
  }

  /// <summary>
  /// Retrieve the database version.
  /// </summary>
  /// <param name="owner">Global state in which the operation is executed.</param>
  /// <param name="executionOptions">Execution options which describe the runtime behavior of the execution.</param>
  /// <param name="sqlExecutionStep">Queryable which led to the request for database version.</param>
  /// <param name="connection">Connection over which to retrieve the database version.</param>
  /// <returns>Version of the database.</returns>
  protected override string GetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
  {
    IsSqlAzure = IsAzureSqlServer(owner, executionOptions, sqlExecutionStep, connection);
    return DataBasicUtility.ConvertToString(owner, executionOptions,
      RetrieveSimpleScalar(

        // https://docs.microsoft.com/en-us/sql/t-sql/functions/version-transact-sql-configuration-functions?view=sql-server-ver15

        owner,
        executionOptions,
        sqlExecutionStep,
        connection,
        "select /* itgenspr070 */ @@version",
        parameters: null,
        "version"));
  }

  /// <summary>
  /// Retrieve the database version.
  /// </summary>
  /// <param name="owner">Global state in which the operation is executed.</param>
  /// <param name="executionOptions">Execution options which describe the runtime behavior of the execution.</param>
  /// <param name="sqlExecutionStep">Queryable which led to the request for database version number.</param>
  /// <param name="connection">Connection over which to retrieve the database version.</param>
  /// <returns>Version of the database.</returns>
  protected override string GetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
  {
    return DataBasicUtility.ConvertToString(owner, executionOptions,
      RetrieveSimpleScalar(

        // https://docs.microsoft.com/en-us/sql/t-sql/functions/serverproperty-transact-sql?view=sql-server-ver15

        owner,
        executionOptions,
        sqlExecutionStep,
        connection,
        "select /* itgenspr071 */ cast(serverproperty('ProductVersion') as varchar)",
        parameters: null,
        "version"));
  }

  protected override string SlowStatementPlanKind => "cached-plan";

  /// <summary>
  /// Slow-statement features supported by SQL Server: backend identity,
  /// plan capture and the check after a cancel.
  /// </summary>
  protected override SlowStatementCapabilities GetSlowStatementCapabilities(
    GlobalState owner,
    ExecutionOptions executionOptions)
    => SlowStatementCapabilities.BackendIdentity
     | SlowStatementCapabilities.PlanCapture
     | SlowStatementCapabilities.AfterCancelCheck;

  /// <summary>
  /// A value of zero or below yields null rather than an identity. Casting fails for any connection
  /// that is not a SqlConnection, so GetBackendIdentityByAsking serves as the fallback.
  /// </summary>
  protected override (string Id, long Pid)? GetBackendIdentity(
    DbConnection nativeConnection)
    => nativeConnection is SqlConnection sqlConnection
       && sqlConnection.ServerProcessId > 0
         ? ("sqlserver-spid", sqlConnection.ServerProcessId)
         : null;

  /// <summary>
  /// Fallback identity query when the SPID is not directly accessible by
  /// casting. Asks the connection what its SPID is.
  /// </summary>
  protected override (string Id, long Pid)? GetBackendIdentityByAsking(
    DbConnection nativeConnection,
    int timeoutSec)
  {
    using DbCommand backendIdentityCommand = nativeConnection.CreateCommand();

    // The command timeout is the caller's timeoutSec.
    backendIdentityCommand.CommandText = "select @@spid";
    backendIdentityCommand.CommandTimeout = timeoutSec;

    // Convert.ToInt64 turns a null scalar into 0, and that case leads to a null identity below.
    var spid = Convert.ToInt64(
      backendIdentityCommand.ExecuteScalar(),
      CultureInfo.InvariantCulture);

    return spid > 0
      ? ("sqlserver-spid", spid)
      : null;
  }

  /// <summary>
  /// Builds the plan-review statement for a SPID backend.
  /// Returns null when backendId is not a sqlserver-spid.
  /// </summary>
  protected override string? BuildPlanStatement(string sql, string? backendId)
  {
    // A null id is rejected here before IsBackendId is consulted.
    if (backendId is null
        || !SqlServerSlowStatementSupport.IsBackendId(backendId))
    {
      return null;
    }

    return SqlServerSlowStatementSupport.BuildPlanStatement(backendId);
  }

  /// <summary>
  /// Builds the post-cancel confirmation statement for a SPID backend,
  /// looking one second past the end of the statement.
  /// Returns null for a non-SPID backend id.
  /// </summary>
  protected override string? BuildAfterCancelCheckStatement(
    string? backendId,
    DateTime statementEndedUtc)
  {
    if (!SqlServerSlowStatementSupport.IsBackendId(backendId))
    {
      return null;
    }

    // The window ends one second after the statement ended. backendId is passed on only after
    // IsBackendId accepted it.
    return SqlServerSlowStatementSupport.BuildAfterCancelCheckStatement(
      backendId!,
      statementEndedUtc.AddSeconds(1));
  }

  /// <summary>
  /// Scrubs a SHOWPLAN XML plan of environment bound details.
  /// </summary>
  protected override string ScrubStatementPlan(string plan)
    => SqlServerSlowStatementSupport.ScrubPlan(plan);

  /// <summary>
  /// Walks the exception chain for a SqlException and reports permission errors.
  /// </summary>
  protected override bool IsMissingRightException(Exception ex)
  {
    // The SqlException may be wrapped, so the whole InnerException chain is searched. The first
    // SqlException with a matching number decides the result.
    for (Exception? current = ex;
         current is not null;
         current = current.InnerException)
    {
      if (current is SqlException sqlException
          && SqlServerSlowStatementSupport.IsMissingRight(sqlException.Number))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// SQL Server-specific cause: a timeout-flavoured SqlException in the
  /// exception chain is Timeout. Everything else defers to the base.
  /// </summary>
  protected override SlowStatementCause ClassifyStatementFailure(
    Exception ex,
    string errorMessage)
  {
    // A timeout SqlException anywhere in the chain takes precedence over the base classification.
    for (Exception? current = ex;
         current is not null;
         current = current.InnerException)
    {
      if (current is SqlException sqlException
          && SqlServerSlowStatementSupport.IsTimeout(sqlException.Number))
      {
        return SlowStatementCause.Timeout;
      }
    }

    return base.ClassifyStatementFailure(ex, errorMessage);
  }

  /// <summary>
  ///   Retrieve the time offset in seconds of the session time with respect to the UTC time.
  /// </summary>
  /// <param name="owner">Global state in which the operation is executed.</param>
  /// <param name="executionOptions">Execution options which describe the runtime behavior of the execution.</param>
  /// <param name="sqlExecutionStep">Queryable which led to the request for session time zone.</param>
  /// <param name="connection">Connection over which to retrieve the session time zone.</param>
  /// <returns>Session time offset to UTC in seconds.</returns>
  protected override int GetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
  {
    // The session offset is always reported as zero seconds.
    return 0;
  }

  public override int GetSqlIdentifierMaximumLength(GlobalState owner, ExecutionOptions executionOptions)
  {
    // A configured maximum can lower the limit but never raise it above 128. For example, 30 gives
    // 30 and 200 gives 128.
    return SqlIdentifierMaximumLength.HasValue
      ? Math.Min(128, SqlIdentifierMaximumLength.Value)
      : 128;
  }

  public override ICollection<char> GetLegalSqlCharacters(GlobalState owner, ExecutionOptions executionOptions)
  {
    // https://docs.microsoft.com/en-us/sql/relational-databases/databases/database-identifiers?view=sql-server-ver15

    return LegalSqlCharacters;
  }

  public override ICollection<char> GetLegalSqlFirstCharacters(GlobalState owner, ExecutionOptions executionOptions)
  {
    // https://docs.microsoft.com/en-us/sql/relational-databases/databases/database-identifiers?view=sql-server-ver15

    return LeadingIdentifierChars;
  }

  /// <summary>
  /// Allow adding exception properties to a connection.
  /// </summary>
  /// <param name="owner">Global state in which the operation is executed.</param>
  /// <param name="executionOptions">Execution options which describe the runtime behavior of the execution.</param>
  /// <param name="sqlExecutionStep">Queryable which led to the start of the execution.</param>
  /// <param name="executionStatistics">Statistics about the execution on which this exception was returned.</param>
  /// <param name="connection">Connection over which the failed execution took place.</param>
  /// <param name="ex">Exception to which items need to be added.</param>
  protected override void AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExecutionStatistics executionStatistics, IConnection connection, Exception ex)
  {
#pragma warning disable CA2254
    // The base properties are added first, and provider-specific keys follow.
    base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, connection, ex);

    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-initial-db-compatibility", InitialDbCompatibilityLevel);

    // Enriching the exception must not replace it. A failure is written to the trace and its text
    // is stored under the add-properties-error key instead.
    try
    {
      if (ex is SqlException sqlException)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-error-class", sqlException.Class);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-error-errorcode", sqlException.ErrorCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-error-clientconnectionid", sqlException.ClientConnectionId);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-error-line", sqlException.LineNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-error-number", sqlException.Number);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-error-procedure", sqlException.Procedure);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-error-server", sqlException.Server);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-error-state", sqlException.State);

        // SqlException's own Class, Number, State and similar properties come from its first
        // error, which is already recorded above. The loop therefore starts at index 1 and keys
        // only the additional errors, for example "draritix-sqlserver-error-1-number" for the
        // second error.
        for (var sqlServerExceptionIndex = 1; sqlServerExceptionIndex < sqlException.Errors.Count; sqlServerExceptionIndex++)
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-sqlserver-error-{sqlServerExceptionIndex}-class", sqlException.Errors[sqlServerExceptionIndex].Class);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-sqlserver-error-{sqlServerExceptionIndex}-line", sqlException.Errors[sqlServerExceptionIndex].LineNumber);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-sqlserver-error-{sqlServerExceptionIndex}-message", sqlException.Errors[sqlServerExceptionIndex].Message);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-sqlserver-error-{sqlServerExceptionIndex}-number", sqlException.Errors[sqlServerExceptionIndex].Number);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-sqlserver-error-{sqlServerExceptionIndex}-procedure", sqlException.Errors[sqlServerExceptionIndex].Procedure);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-sqlserver-error-{sqlServerExceptionIndex}-server", sqlException.Errors[sqlServerExceptionIndex].Server);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-sqlserver-error-{sqlServerExceptionIndex}-state", sqlException.Errors[sqlServerExceptionIndex].State);
        }
      }
    }
    catch (Exception exception)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during determination of user-friendly exception: {exception}", "itgenspr137", LoggingLevel.Warning);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-add-properties-error", exception.ToString());
    }

    // A second guard keeps the connection details separate, so an error there does not discard the
    // exception details already added. Both guards share the same error key.
    if (connection is not null)
    {
      try
      {
        if (GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection) is SqlConnection sqlConnection)
        {
          // PacketSize and ClientConnectionId blow up on an closed connection.

          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-connection-workstationid", sqlConnection.WorkstationId);

          if (sqlConnection.State == System.Data.ConnectionState.Open)
          {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-connection-clientconnectionid", sqlConnection.ClientConnectionId);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-connection-serverversion", sqlConnection.ServerVersion);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-connection-packet-size", sqlConnection.PacketSize);
          }
        }
      }
      catch (Exception exception)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during determination of user-friendly exception: {exception}", "itgenspr103", LoggingLevel.Warning);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-add-properties-error", exception.ToString());
      }
    }
#pragma warning restore CA2254
  }

  /// <summary>
  /// Ensures the table exists; it adds suitable defaults to SQL Server tables (such as comments, an identity column and a primary key).
  /// </summary>
  /// <param name="owner">Context to use for query execution.</param>
  /// <param name="executionOptions">Execution options which describe the runtime behavior of the execution.</param>
  /// <param name="sqlExecutionStep">Queryable which led to the request to ensure the table exists.</param>
  /// <param name="nonStandardizedPartitionCode">Partition code of the table.</param>
  /// <param name="tableSpecification">Target table specification.</param>
  /// <param name="preferredSqlDdlPerBatch">Maximum number of SQL DDL statements in a batch.</param>
  /// <returns>Action result, <c>ActionResultStatus.Successful</c> when successful; otherwise error.</returns>
  // ReSharper disable once UnusedMethodReturnValue.Global
  public override ActionResultStatus EnsureTableExists(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string? nonStandardizedPartitionCode, TableSpecification tableSpecification, int preferredSqlDdlPerBatch)
  {
    // These checks stop the method before the table lock is taken.
    if (tableSpecification is null) throw new DraritixSystemException(owner, executionOptions, "itgenspr005", "Table missing.");

    // The value is used as a divisor when grouping statements into batches, so zero or a negative
    // value is refused.
    if (preferredSqlDdlPerBatch < 1)
      throw new DraritixSystemException(owner, executionOptions, "itgenspr030", "Maximum SQL DDL pre batch must be a positive.", kindRequest: $"Choose a value different from {preferredSqlDdlPerBatch:N0}.");

    tableSpecification.Check(owner, executionOptions, this);

    var escapedPrimaryKeyColumnName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableSpecification.PrimaryKeyFieldName);

    // An empty escaped primary key name falls back to IdentityColumnName. The key column and the
    // constraint below are then built on that name.
    if (string.IsNullOrEmpty(escapedPrimaryKeyColumnName)) escapedPrimaryKeyColumnName = IdentityColumnName;

    var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, tableSpecification.Name, true);
    var escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName);

    // Only failures from here on are wrapped into a ValidationException that names the table. The
    // argument checks, Check and identifier escaping above propagate their exceptions unchanged.
    try
    {
      var nl = Environment.NewLine;

      var parameterList = new ParameterList();

      // The lock is keyed on the standardized table name and is held by the using until the method
      // returns or throws. All DDL batches for one table therefore run under it.
      using var ddlLock = KeyedLock.Enter(DdlLockPrefix + standardizedTableName);

      var escapedPrimaryKeyConstraintName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableSpecification.GetPreferredPkConstraintName(GetSqlIdentifierMaximumLength(owner, executionOptions), null)!);

      var createTableBuilder = new StringBuilder(512);

      createTableBuilder.Append($"create /* {"itgenspr075"} */ table {escapedTableName}");
      // At creation the table holds only the numeric(15, 0) identity key column. All other columns
      // are added in the batches below.
      createTableBuilder.Append($"( {escapedPrimaryKeyColumnName} numeric(15, 0) identity not null");

      createTableBuilder.Append(")");

      // Each part is guarded, so the script can run again against an existing table. The table is
      // created only when object_id finds nothing, and the primary key is added only when no
      // PRIMARY KEY constraint exists for the table in dbo. Lock escalation is set on every call.
      var ddlStatement =
        $"if object_id('{standardizedTableName}') is null{nl}" +
        $"begin{nl}" +
        $"  execute sp_executesql N'{createTableBuilder}';{nl}" +
        $"end{nl}" +
        $"if not exists (select * from {GetTableIdentifier(owner, executionOptions, nonStandardizedPartitionCode)}.{GetTenantedObjectName(owner, executionOptions, nonStandardizedPartitionCode, "table_constraints")} where constraint_type = 'PRIMARY KEY' and table_name = '{standardizedTableName}'  and table_schema ='dbo' )" +
        $"{nl}" +
        $"{nl}" +
        $"begin{nl}" +
        $"alter table {escapedTableName} add constraint {escapedPrimaryKeyConstraintName} primary key nonclustered({escapedPrimaryKeyColumnName})" +
        $"{nl}" +
        $"end" +
        $"{nl}" +
        $"begin{nl}" +
        $"alter table {escapedTableName} set (lock_escalation = disable)" +
        $"{nl}" +
        $"end";

      var actionStatus = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, ddlStatement, parameterList, standardizedTableName).Item1;

      // Any failed batch returns its status at once. Batches that already ran stay applied.
      if (!actionStatus.IsSuccessState()) return actionStatus;

      int columnNumber = 0;

      HashSet<string> indexedColumnNames;

      // The set holds every column named by any index. Duplicates across indexes collapse, and it
      // is empty when there are no indexes.
      if (tableSpecification.Indexes is not null)
      {
        indexedColumnNames = new HashSet<string>(
          tableSpecification
            .Indexes
            .SelectMany(w => w.Columns)
            .Distinct());
      }
      else
      {
        indexedColumnNames = [];
      }

      if (tableSpecification.Columns is not null)
      {
        long rowNum = 0;

        // The key selector numbers items 0, 1, 2, … in source order, so dividing by the batch size
        // groups consecutive items into batches of that size. For example, 5 columns with a batch
        // size of 2 give keys 0,0,1,1,2, which makes three batches of 2, 2 and 1 columns. A batch
        // size below 1 is rejected earlier, so this never divides by zero.
        foreach (var grouping in tableSpecification.Columns.GroupBy(w => rowNum++ / preferredSqlDdlPerBatch))
        {
          var columnsBuilder = new StringBuilder(1024);

          foreach (var column in grouping)
          {
            // The match is an exact, case-sensitive comparison of the specification names.
            var isPrimaryKeyColumn = tableSpecification.PrimaryKeyFieldName == column.Name;
            var isIndexedColumn = indexedColumnNames.Contains(column.Name);

            // columnNumber keeps counting across batches, so each column gets its position in the
            // whole specification. The last argument is false for the primary key column and for
            // any column used by an index.
            foreach (var statement in GetAddColumnScripts(owner, executionOptions, sqlExecutionStep, standardizedTableName, column, columnNumber, !isPrimaryKeyColumn && !isIndexedColumn))
            {
              columnsBuilder.AppendLineWindows(statement);
              columnsBuilder.AppendLineWindows();
            }

            columnNumber++;
          }

          var columnSql = columnsBuilder.ToString();

          actionStatus = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, columnSql, parameterList, standardizedTableName).Item1;

          if (!actionStatus.IsSuccessState()) return actionStatus;
        }
      }

      {
        // Descriptions are written after all columns are added, because each description names an
        // existing column. Documentation that is null or empty adds nothing, and no statement runs
        // when no text is left.
        var docBuilder = new StringBuilder(1024);

        if (!string.IsNullOrEmpty(tableSpecification.Documentation))
        {
          docBuilder.AppendLineWindows(GetColumnDescriptionScript(standardizedTableName, null, tableSpecification.Documentation));
        }

        foreach (var column in tableSpecification.Columns ?? [])
        {
          if (!string.IsNullOrEmpty(column.Documentation))
          {
            docBuilder.AppendLineWindows(GetColumnDescriptionScript(standardizedTableName, GetStandardizedIdentifier(owner, executionOptions, column.Name, true), column.Documentation));
          }
        }

        if (docBuilder.Length > 0)
        {
          actionStatus = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, docBuilder.ToString(), parameterList, standardizedTableName).Item1;

          if (!actionStatus.IsSuccessState()) return actionStatus;
        }

        // Indexes are created after the columns and their descriptions, so every indexed column
        // already exists.
        if (tableSpecification.Indexes is not null)
        {
          long rowNum = 0;

          foreach (IGrouping<long, IndexSpecification> grouping in tableSpecification.Indexes.GroupBy(w => rowNum++ / preferredSqlDdlPerBatch))
          {
            var indexBuilder = new StringBuilder(1024);

            foreach (IndexSpecification index in grouping)
            {
              indexBuilder.AppendLineWindows(GetCreateIndexScript(owner, executionOptions, sqlExecutionStep, nonStandardizedPartitionCode, standardizedTableName, index, ref parameterList));
              indexBuilder.AppendLineWindows();
            }

            var indexSql = indexBuilder.ToString();

            actionStatus = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, indexSql, parameterList, standardizedTableName).Item1;

            if (!actionStatus.IsSuccessState()) return actionStatus;
          }
        }

        {
          List<string> ddlConstraints = [];

          ddlConstraints.AddRange(tableSpecification.CheckConstraints.Select(w => GetAddCheckConstraintScript(owner, executionOptions, sqlExecutionStep, standardizedTableName, w)));
          ddlConstraints.AddRange(tableSpecification.ForeignKeys.Select(w => GetAddForeignKeyScript(owner, executionOptions, sqlExecutionStep, standardizedTableName, w)));

          long constraintNumber = 0;

          // Check constraints come first and foreign keys after them, numbered in one shared
          // sequence. A single batch may therefore hold both kinds.
          foreach (IGrouping<long, string> grouping in ddlConstraints.GroupBy(w => constraintNumber++ / preferredSqlDdlPerBatch))
          {
            var constraintBuilder = new StringBuilder(1024);

            foreach (var constraint in grouping)
            {
              constraintBuilder.AppendLineWindows(constraint);
              constraintBuilder.AppendLineWindows();
            }

            actionStatus = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, constraintBuilder.ToString(), parameterList, standardizedTableName).Item1;

            if (!actionStatus.IsSuccessState()) return actionStatus;
          }
        }

        // The fields cache is cleared only after all DDL has run, so the next read sees the added
        // columns.
        ClearFieldsCache(owner, executionOptions, sqlExecutionStep, standardizedTableName);
        ValidateTableSpecificationPresent(owner, executionOptions, sqlExecutionStep, tableSpecification);

        return ActionResultStatus.Successful;
      }
    }
    catch (Exception ex)
    {
#pragma warning disable CS0618 // Type or member is obsolete.
      // Every failure after the argument checks surfaces as this exception. It carries the
      // translated message with the table name and keeps the cause as the inner exception.
      throw
        new ValidationException(
          owner,
          executionOptions,
          "itgenspr029",
          StringifyFormat.FormatSafe(
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spr029_user_message_par1"),
            tableSpecification.Name),
          kindRequest: null,
          localStackTrace: null, tableSpecification.Context, innerException: ex);
#pragma warning restore CS0618 // Type or member is obsolete.
    }
  }
}
