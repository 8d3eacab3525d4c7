/*
 * Handles table, index and column DDL for the ANSI SQL provider base, plus the retry wrapper that
 * runs driver work on a pooled connection. Index creation and dropping first standardize and
 * escape the schema, table and index names. They then ask the dialect's count statement whether
 * the index exists, and only after that issue the dialect's create or drop statement. The base
 * answers Incapable for indexes unless a provider turns SupportsIndexStatements on and supplies
 * the SQL. Table, view and column operations answer Incapable here and are virtual for providers
 * to override. ExecuteWithRetry acquires a connection when none is given, retries failures that
 * MustRetry accepts, and stamps attempt details onto any exception that escapes.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Diagnostics.Contracts;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Most basic SQL provider.
/// </summary>
public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider, IDdlProvider, IDmlProvider, IDdlLockProvider, IDdlStreamingProvider, ISlowStatementProbes
{
  /// <summary>
  /// Cleans up after a failed table creation by dropping whatever part of the table was written.
  /// Any failure is only traced as a warning, so the cleanup does not replace the error the caller
  /// is already handling.
  /// </summary>
  private void
    DropPartlyCreatedTable(
      GlobalState               owner
    , ExecutionOptions          executionOptions
    , SqlExecutionStep          sqlExecutionStep
    , string                    applicationCode
    , string                    nonStandardizedPartitionCode
    , string                    tableName
    )
  {
    try
    {
      // Traced at Error level because reaching this point means the table creation itself failed.
      DraritixTrace.WriteLine(owner, executionOptions, $"Drop the partly written table '{tableName}' since its creation failed.", "itgenase547", LoggingLevel.Error, tableName: tableName, providerName: Name);

      // The drop runs on a clone so the caller's options object keeps its own cancellation token.
      ExecutionOptions dropOptions = executionOptions.Clone(owner, executionOptions, "DropPartlyCreatedTable");
      // The cleanup must still run when the failed creation was caused by a cancellation; the
      // caller's token would then already be signalled and would abort the drop too.
      dropOptions.CancellationToken = CancellationToken.None;

      // Catalog and schema are passed as null, so the table name alone identifies the table. Only
      // the status of the returned tuple is used.
      ActionResultStatus dropStatus =
        DropTable(
          owner
        , dropOptions
        , sqlExecutionStep
        , applicationCode
        , nonStandardizedPartitionCode
        , null
        , null
        , tableName
        ).Item1;

      // A drop that answers a non-success status, such as Incapable from the base
      // EnsureTableDropped, is reported but not escalated.
      if (!dropStatus.IsSuccessState())
      {
        // Warning rather than Error: the leftover table is a side effect, and the original
        // creation failure is reported elsewhere.
        DraritixTrace.WriteLine(owner, executionOptions, $"The partly written table '{tableName}' could not be dropped after its creation failed: the driver answered {dropStatus}.", "itgenase548", LoggingLevel.Warning, tableName: tableName, providerName: Name);
      }
    }
    catch (Exception e)
    {
      // Exceptions thrown by DropTable (already wrapped as itgenase093) end up here and are
      // flattened into one message with GetAllMessages.
      DraritixTrace.WriteLine(owner, executionOptions, $"The partly written table '{tableName}' could not be dropped after its creation failed: {e.GetAllMessages(owner, executionOptions)}", "itgenase620", LoggingLevel.Warning, tableName: tableName, providerName: Name);
    }
  }

  /// <summary>
  /// Builds, but does not throw, the exception for a failed CREATE TABLE, so the caller decides
  /// where to throw it. The original exception stays as the inner exception.
  /// </summary>
  private static ValidationException BuildCreateTableException(
    GlobalState               owner
    , ExecutionOptions          executionOptions
    , Exception                 ex
    , string                    applicationCode
    , string                    tableName
    , DatabaseColumnDefinitionCollection    fields
    )
  {
    // The user message comes from the translation table under the itgenase094 key. The table name
    // is passed as the natural key of the issue.
    var createException =
      new ValidationException(
        owner
      , executionOptions
      , "itgenase094"
      , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase094_user_message")
      , null
      , null
      , tableName
      , ex
      )
      ;

    // Application code, table name and column definitions go into Data so the log of the exception
    // shows what was being created. The fields are stored as their ToString text, not as the
    // collection.
    createException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-create-table-application-code", applicationCode, false);
    createException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-create-table-table-name"    , tableName    , false);
    // fields must not be null here, since ToString is called on it directly.
    createException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-create-table-fields"        , fields.ToString(), false);

    return createException;
  }

  /// <summary>
  /// Drops an object if it exists.
  /// </summary>
  public virtual ( ActionResultStatus, long ) DropTable(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep            sqlExecutionStep,
    string                      applicationCode,
    string                      nonStandardizedPartitionCode,
    string                      catalogName,
    string                      schemaName,
    string                      tableName
  )
  {
    // Delegates to EnsureTableDropped. In this base that answers Incapable, so the real drop only
    // happens in a provider override.
    try
    {
      // The partition code is not passed on to EnsureTableDropped; only catalog, schema, table and
      // step are.
      var status =
        EnsureTableDropped
        (
          owner,
          executionOptions,
          catalogName,
          schemaName,
          tableName,
          sqlExecutionStep
        );

      // The count is 1 whatever status EnsureTableDropped answers. Callers wanting to know whether
      // a drop happened must check the status.
      return ( status, 1 );
    }
    catch (Exception e)
    {
      // Any exception from the override is wrapped with code itgenase093 and a translated user
      // message, keeping the original as inner exception.
      var ex =
        new ValidationException(
          owner
        , executionOptions
        , "itgenase093"
        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase093_user_message")
        , null
        , null
        , tableName
        , e
        )
        ;

      // Application code and table name are attached so the failing drop can be identified from
      // the exception alone.
      ex.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-ansi-sql-drop-table-application-code", applicationCode, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-drop-table-table-name", tableName, false);

      // Throwing the new exception starts a fresh stack trace; the driver's trace remains
      // available on the inner exception.
      throw ex;
    }
  }

  /// <summary>
  /// Whether this provider can issue index statements at all. A provider whose SQL dialect
  /// supports indexes overrides this together with <see cref="GetIndexExistsSql"/>,
  /// <see cref="GetCreateIndexSql"/> and <see cref="GetDropIndexSql"/>.
  /// </summary>
  protected virtual bool SupportsIndexStatements => false;

  /// <summary>
  /// The SQL statement which returns the number of indexes, on <paramref name="standardizedTableName"/>, of which the name equals
  /// <paramref name="standardizedIndexName"/>. <paramref name="standardizedSchemaName"/> is null when the schema is not known.
  /// </summary>
  protected virtual string
    GetIndexExistsSql(
      GlobalState               owner
    , ExecutionOptions          executionOptions
    , string                    standardizedSchemaName
    , string                    standardizedTableName
    , string                    standardizedIndexName
    )
  {
    // Throws by default. A provider that turns SupportsIndexStatements on must override this, or
    // every CreateIndex and DropIndex call fails before any DDL runs.
    throw new DraritixSystemException(owner, executionOptions, "itgenase633", $"The provider {Name} supports index statements but answers no statement to find an index.");
  }

  /// <summary>
  /// The statement which creates an index of <paramref name="index"/> on the table <paramref name="escapedTableName"/>,
  /// stored under the index name <paramref name="escapedIndexName"/>.
  /// </summary>
  protected virtual string
    GetCreateIndexSql(
      GlobalState               owner
    , ExecutionOptions          executionOptions
    , string                    escapedTableName
    , string                    escapedIndexName
    , IndexSpecification        index
    , Func<string, string>      escapeColumn
    )
  {
    // For example, a unique index with escaped index name ix on escaped table t gives "create
    // unique index ix on t (" followed by the escaped column list and ")". For a non-unique index
    // the "unique " part is left out.
    return
      $"create {(index.Unique ? "unique " : string.Empty)}index {escapedIndexName} on {escapedTableName} ({index.GetColumnList(escapeColumn)})";
  }

  /// <summary>
  /// The statement which drops the index <paramref name="escapedIndexName"/> on the table <paramref name="escapedTableName"/>.
  /// </summary>
  protected virtual string GetDropIndexSql(
    GlobalState               owner
    , ExecutionOptions          executionOptions
    , string                    escapedTableName
    , string                    escapedIndexName
    )
  {
    // Same contract as the find statement: a provider enabling index statements must supply its
    // own drop syntax.
    throw new DraritixSystemException(owner, executionOptions, "itgenase633", $"The provider {Name} supports index statements but answers no statement to drop an index.");
  }

  /// <summary>Whether index names are unique within a schema rather than within the whole database.</summary>
  protected virtual bool IndexNameIsScopedToSchema => false;

  /// <summary>
  /// Standardizes the schema, table and index name and issues the escaped table and index
  /// references. A null standardized schema answers an unqualified table reference.
  /// </summary>
  private (string standardizedSchema, string standardizedTable, string standardizedIndex,
      string escapedTable, string escapedIndex) GetStandardizedNames(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep          sqlExecutionStep,
        string                    schemaName,
        string                    tableName,
        string                    indexName
  )
  {
    // An empty schema name is treated like null, which leaves the table reference unqualified
    // later on.
    string standardizedSchema = string.IsNullOrEmpty(schemaName) ? null : base.GetStandardizedIdentifier(owner, executionOptions, schemaName, true);
    string standardizedTable  = base.GetStandardizedIdentifier(owner, executionOptions, tableName, true);
    string standardizedIndex  = base.GetStandardizedIdentifier(owner, executionOptions, indexName, true);

    // When a schema is known the prefix carries its trailing dot, so it can be prepended to the
    // table and index names as is.
    string escapedSchema = standardizedSchema == null ? string.Empty : GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedSchema, false, false) + ".";

    // With schema s and table t this becomes the escaped s, a dot and the escaped t; without a
    // schema it is just the escaped t.
    string escapedTable = escapedSchema + GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTable, false, false);
    // The schema prefix is added to the index only for dialects where index names are scoped to a
    // schema. Otherwise the index name stays bare, even when the table is qualified.
    string escapedIndex = (IndexNameIsScopedToSchema ? escapedSchema : string.Empty) + GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedIndex, false, false);

    return
    (
      standardizedSchema
    , standardizedTable
    , standardizedIndex
    , escapedTable
    , escapedIndex
    );
  }

  /// <summary>
  /// Whether the index exists, determined by the dialect specific find statement.
  /// </summary>
  private bool
    IndexExists(
      GlobalState               owner
    , ExecutionOptions          executionOptions
    , SqlExecutionStep          sqlExecutionStep
    , string                    standardizedSchema
    , string                    standardizedTableName
    , string                    standardizedIndexName
    )
  {
    // The scalar is expected to be a count of matching indexes. The table name is passed along
    // with the statement.
    var ( status, countValue ) =
      PassthroughSqlActionScalar(
        owner
      , executionOptions
      , sqlExecutionStep
      , GetIndexExistsSql(owner, executionOptions, standardizedSchema, standardizedTableName, standardizedIndexName)
      , null
      , standardizedTableName
      );

    // A failed probe, a null scalar or a count of zero all read as "does not exist". A count given
    // as a string is parsed culture-independently, so a value such as "1" converts to 1.
    return status.IsSuccessState() && countValue != null && Convert.ToInt64(countValue, System.Globalization.CultureInfo.InvariantCulture) > 0;
  }

  /// <summary>
  /// The string as a SQL string literal, with the quote character escaped by doubling it.
  /// </summary>
  protected static string AsTextLiteral(string value)
  {
    // For example, O'Brien becomes 'O''Brien'. value must not be null, because Replace is called
    // on it.
    return "'" + value.Replace("'", "''") + "'";
  }

  /// <summary>
  /// Creates an index. When the index already exists, <paramref name="failIfExists"/> fails
  /// rather than being ignored.
  /// </summary>
  public virtual ( ActionResultStatus, long ) CreateIndex(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    SqlExecutionStep          sqlExecutionStep,
    string                    nonStandardizedPartitionCode,
    string                    catalogName,
    string                    schemaName,
    string                    tableName,
    IndexSpecification        index,
    bool                      failIfExists
  )
  {
    // Dialects without index support answer Incapable with count -1 and never reach the name
    // standardization or the find statement.
    if (!SupportsIndexStatements)
    {
      return ( ActionResultStatus.Incapable, -1L );
    }

    // The index name comes from the specification itself, so it is standardized in the same way as
    // the table name.
    var ( standardizedSchema, standardizedTableName, standardizedIndexName, escapedTableName, escapedIndexName ) = GetStandardizedNames(owner, executionOptions, sqlExecutionStep, schemaName, tableName, index.Name);

    // The existence check runs as a separate statement before the create, so DDL is only sent for
    // an index that the probe did not find.
    if (IndexExists(owner, executionOptions, sqlExecutionStep, standardizedSchema, standardizedTableName, standardizedIndexName))
    {
      if (failIfExists)
      {
        // The user message is formatted with the unstandardized index and table names as given by
        // the caller.
        throw new ValidationException(owner, executionOptions, "itgenase631", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase631_user_message_par2"), index.Name, tableName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase631_hint"), null, index.Name);
      }

      // An index that already exists counts as success with count 0, which tells the caller that
      // nothing was created.
      return ( ActionResultStatus.Successful, 0 );
    }

    // Each column name gets the same standardize-then-escape treatment as the table and index
    // names. The dialect's create statement applies it through the specification's column list.
    string escapeColumn(string l) => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, base.GetStandardizedIdentifier(owner, executionOptions, l, true), false, false);

    string sql = GetCreateIndexSql(owner, executionOptions, escapedTableName, escapedIndexName, index, escapeColumn);

    ActionResultStatus status =
      PassthroughSqlAction(
        owner
      , executionOptions
      , sqlExecutionStep
      , sql
      , null
      , standardizedTableName
      ).Item1;

    // Count 1 means one index was created, and -1 means the driver reported a failure. The status
    // itself is passed through unchanged.
    return ( status, status.IsSuccessState() ? 1 : -1 );
  }

  /// <summary>
  /// Drops an index. When the index does not exist, <paramref name="failIfNotFound"/> fails
  /// rather than being ignored.
  /// </summary>
  public virtual ( ActionResultStatus, long ) DropIndex(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    SqlExecutionStep          sqlExecutionStep,
    string                    nonStandardizedPartitionCode,
    string                    catalogName,
    string                    schemaName,
    string                    tableName,
    string                    indexName,
    bool                      failIfNotFound
  )
  {
    // Same gate as CreateIndex: without index support, no lookup or DDL is attempted.
    if (!SupportsIndexStatements)
    {
      return ( ActionResultStatus.Incapable, -1L );
    }

    var ( standardizedSchema, standardizedTableName, standardizedIndexName, escapedTableName, escapedIndexName ) = GetStandardizedNames(owner, executionOptions, sqlExecutionStep, schemaName, tableName, indexName);

    // The mirror case of CreateIndex: a drop only proceeds when the find statement reports at
    // least one matching index.
    if (!IndexExists(owner, executionOptions, sqlExecutionStep, standardizedSchema, standardizedTableName, standardizedIndexName))
    {
      if (failIfNotFound)
      {
        throw new ValidationException(owner, executionOptions, "itgenase632", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase632_user_message_par2"), indexName, tableName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase632_hint"), null, indexName);
      }

      // A missing index, when tolerated, answers success with count 0, meaning nothing was
      // dropped.
      return ( ActionResultStatus.Successful, 0 );
    }

    string sql = GetDropIndexSql(owner, executionOptions, escapedTableName, escapedIndexName);

    ActionResultStatus status =
      PassthroughSqlAction(
        owner
      , executionOptions
      , sqlExecutionStep
      , sql
      , null
      , standardizedTableName
      ).Item1;

    // Count 1 for a dropped index and -1 for a driver failure.
    return ( status, status.IsSuccessState() ? 1 : -1 );
  }

  /// <summary>
  /// Adds a column of <paramref name="column"/> to <paramref name="tableName"/>, unless that is already present.
  /// </summary>
  public virtual ActionResultStatus EnsureColumnExists(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    string                      catalogName,
    string                      schemaName,
    string                      tableName,
    ColumnSpecification         column,
    SqlExecutionStep            sqlExecutionStep
  )
  {
    // The base cannot add columns and answers Incapable; providers override this with their
    // dialect's statement.
    return ActionResultStatus.Incapable;
  }

  /// <summary>
  /// Drops an object, if present.
  /// </summary>
  public virtual ActionResultStatus EnsureTableDropped(
    GlobalState                 owner
  , ExecutionOptions            executionOptions
  , string                      catalogName
  , string                      schemaName
  , string                      tableName
  , SqlExecutionStep            sqlExecutionStep
  )
  {
    // DropTable and DropPartlyCreatedTable both rely on this method, so in the base they also end
    // up with Incapable.
    return ActionResultStatus.Incapable;
  }

  /// <summary>
  /// Drops an object, if present.
  /// </summary>
  public virtual ActionResultStatus EnsureViewDropped(
    GlobalState                 owner
  , ExecutionOptions            executionOptions
  , string                      catalogName
  , string                      schemaName
  , string                      nonStandardizedViewName
  , SqlExecutionStep            sqlExecutionStep
  )
  {
    // Answers Incapable in the base; providers that can drop views override it.
    return ActionResultStatus.Incapable;
  }

  /// <summary>
  /// Answers Incapable in the base; the names arrive unstandardized, so an override has to
  /// standardize them itself.
  /// </summary>
  public  virtual ActionResultStatus
    EnsureColumnDropped(
      GlobalState               owner
    , ExecutionOptions          executionOptions
    , string                    nonStandardizedPartitionCode
    , string                    nonStandardizedCatalogName
    , string                    nonStandardizedSchemaName
    , string                    nonStandardizedTableName
    , string                    nonStandardizedColumnName
    , SqlExecutionStep          sqlExecutionStep
    )
  {
    return ActionResultStatus.Incapable;
  }

  /// <summary>
  /// Retrieves the context information of the last failed SQL interaction.
  /// </summary>
  /// <param name="owner">Caller.</param>
  /// <param name="executionOptions">Execution options for where-applicable.</param>
  /// <param name="pooledConnection">Provider specific database connection. Is internally obtained from a connection pool.</param>
  /// <param name="sqlExecutionStep">Step in the SQL execution plan.</param>
  /// <param name="validationName">Name of the validation used in the SQL interaction causing the
  /// issue. </param>
  /// <param name="errorMessage">Message of the issue, including what went wrong and
  /// what the caller could do to fix it (in a second sentence).</param>
  /// <param name="kindRequest">Kind of supplied data.</param>
  /// <param name="stackTrace">Call stack stack trace of the underlying issue, which may be useful during analysis.</param>
  /// <param name="naturalKey">Unique position of the leading to the issue.</param>
  public void
    GetLastError(
      GlobalState               owner
    , ExecutionOptions          executionOptions
    , Connection                pooledConnection
    , SqlExecutionStep          sqlExecutionStep
    , out string                validationName
    , out string                errorMessage
    , out string                kindRequest
    , out string                stackTrace
    , out string                naturalKey
    )
  {
    // The statement depends on the manager, and an empty or null statement means this platform
    // offers no last-error lookup.
    string sql = Manager.GetLastErrorStatement(owner, executionOptions, sqlExecutionStep);

    if (!string.IsNullOrEmpty(sql))
    {
      // The result set is read through the given pooled connection under the label
      // LastErrorStatement.
      ResultSet rs =
        RetrieveSimpleResultSet(
          owner
        , executionOptions
        , sqlExecutionStep
        , pooledConnection
        , sql
        , null
        , "LastErrorStatement")
        ;

      // At least eight columns and at least one row are required; otherwise all outputs are null.
      // Only positions 1 through 5 of the first row are read.
      if    (rs     ?.Fields?.Count >= 8
          && rs      != null)
      {
        if (rs.Data?.Count > 0)
        {
          ISparseArray row = rs.Data[0];

          // Each column goes through ConvertToString, so the outputs are strings whatever the
          // driver's column types are.
          validationName        = DataBasicUtility.ConvertToString(owner, executionOptions, row[1]);
          errorMessage          = DataBasicUtility.ConvertToString(owner, executionOptions, row[2]);
          kindRequest           = DataBasicUtility.ConvertToString(owner, executionOptions, row[3]);
          stackTrace            = DataBasicUtility.ConvertToString(owner, executionOptions, row[4]);
          naturalKey            = DataBasicUtility.ConvertToString(owner, executionOptions, row[5]);

          return;
        }
      }

      // Out parameters must be assigned on every path, so a result set of the wrong shape or with
      // no rows still sets all five to null.
      validationName        = null;
      errorMessage          = null;
      kindRequest           = null;
      stackTrace            = null;
      naturalKey            = null;

      return;
    }

    {
      // No last-error statement is available: every output is null, and no SQL is run.
      validationName        = null;
      errorMessage          = null;
      kindRequest           = null;
      stackTrace            = null;
      naturalKey            = null;

      return;
    }
  }

  /// <summary>
  /// The attribute tells nullable analysis that a non-null command always yields a non-null text.
  /// </summary>
  [return: NotNullIfNotNull(nameof(nativeDbCommand))]
  protected string GetDbCommandContents(
    GlobalState       owner
  , ExecutionOptions  executionOptions
  , IDbCommand        nativeDbCommand
  )
  {
    if (nativeDbCommand == null)
    {
      return null;
    }

    // The capacity is the command text length plus room for the fixed header and timeout lines, so
    // typical output fits without the builder growing.
    StringBuilder s = new StringBuilder((nativeDbCommand.CommandText?.Length ?? 0) + 96);

    // The text begins with a line break so it can be appended to a log message. A command select 1
    // with timeout 30 gives the header line, "Command: select 1" and "Timeout: 30 sec".
    s.AppendLine();
    s.Append("*** ");
    s.Append("Database command");
    s.Append(" ***");
    s.AppendLine();

    string command = nativeDbCommand.CommandText;

    // The Command line is omitted when the text is null or empty, while the Timeout line is always
    // written.
    if (!string.IsNullOrEmpty(command))
    {
      s.Append("Command: ");
      s.AppendLine(command);
    }

    int timeout = nativeDbCommand.CommandTimeout;

    s.Append("Timeout: ");
    s.Append(timeout);
    s.AppendLine(" sec");

    return
      s.ToString();
  }

  /// <summary>
  /// Adapts a void action to the generic overload by returning null from it. It passes its own
  /// caller name and line explicitly, so the logged origin is this method's caller and not this
  /// wrapper.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  protected void ExecuteWithRetry(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , Connection pooledConnection
  , ConnectionContext context
  , Action<Connection> action
  , int maxAttempts = 2
  , long sleepOnRetryMs = 100
  , [CallerMemberName] string originMethod = null
  , [CallerLineNumber] int? originLineNumber = null)
  {
    ExecuteWithRetry<object>(owner,
      executionOptions,
      sqlExecutionStep,
      pooledConnection,
      context,
      w => { action(w); return null; },
      maxAttempts,
      sleepOnRetryMs,
      originMethod,
      originLineNumber
    );
  }

  /// <summary>
  /// Runs action on a pooled connection, repeating it up to maxAttempts times for failures that
  /// MustRetry accepts. A maxAttempts of 1 or less means a single attempt, since the first failure
  /// already meets the limit.
  /// </summary>
  protected T ExecuteWithRetry<T>(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , Connection pooledConnection
  , ConnectionContext context
  , Func<Connection, T> action
  , int maxAttempts = 2
  , long sleepOnRetryMs = 100
  , [CallerMemberName] string originMethod = null
  , [CallerLineNumber] int? originLineNumber = null
  )
  {
    int attempt = 1;
    // Kept outside the loop so the id of the last connection tried can be attached to an escaping
    // exception.
    int lastConnectionId = 0;

    try
    {
      while (true)
      {
        // Marks whether this attempt acquired the connection itself. Only such a connection is
        // released in the finally below; one supplied by the caller stays with the caller.
        bool released = false;

        try
        {
          try
          {
            // The context is created once, on first use, from the user log-on code, the data
            // container alias and the call origin, and is then reused for every attempt.
            context ??= new ConnectionContext(GetUserLogOnCode(owner, executionOptions), DataContainerAlias, originMethod, originLineNumber ?? 0);

            if (pooledConnection == null)
            {
              pooledConnection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, context);
              // After release the variable is cleared, so each retry acquires a new connection
              // from the pool.
              released = true;
            }

            lastConnectionId = pooledConnection.Id;

            if (GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection) == null)
            {
              // Thrown inside the attempt, so it takes the same path as a driver failure and can
              // be retried.
              throw new DraritixSystemException(owner, executionOptions, "itgenase313", "Database connection is null.");
            }

            // Each attempt counts as an API call on the execution step, so a retried statement is
            // counted more than once.
            sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

            return action(pooledConnection);
          }
          catch (Exception e)
          {
            // A null connection means the acquisition itself failed. No retry is attempted then.
            if (pooledConnection == null)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Exception during attempt #{attempt:N0} of opening connection with ID #{pooledConnection?.Id:N0}. Unsupported connection. Throwing. Exception was: {e}", "itgenase464", LoggingLevel.Warning, tag: attempt);

              throw;
            }
            else if (attempt >= maxAttempts)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Exception during attempt #{attempt:N0} of opening connection with ID #{pooledConnection.Id:N0}. Out of retries. Throwing. Exception was: {e}", "itgenase364", LoggingLevel.Warning, tag: attempt);

              throw;
            }
            else
            {
              // The id is captured before MustRetry, which takes the connection by reference and
              // may change it.
              int? id = pooledConnection.Id;

              // The outer exception is checked first and the inner exception only when the outer
              // one is rejected. Either check accepting means retry, and altEx holds the answer of
              // the last check that ran.
              bool retry = MustRetry(owner, executionOptions, sqlExecutionStep, ref pooledConnection, e, "itgenase519", out var altEx)
                           ||
                           (e.InnerException != null && MustRetry(owner, executionOptions, sqlExecutionStep, ref pooledConnection, e.InnerException, "itgenase520", out altEx));

              if (retry)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Exception during attempt #{attempt:N0} of opening connection with ID #{id:N0}. Retrying. Exception was: {e}", "itgenase366", LoggingLevel.Warning, tag: attempt);

                // Waits, by default 100 ms, before the retry; zero or a negative value retries at
                // once.
                if (sleepOnRetryMs > 0)
                {
                  ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, sleepOnRetryMs, "itgenase443", "retry SQL statement", null, null, attempt);
                }

                DraritixTrace.WriteLine(owner, executionOptions, "Database connection lost during execution.", "itgenase205", LoggingLevel.Warning);

                // The log-on is restored on the connection before the next attempt. If that fails,
                // the original exception is rethrown instead of retrying.
                if (!RecoverLogOn(owner, executionOptions, sqlExecutionStep, pooledConnection))
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Exception occurred during database execution. Error: {e}", "itgenase207", LoggingLevel.Warning);

                  throw;
                }
              }
              else
              {
                // When MustRetry answers the same exception, a bare rethrow keeps its original
                // stack trace; otherwise the alternative exception it chose is thrown.
                if (e == altEx)
                {
                  throw;
                }

                throw altEx;
              }
            }
          }
        }
        finally
        {
          // Runs after every attempt, whether it succeeded, failed or is about to be retried. A
          // connection acquired here therefore never outlives its attempt.
          if (released && pooledConnection != null)
          {
            ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);
            pooledConnection = null;
          }
        }

        // Reached only when a retry was chosen; success returns and every other case throws.
        attempt++;
      }
    }
    catch (Exception e)
    {
      // Attempt number, limits, connection id, call origin and context are attached to whatever
      // escapes the loop, including the final failure after the last attempt.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-attempt",                    attempt, false);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-attempt-max",                maxAttempts, false);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-attempt-sleep-ms",           sleepOnRetryMs, false);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-last-connection-id",         lastConnectionId, false);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-origin-method",              originMethod, false);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-origin-line-number",         originLineNumber, false);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-connection-context",         context?.ToString(), false);

      // For a connection acquired here, the finally has already released it and cleared the
      // variable, so only a caller-supplied connection is passed at this point.
      AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, pooledConnection, e);

      // A bare rethrow keeps the stack trace of the failing attempt while carrying the added data.
      throw;
    }
  }
}
