using Draritix.Basics;
using Draritix.Data.Providers.Discovery;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DbCommand = System.Data.Common.DbCommand;
using DbDataReader = System.Data.Common.DbDataReader;
using DbParameter = System.Data.Common.DbParameter;

#pragma warning disable CA1822 // Mark members as static

namespace Draritix.Data.Providers.SqlServer;

/// <summary>
/// Provider for Microsoft SQL Server.
/// </summary>
public partial class SqlServerProvider : AnsiSqlProviderBase
{
  /// <summary>
  /// Date on which the driver was created.
  /// </summary>
  private static readonly DateTime DRIVER_CREATED_ON =
    new DateTime(
      2017,
      12,
      27
    );

  /// <summary>
  /// Date of the last full review of the driver.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON =
    new DateTime(
      2017,
      12,
      27
    );

  private static readonly GlobalState OwnerState =
    GlobalState.ForAuto(
      nameof(SqlServerProvider),
      "_owner"
    );

  /// <summary>
  /// SQL Server error numbers that are ignored.
  /// </summary>
  private static readonly HashSet<int> IgnoredErrorNumbers =
    new HashSet<int>
      {
        208,
        229,
        230,
        297,
        2812
      };

  /// <summary>
  /// All eight flag accessors read and write instance fields and ignore gs, eo and the step, so
  /// every execution step on this provider instance sees the same value.
  /// </summary>
  private bool GetAddAsyncFlag(
    GlobalState gs,
    ExecutionOptions eo,
    SqlExecutionStep _sqlExecutionStep)
  {
    return
      AddAsyncToConnectionString;
  }

  private void SetAddAsyncFlag(
    GlobalState gs,
    ExecutionOptions eo,
    SqlExecutionStep _sqlExecutionStep,
    bool value)
  {
    AddAsyncToConnectionString =
      value;
  }

  private bool GetAsyncValueFlag(
      GlobalState gs,
      ExecutionOptions eo,
      SqlExecutionStep _sqlExecutionStep)
  {
    return
      AsyncValueInConnectionString;
  }

  private void SetAsyncValueFlag(
    GlobalState gs,
    ExecutionOptions eo,
    SqlExecutionStep _sqlExecutionStep,
    bool value)
  {
    AsyncValueInConnectionString =
      value;
  }

  private bool GetAddMarsFlag(
    GlobalState gs,
    ExecutionOptions eo,
    SqlExecutionStep _sqlExecutionStep)
  {
    return
      AddMultipleActiveResultSetsToConnectionString;
  }

  private void SetAddMarsFlag(
    GlobalState gs,
    ExecutionOptions eo,
    SqlExecutionStep _sqlExecutionStep,
    bool value)
  {
    AddMultipleActiveResultSetsToConnectionString =
      value;
  }

  private bool GetMarsValueFlag(
      GlobalState gs,
      ExecutionOptions eo,
      SqlExecutionStep _sqlExecutionStep)
  {
    return
      MultipleActiveResultSetsValueToConnectionString;
  }

  private void SetMarsValueFlag(
    GlobalState gs,
    ExecutionOptions eo,
    SqlExecutionStep _sqlExecutionStep,
    bool value)
  {
    MultipleActiveResultSetsValueToConnectionString =
      value;
  }

  /// <summary>
  /// The connection number is stored per provider instance, not per step. Setting it in one step
  /// changes what every later step reads.
  /// </summary>
  private int GetConnectionNumber(
    GlobalState gs,
    ExecutionOptions eo,
    SqlExecutionStep _sqlExecutionStep)
  {
    return
      cn_;
  }

  private void SetConnectionNumber(
    GlobalState gs,
    ExecutionOptions eo,
    SqlExecutionStep _sqlExecutionStep,
    int value)
  {
    cn_ =
      value;
  }

  /// <summary>
  /// Builds the referential action clause for the delete action of a foreign key.
  /// </summary>
  internal static string BuildOnDeleteClause(
    string triggeringEvent,
    ForeignKeyDeleteAction deleteAction)
  {
    string clause;

    // Only Cascade and SetNull produce text, with a leading space so the clause can be appended
    // directly. For example, ("delete", Cascade) gives " on delete cascade". Every other action
    // gives an empty string, which leaves the server's default behaviour in place.
    switch (deleteAction)
    {
      case ForeignKeyDeleteAction.Cascade:
        clause = " on " + triggeringEvent + " cascade";
        break;

      case ForeignKeyDeleteAction.SetNull:
        clause = " on " + triggeringEvent + " set null";
        break;

      default:
        clause = string.Empty;
        break;
    }

    return
      clause;
  }

  /// <summary>
  /// Ensures the table with the specified identifier is immediately dropped.
  /// </summary>
  /// <param name="owner">Owner of the resources.</param>
  /// <param name="executionOptions">Execution settings and parameters.</param>
  /// <param name="nonStandardizedCatalogName">(Optionally) name of the catalog; must not be standardized.</param>
  /// <param name="nonStandardizedSchemaName">(Optionally) name of the schema; must not be standardized.</param>
  /// <param name="nonStandardTableName">Name of the table; must not be standardized.</param>
  /// <param name="sqlExecutionStep">Current execution.</param>
  /// <returns>Result status of ensuring.</returns>
  public override ActionResultStatus EnsureTableDropped(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string nonStandardizedCatalogName,
    string nonStandardizedSchemaName,
    string nonStandardTableName,
    SqlExecutionStep sqlExecutionStep)
  {
    // Null and empty names are both rejected. A catalog or schema is refused whenever it is
    // non-empty, so only a bare table name is ever dropped.
    if (string.IsNullOrEmpty(nonStandardTableName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenspr015",
        "Table name is missing.");
    }

    if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenspr119",
        "There is no catalog support on the driver.",
        nonStandardizedCatalogName);
    }

    if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenspr120",
        "There is no schema support on the driver.",
        nonStandardizedSchemaName);
    }

    // The identifiers are only standardized and escaped while the provider is open.
    if (IsOpened)
    {
      var standardizedTableName =
        GetStandardizedIdentifier(
          owner,
          executionOptions,
          nonStandardTableName,
          true);

      var nonStandardizedTableFullQualifiedName =
        standardizedTableName;

      var escapedTableName =
        GetEscapedIdentifier(
          owner,
          executionOptions,
          sqlExecutionStep,
          standardizedTableName);

      // Quotes are doubled inside the object_id literal. For example, O'Brien becomes 'O''Brien'.
      // The 'U' type makes the check match user tables only, so a view with the same name is never
      // dropped here.
      var sql =
        $"if object_id('{standardizedTableName.Replace("'", "''")}', 'U') is not null drop table {escapedTableName}; ";

      // The lock key is the DDL prefix plus the bare standardized name, so a table and a view with
      // the same name wait on one lock.
      using (KeyedLock.Enter(
        DdlLockPrefix + standardizedTableName))
      {
        return
          PassthroughSqlAction(
            owner,
            executionOptions,
            sqlExecutionStep,
            sql,
            null,
            nonStandardizedTableFullQualifiedName).Item1;
      }
    }
    else
    {
      // Connection is not open.

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Ensure table dropped not possible since provider not open.",
        "itgenspr125",
        LoggingLevel.Warning);

      // A closed provider logs a warning and reports SUCCESS without touching the database.
      // Callers cannot tell this result apart from an actual drop.
      return
        ActionResultStatus.Successful;
    }
  }

  /// <summary>
  /// Ensures the view with the specified identifier is immediately dropped.
  /// </summary>
  /// <param name="owner">Owner of the resources.</param>
  /// <param name="executionOptions">Execution settings and parameters.</param>
  /// <param name="nonStandardizedCatalogName">(Optionally) name of the catalog; must not be standardized.</param>
  /// <param name="nonStandardizedSchemaName">(Optionally) name of the schema; must not be standardized.</param>
  /// <param name="nonStandardizedViewName">Name of the view; must not be standardized.</param>
  /// <param name="sqlExecutionStep">Current execution.</param>
  /// <returns>Result status of ensuring.</returns>
  public override ActionResultStatus EnsureViewDropped(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string nonStandardizedCatalogName,
    string nonStandardizedSchemaName,
    string nonStandardizedViewName,
    SqlExecutionStep sqlExecutionStep)
  {
    if (string.IsNullOrEmpty(nonStandardizedViewName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenspr048",
        "View name is missing.");
    }

    if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenspr117",
        "There is no catalog support on the " + Name + " driver.",
        nonStandardizedCatalogName);
    }

    if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenspr118",
        "There is no schema support on the " + Name + " driver.",
        nonStandardizedSchemaName);
    }

    if (IsOpened)
    {
      var standardizedViewName =
        GetStandardizedIdentifier(
          owner,
          executionOptions,
          nonStandardizedViewName,
          true);

      // The view name is escaped after standardizing, so the drop statement and the lock key both
      // use the standardized form.
      var escapedViewName =
        GetEscapedIdentifier(
          owner,
          executionOptions,
          sqlExecutionStep,
          standardizedViewName);

      // Conditional removal only when the view exists.

      var sql =
        $"if object_id('{standardizedViewName.Replace("'", "''")}', 'V') is not null drop view {escapedViewName}; ";

      // The lock key has the same shape as the one in EnsureTableDropped, so a table drop and a
      // view drop with the same name cannot run at once.
      using (KeyedLock.Enter(
         DdlLockPrefix + standardizedViewName))
      {
        var actionResultStatus =
          PassthroughSqlAction(
            owner,
            executionOptions,
            sqlExecutionStep,
            sql,
            null,
            standardizedViewName).Item1;

        return
          actionResultStatus;
      }
    }
    else
    {
      // Connection is not open.

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Ensure view dropped not possible since provider not open.",
        "itgenspr126",
        LoggingLevel.Warning);

      return
        ActionResultStatus.Successful;
    }
  }

  /// <summary>
  /// Drops the column only when it is listed for the table in the dbo schema of the partition's
  /// catalog. The existence check and the drop are sent as one batch.
  /// </summary>
  public override ActionResultStatus EnsureColumnDropped(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string nonStandardizedPartitionCode,
    string nonStandardizedCatalogName,
    string nonStandardizedSchemaName,
    string nonStandardizedTableName,
    string nonStandardizedColumnName,
    SqlExecutionStep sqlExecutionStep)
  {
    if (string.IsNullOrEmpty(nonStandardizedTableName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenspr049",
        "Table name missing when dropping the column '" + nonStandardizedColumnName + "'..");
    }

    if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenspr121",
        $"There is no catalog support on the {Name} driver when dropping the column '{nonStandardizedColumnName}'.",
        nonStandardizedCatalogName);
    }

    if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenspr122",
        $"There is no schema support on the {Name} driver when dropping the column '{nonStandardizedColumnName}'.",
        nonStandardizedSchemaName);
    }

    if (string.IsNullOrEmpty(nonStandardizedColumnName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenspr050",
        "Column name missing.");
    }

    var standardizedTableName =
      GetStandardizedIdentifier(
        owner,
        executionOptions,
        nonStandardizedTableName,
        false);

    var escapedTableName =
      GetEscapedIdentifier(
        owner,
        executionOptions,
        sqlExecutionStep,
        standardizedTableName);

    var standardizedColumnName =
      GetStandardizedIdentifier(
        owner,
        executionOptions,
        nonStandardizedColumnName,
        false);

    var escapedColumnName =
      GetEscapedIdentifier(
        owner,
        executionOptions,
        sqlExecutionStep,
        standardizedColumnName);

    // The list stays empty because the table and column names are written into the statement as
    // literals.
    ParameterList parameterList =
      [];

    var sql0 =
      new StringBuilder(256);

    // Conditional drop, only when the column exists.

    sql0.AppendLineWindows(
      "if exists");

    sql0.AppendLineWindows(
      "( select 1");

    // The partition code selects the catalog whose columns view is queried, so the existence check
    // looks in the partition's database.
    sql0.AppendLineWindows(
        "  from   " + GetTableIdentifier(owner, executionOptions, nonStandardizedPartitionCode) + "." + GetTenantedObjectName(owner, executionOptions, nonStandardizedPartitionCode, "columns") + " cln");

    sql0.AppendLineWindows(
      "  where  cln.table_name   = " + ValueAsSqlValue(owner, executionOptions, standardizedTableName, "varchar2"));

    sql0.AppendLineWindows(
      "  and    cln.column_name  = " + ValueAsSqlValue(owner, executionOptions, standardizedColumnName, "varchar2"));

    // Only the dbo schema is checked. A same-named table in another schema does not count as
    // "exists".
    sql0.AppendLineWindows(
      "  and    cln.table_schema = 'dbo'");

    sql0.AppendLineWindows(
      ")");

    sql0.AppendLineWindows(
      "begin");

    sql0.AppendLineWindows(
      "  alter table " + escapedTableName + " drop column " + escapedColumnName);

    sql0.AppendLineWindows(
      "end");

    string sql =
      sql0.ToString();

    // The table and column locks are taken in the order that every caller holding both uses, and
    // released in reverse order. The column key holds only the column name, so dropping a column
    // of that name in any other table waits too.
    var (firstLockName, secondLockName) = InDdlLockOrder(standardizedTableName, standardizedColumnName);
    using (KeyedLock.Enter(
      firstLockName))
    using (KeyedLock.Enter(
      secondLockName))
      try
      {
        return
          PassthroughSqlAction(
            owner,
            executionOptions,
            sqlExecutionStep,
            sql,
            parameterList,
            standardizedTableName + "." + standardizedColumnName).Item1;
      }
      finally
      {
        // The field cache for the table is cleared even when the drop throws, so the next read
        // fetches the column list again.
        ClearFieldsCache(
          owner,
          executionOptions,
          sqlExecutionStep,
          standardizedTableName);
      }
  }

  /// <summary>
  /// <para>
  /// SQL Server 2005, 2016 SP1+, Azure SQL DB &amp; Azure Synapse
  /// </para>
  /// <para>
  /// EXEC @result = sp_getapplock @Resource,... — Exclusive,
  /// Session owner, zero timeout: returns immediately when the
  /// lock is held elsewhere. Selects 1 only when this batch
  /// acquires the lock.
  /// </para>
  /// </summary>
  protected override string GetDdlLockSql(string resource)
  {
    // sp_getapplock returns 0 or 1 when the lock is granted and a negative number otherwise. With
    // a zero timeout it fails at once instead of waiting. A Session owner keeps the lock past the
    // transaction until it is released or the session ends.
    return
      "declare @result int; " +
      "exec @result = sp_getapplock " +
      $"@Resource = {QuoteLockResource(resource)}, " +
      "@LockMode = 'Exclusive', " +
      "@LockOwner = 'Session', " +
      "@LockTimeout = 0; " +
      "select case when @result >= 0 then 1 else 0 end";
  }

  /// <summary>
  /// <para>
  /// SQL Server 2005, 2016 SP1+, Azure SQL DB &amp; Azure Synapse
  /// </para>
  /// <para>
  /// Releases the Session-owned lock only when this connection
  /// holds one, since releasing a lock that is not held raises
  /// an error. Selects 1 when the release succeeded.
  /// </para>
  /// </summary>
  protected override string GetDdlUnlockSql(string resource)
  {
    // @result starts at -1 so that a lock this session does not hold selects 0, not 1. The check
    // against the public principal runs before the release.
    return
      $"declare @result int = -1; " +
      $"if applock_mode('public', {QuoteLockResource(resource)}, 'Session') <> 'NoLock' " +
      $"exec @result = sp_releaseapplock @Resource = {QuoteLockResource(resource)}, @LockOwner = 'Session'; " +
      "select case when @result = 0 then 1 else 0 end";
  }

  /// <summary>
  /// <para>
  /// SQL Server 2017+, Azure SQL DB &amp; Azure Synapse
  /// </para>
  /// <para>
  /// Renders the holder(s) of the lock from the lock DMVs, falling
  /// back to "unknown" when none is found.
  /// </para>
  /// </summary>
  protected override string GetDdlLockHoldersSql(string resource)
  {
    // The lock view shows an application lock's name inside brackets and cut to its first 32
    // characters. The match therefore compares only the first 32 characters of the prefixed
    // resource.
    return
      "select coalesce(string_agg(" +
      "concat(l.request_session_id, ' (', s.login_name, ', ', s.program_name, " +
      "', since ', format(s.login_time, 'yyyy-MM-dd HH:mm:ss'), ')'), ', '), " +
      "'unknown') from sys.dm_tran_locks l join sys.dm_exec_sessions s " +
      "on s.session_id = l.request_session_id where l.resource_type = 'APPLICATION' " +
      "and l.request_status = 'GRANT' and l.resource_database_id = db_id() " +
      $"and charindex('[' + left({QuoteLockResource(resource)}, 32), l.resource_description) > 0";
  }

  /// <summary>
  /// A prefixed N literal of the lock resource.
  /// </summary>
  private static string QuoteLockResource(
    string value)
  {
    // For example, O'Hara becomes N'dm:O''Hara'. The lock, unlock and holder queries all go
    // through this method, so all three name the same resource.
    return
      "N" + "'dm:" + value.Replace("'", "''") + "'";
  }

  /// <summary>
  /// <para>
  /// SQL Server 2005, 2016 SP1+, Azure SQL DB &amp; Azure Synapse
  /// </para>
  /// <para>
  /// Index statements are supported.
  /// </para>
  /// </summary>
  protected override bool SupportsIndexStatements => true;

  /// <summary>
  /// <para>
  /// SQL Server 2005, 2016 SP1+, Azure SQL DB &amp; Azure Synapse
  /// </para>
  /// <para>
  /// <c>object_id</c> resolves within the active database
  /// (the partition database); the table might not exist,
  /// which yields NULL and hence an index count of 0.
  /// </para>
  /// </summary>
  protected override string GetIndexExistsSql(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string standardizedSchemaName,
    string standardizedTableName,
    string standardizedIndexName)
  {
    // A null schema becomes SQL null. quotename(null) + '.' is then null, and coalesce turns it
    // into '', so object_id sees only the quoted table name.
    string schemaLiteral =
      standardizedSchemaName == null
        ? "null"
        : "N" + AsTextLiteral(standardizedSchemaName);

    // For example, schema dbo and table T resolve object_id('[dbo].[T]'). The N prefix keeps the
    // names as Unicode literals.
    return
      $"select count(*) from sys.indexes where " +
      $"object_id = object_id(coalesce(quotename({schemaLiteral}) + '.', '') + quotename(N{AsTextLiteral(standardizedTableName)})) and " +
      $"name = N{AsTextLiteral(standardizedIndexName)}";
  }

  /// <summary>
  /// SQL Server does not support IF EXISTS on a drop-index statement, so it relies on the existence assurance ahead of it.
  /// </summary>
  protected override string GetDropIndexSql(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string escapedTableName,
    string escapedIndexName)
  {
    return
      "drop index " + escapedIndexName + " on " + escapedTableName;
  }

  private static class ThroughputHolder
  {
    internal static readonly StaticThroughputTable Throughput =
      new StaticThroughputTable(
        new StaticThroughputFigures(
          null,
          76100,
          null,
          42500),
        "");
  }

  /// <summary>
  /// Statically measured database throughput for read and write actions through this provider.
  /// </summary>
  public static StaticThroughputTable StaticThroughputOfSqlServerProvider
  {
    get => ThroughputHolder.Throughput;
  }

  /// <summary>
  /// Statically measured database throughput for read and write actions through this provider.
  /// </summary>
  public override StaticThroughputTable StaticThroughput
  {
    get
      => StaticThroughputOfSqlServerProvider;
  }

  /// <summary>
  /// Static initializers run in textual order. These two arrays must stay above the character sets
  /// that concatenate them, or the Concat calls would see null and the type initializer would
  /// throw.
  /// </summary>
  private static char[] LetterSeparatorChars =
    ['_'];

  /// <summary>
  /// The extra characters are allowed anywhere in an identifier but not at its start. For example,
  /// "a$b" passes while "$ab" and "1ab" fail the leading check.
  /// </summary>
  private static char[] IdentifierExtraChars =
    ['_', '$', '@'];

  /// <summary>
  /// Characters allowed in an identifier.
  /// </summary>
  private static readonly HashSet<char> LegalSqlCharacters =
    new HashSet<char>(
      GenericProvider
        .ALL_UPPERCASE_LETTERS
      .Concat(
          GenericProvider
            .ALL_LOWERCASE_LETTERS
      )
        .Concat(
          GenericProvider
            .ALL_DIGITS
          )
        .Concat(
          IdentifierExtraChars
      )
    );

  /// <summary>
  /// Characters allowed at the start of an identifier.
  /// </summary>
  private static readonly HashSet<char> LeadingIdentifierChars =
    new HashSet<char>(
      GenericProvider
        .ALL_UPPERCASE_LETTERS
      .Concat(
          GenericProvider
            .ALL_LOWERCASE_LETTERS
      )
        .Concat(
          LetterSeparatorChars
      )
    );

  /// <summary>
  /// Minimum date and time of the SQL Server datetime data type.
  /// </summary>
  public static readonly DateTime DateTimeMinSqlServerUnspecified =
    new DateTime(
      1753,
      1,
      1,
      0,
      0,
      0,
      DateTimeKind.Unspecified
    );

  /// <summary>
  /// Maximum date of the SQL Server datetime data type.
  /// </summary>
  public static readonly DateTime DateTimeMaxSqlServerUnspecified =
    new DateTime(
      9999,
      12,
      31,
      0,
      0,
      0,
      DateTimeKind.Unspecified
    );

  /// <summary>
  /// Quoting the hyphen keeps it literal whatever the culture. The minimum renders as 01-01-1753
  /// and the maximum as 31-12-9999.
  /// </summary>
  private static readonly string DateTimeMinText = DateTimeMinSqlServerUnspecified.ToString("dd'-'MM'-'yyyy");

  private static readonly string DateTimeMaxText = DateTimeMaxSqlServerUnspecified.ToString("dd'-'MM'-'yyyy");

  [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(val))]
  protected override object CheckAllowedColumnValue(
    GlobalState owner,
    ExecutionOptions executionOptions,
    object val,
    long rowNumber,
    int columnNumber,
    DatabaseColumn databaseColumn,
    string fullQualifiedTableName)
  {
    // The base checks run first. This override always returns val as given and never converts it.
    base.CheckAllowedColumnValue(
      owner,
      executionOptions,
      val,
      rowNumber,
      columnNumber,
      databaseColumn,
      fullQualifiedTableName);

    // Only DateTime values are range-checked here; every other value passes through this override
    // unchanged.
    if (val is DateTime dateTime)
    {
      if (dateTime < DateTimeMinSqlServerUnspecified)
      {
        var errorCode =
          databaseColumn.DatabaseDataType == "datetime2"
            ? "itgenspr113"
            : "itgenspr011";

        // Values before 1753-01-01 are rejected for every column type except datetime2, whose
        // values pass this lower bound untouched.
        if (databaseColumn.DatabaseDataType != "datetime2")
        {
          throw
            new DraritixSqlException(
              owner,
              executionOptions,
              errorCode,
              Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spr011_user_message_par6"),
                                                          rowNumber,
                                                          databaseColumn.Name,
                                                          columnNumber,
                                                          fullQualifiedTableName,
                                                          dateTime,
                                                          DateTimeMinText),
              kindRequest: Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spr011_hint_par2"), DateTimeMinText, DateTimeMaxText));
        }
      }

      // The upper bound applies to every column type, datetime2 included. The bound is midnight on
      // 9999-12-31, so any later time on that day is rejected.
      if (dateTime > DateTimeMaxSqlServerUnspecified)
      {
        throw
          new DraritixSqlException(
            owner,
            executionOptions,
            "itgenspr012",
            Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spr012_user_message_par6"),
                                                        rowNumber,
                                                        databaseColumn.Name,
                                                        columnNumber,
                                                        fullQualifiedTableName,
                                                        dateTime,
                                                        DateTimeMaxText),
            kindRequest: Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spr012_hint_par2"), DateTimeMinText, DateTimeMaxText));
      }
    }

    return val;
  }

  internal SerializableDatabase[] DiscoverDatabases(GlobalState owner, ExecutionOptions optionsExecution)
  {
    // Definitions keep the reader order below, and that order is the order in which BuildDatabases
    // receives them.
    var definitions = new List<WorkstationDefinition>(8);
    definitions.AddRange(new AzureDataStudioReader(null).Read(owner, optionsExecution));
    definitions.AddRange(new VsCodeMssqlReader(null).Read(owner, optionsExecution));
    // Connection files are kept only when their provider names one of the SQL Server OLE DB
    // drivers.
    definitions.AddRange(new OdcUdlReader(null).Read(owner, optionsExecution).Where(IsSqlOleDbProvider));
    // Either platform name counts as SQL Server, so entries using either label are both kept.
    definitions.AddRange(new DBeaverReader(null).Read(owner, optionsExecution).Where(d => d.IsOfPlatform("sqlserver") || d.IsOfPlatform("mssql")));
    return WorkstationDiscoveryHelper.BuildDatabases(owner, optionsExecution, this, definitions, d => BuildConnectionString(d)).ToArray();
  }

  private static bool IsSqlOleDbProvider(WorkstationDefinition definition)
  {
    // A definition without a Provider entry is never treated as SQL Server.
    if (!definition.Extra.TryGetValue("Provider", out var provider))
    {
      return false;
    }

    // The matches are case-insensitive substrings, so versioned names such as "SQLOLEDB.1" or
    // "MSOLEDBSQL19" also count.
    return provider.IndexOf("SQLOLEDB", StringComparison.OrdinalIgnoreCase) >= 0
      || provider.IndexOf("MSOLEDBSQL", StringComparison.OrdinalIgnoreCase) >= 0
      || provider.IndexOf("SQLNCLI", StringComparison.OrdinalIgnoreCase) >= 0;
  }

  /// <summary>
  /// Builds this provider's connection string from a workstation definition.
  /// </summary>
  internal static string BuildConnectionString(WorkstationDefinition definition)
  {
    var parts = new List<string>(4);
    // The port follows a comma, as SqlClient expects, and is formatted invariantly. For example,
    // host db1 with port 1433 gives "Server=db1,1433".
    parts.Add($"Server={definition.Host}" + (definition.Port.HasValue ? FormattableString.Invariant($",{definition.Port}") : string.Empty));
    if (!string.IsNullOrEmpty(definition.Database))
    {
      parts.Add(FormattableString.Invariant($"Initial Catalog={definition.Database}"));
    }

    if (definition.IntegratedSecurity)
    {
      parts.Add("Trusted_Connection=True");
    }

    // For example, db1, port 1433, database Sales and integrated security give
    // "Server=db1,1433;Initial Catalog=Sales;Trusted_Connection=True;". The string always ends in
    // a semicolon.
    return string.Join(";", parts) + ";";
  }
}
