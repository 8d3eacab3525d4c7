/*
 * Adds Oracle-specific behaviour to OracleProvider. It drains dbms_output, decides whether a
 * failed statement is retried, and enriches or translates exceptions. It reads session facts such
 * as language, container identifier, version and UTC offset through small queries, and answers
 * dialect questions. It also creates a table with its sequence, before-insert trigger, columns and
 * indexes. Most members override hooks of AnsiSqlProviderBaseAutoResolve and hand dialect details
 * to OracleProviderUtility and error recognition to OracleErrorUtility. EnsureTableExists runs its
 * DDL through PassthroughSqlAction in a fixed order (core objects, then columns, then indexes) and
 * stops at the first non-success result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Oracle;

namespace Draritix.Data.Windows.Providers.Oracle
{
  /// <summary>
  /// Provides Oracle access through native SQL.
  /// </summary>
  public partial class OracleProvider : AnsiSqlProviderBaseAutoResolve
  {
    /// <summary>
    /// Copies pending dbms_output lines of the session into the manager's output. Any failure,
    /// including one rethrown from the inner block, ends in the outer catch and is only logged as a
    /// warning, so draining never throws to the caller.
    /// </summary>
    protected override void DrainDbmsOutput(Draritix.Basics.GlobalState owner,
                                            Draritix.Basics.ExecutionOptions executionOptions,
                                            System.Data.Common.DbConnection sqlConnection)
    {
      // A connection that is not open has no session to read from, so nothing is drained and
      // nothing is logged.
      if (sqlConnection.State != System.Data.ConnectionState.Open)
      {
        return;
      }

      try
      {
        // Taken once, before reading, so every drained line carries the same timestamp.
        var now = DateTime.UtcNow;

        // galvodor records this read as a session I/O step; it is completed with failure in the
        // catch or with success after the loop, never both.
        using (var galvodor = BeginSessionIO(owner, executionOptions, null, "READ", "dbms_output.get_lines", null, null, "Drain dbms_output", null, null, null))
        {
          try
          {
            foreach (var line in EnumerateSessionScript(sqlConnection))
            {
              Manager.WriteLineToDbmsOutput(owner, executionOptions, null, line, now);
            }
          }
          catch (Exception ex)
          {
            // Marks the I/O step as failed with all messages of the exception and its message
            // code, with itgenora805 as fallback, then rethrows to the outer catch.
            galvodor.Complete(owner, executionOptions, false, ex.GetAllMessages(owner, executionOptions, false), ex.GetMessageCode(owner, executionOptions, "itgenora805"));

            throw;
          }

          galvodor.Complete(owner, executionOptions, true);
        }
      }
      catch (Exception e)
      {
        // The exception is logged as a warning and not rethrown, so a failing drain never reaches
        // the caller.
        DraritixTrace.WriteLine(owner, executionOptions, string.Format("Ignore exception while draining dbms_output: {0}", e), "itgenora805", loggingLevel: LoggingLevel.Warning);
      }
    }

    /// <summary>
    /// Walks the InnerException chain recursively and returns true as soon as any message in it
    /// indicates a lost connection. For example, a wrapper with a generic message whose inner
    /// exception reports the loss yields true; a chain that ends without a match yields false.
    /// </summary>
    private static bool IsConnectionLossException(Exception e)
    {
      if (OracleErrorUtility.MessageIndicatesConnectionLoss(e.Message))
      {
        return true;
      }

      return e.InnerException != null && IsConnectionLossException(e.InnerException);
    }

    /// <summary>
    /// The checks run in a fixed order and the first match decides. Logon recovery retries, a
    /// partially installed database never retries, a lost connection retries, and everything else
    /// goes to the base class. convertedException is the exception the caller should surface.
    /// </summary>
    protected override bool MustRetryOnException(Draritix.Basics.GlobalState owner,
                                                 Draritix.Basics.ExecutionOptions executionOptions,
                                                 Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                                 ref Connection connection,
                                                 Exception ex,
                                                 string defaultMessageCode,
                                                 out Exception convertedException)
    {
      if (MustRetryToRecoverApplicationLogOn(owner, executionOptions, connection, ex))
      {
        convertedException = ex;
        return true;
      }

      // A partially installed database is not retried. Only the four applications listed below get
      // the raw exception; any other application gets a DraritixSqlException with code itgenora003
      // and a translated message, wrapping the original.
      if (OracleErrorUtility.MessageIndicatesPartiallyInstalledDatabase(ex.Message))
      {
        if (!ReferenceEquals(Application.GetMyApp(owner, executionOptions), Application.DraritixProducerQueryTool) &&
            !ReferenceEquals(Application.GetMyApp(owner, executionOptions), Application.DraritixProducerDataLoader) &&
            !ReferenceEquals(Application.GetMyApp(owner, executionOptions), Application.ObtaRelHubWindows) &&
            !ReferenceEquals(Application.GetMyApp(owner, executionOptions), Application.ObtaRelHubCore))
        {
          convertedException = new DraritixSqlException(owner,
                                                         executionOptions,
                                                         "itgenora003",
                                                         Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_ora003_msg"),
                                                         innerException: ex);

          return false;
        }

        // The listed applications receive ex unchanged, still without a retry.
        convertedException = ex;
        return false;
      }

      // Checked after the partial-install case, so a message that matches both is not retried.
      if (IsConnectionLossException(ex))
      {
        convertedException = ex;
        return true;
      }

      // No Oracle-specific case applied, so the base class decides and sets convertedException.
      return base.MustRetryOnException(owner, executionOptions, sqlExecutionStep, ref connection, ex, defaultMessageCode, out convertedException);
    }

    public override ValueTuple<string, ParameterList, string>? BuildPassthroughPagedStatement(Draritix.Basics.GlobalState owner,
                                                                                              Draritix.Basics.ExecutionOptions executionOptions,
                                                                                              string sqlStatement,
                                                                                              long startIndex,
                                                                                              long maxRowCount)
    {
      // Delegates entirely to OracleProviderUtility, handing over this provider's
      // SqlPrefixParameter together with the statement and the paging window.
      return OracleProviderUtility.BuildPassthroughPagedStatement(owner, executionOptions, SqlPrefixParameter, sqlStatement, startIndex, maxRowCount);
    }

    /// <summary>
    /// After the base properties, adds Oracle exception details and native connection facts to
    /// ex.Data. Failures while collecting them are recorded in ex.Data and the trace instead of
    /// being thrown, so the exception being handled is not replaced.
    /// </summary>
    protected override void AddProviderPropertiesToException(Draritix.Basics.GlobalState owner,
                                                             Draritix.Basics.ExecutionOptions executionOptions,
                                                             Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                                             Draritix.Basics.ExecutionStatistics executionStatistics,
                                                             IConnection connection,
                                                             Exception ex)
    {
      base.AddProviderPropertiesToException(owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            executionStatistics,
                                            connection,
                                            ex);

      // The type is matched by full name for both the unmanaged and the managed Oracle client, so
      // no compile-time reference to either client assembly is needed; its properties are then
      // read dynamically.
      if (ex.GetType().FullName == "Oracle.DataAccess.Client.OracleException" ||
          ex.GetType().FullName == "Oracle.ManagedDataAccess.Client.OracleException")
      {
        DraritixTrace.WriteLine(owner,
                                 executionOptions,
                                 "Process OracleException as dynamic.",
                                 "itgenora118",
                                 loggingLevel: LoggingLevel.Debug);

        try
        {
          OracleErrorUtility.AddDynamicOracleExceptionProperties(owner, executionOptions, ex);
        }
        catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException rbe)
        {
          // A member missing on the dynamic object surfaces as RuntimeBinderException. Its message
          // is stored under a dedicated key, so the gap stays visible on the exception.
          DraritixTrace.WriteLine(owner,
                                   executionOptions,
                                   "Dynamic OracleException failed on " + rbe.Message,
                                   "itgenora119",
                                   loggingLevel: LoggingLevel.Warning);

          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-exception-during-adding-properties", rbe.Message);
        }
      }

      // With a null connection only the exception-level properties above are added.
      if (connection != null)
      {
        IDbConnection nativeConnection = connection.GetNativeDatabaseConnection(owner,
                                                                                executionOptions,
                                                                                sqlExecutionStep);

        try
        {
          // Timeout and state are always recorded, but the database name is read only while the
          // connection is open.
          if (nativeConnection != null)
          {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-connection-timeout", nativeConnection.ConnectionTimeout);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-connection-state", nativeConnection.State);

            if (nativeConnection.State == System.Data.ConnectionState.Open)
            {
              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-connection-database", nativeConnection.Database);
            }
          }
        }
        catch (Exception e)
        {
          // Any failure while reading the native connection is traced at debug level only.
          DraritixTrace.WriteLine(owner,
                                   executionOptions,
                                   string.Format("Silently ignored exception during determination of user-friendly exception: {0}", e),
                                   "itgenora120",
                                   loggingLevel: LoggingLevel.Debug);

          // Do not loose the exception while dealing with the exception handler.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-add-properties-error", e.ToString());
        }
      }
    }

    /// <summary>
    /// Gets an exception from given exception, specialized for the disconnected case.
    /// </summary>
    protected override Exception GetDisconnectedException(Draritix.Basics.GlobalState owner,
                                                          Draritix.Basics.ExecutionOptions executionOptions,
                                                          Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                                          Exception ex)
    {
      // Adds provider properties to ex before mapping, so any wrapper returned below carries them
      // through its inner exception.
      AddProviderPropertiesToException(owner,
                                       executionOptions,
                                       sqlExecutionStep,
                                       null,
                                       ex);

      // A message starting with ORA-01017 becomes a validation error with the translated
      // wrong-user-or-password text and code itgenora004.
      if (ex.Message.StartsWith("ORA-01017"))
      {
        return new ValidationException(owner,
                                       executionOptions,
                                       "itgenora004",
                                       Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_incorrect_user_pwd"),
                                       innerException: ex);
      }

      // An ArgumentException is reported as the Oracle client not being installed. The translated
      // message is filled with ProviderInvariantName, or "(no provider name)" when DataContainer
      // is null, and with "OracleManaged".
      if (ex is ArgumentException)
      {
        return new ValidationException(owner,
                                       executionOptions,
                                       "itgenora005",
                                       StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oracle_not_installed_par2"),
                                                                  DataContainer == null
                                                                    ? "(no provider name)"
                                                                    : ProviderInvariantName
                                                                  , "OracleManaged"),
                                       innerException: ex
                                      );
      }

      // Any other exception keeps the base class mapping.
      return base.GetDisconnectedException(owner, executionOptions, sqlExecutionStep, ex);
    }

    /// <summary>
    /// Gets the user language.
    /// </summary>
    /// <returns>Two character ISO 639-1 language code.</returns>
    protected override string GetUserLanguage(Draritix.Basics.GlobalState owner,
                                              Draritix.Basics.ExecutionOptions executionOptions,
                                              Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                              Connection connection)
    {
      // Maps the session's NLS_LANGUAGE name to a two-letter code. Any name not listed, such as
      // AMERICAN, falls back to "en"; NORWEGIAN maps to "nb".
      switch (RetrieveSimpleScalar(owner,
                                   executionOptions,
                                   sqlExecutionStep,
                                   connection,
                                   "select /* itgenora077 */ value from nls_session_parameters where parameter = 'NLS_LANGUAGE'",
                                   null,
                                   "nls_session_parameters")
               .ConvertToString(owner,
                                executionOptions))
      {
        case "GERMAN":
          return "de";
        case "DANISH":
          return "da";
        case "FINNISH":
          return "fi";
        case "SWEDISH":
          return "sv";
        case "JAPANESE":
          return "ja";
        case "NORWEGIAN":
          return "nb";
        case "FRENCH":
          return "fr";
        case "SPANISH":
          return "es";
        case "ITALIAN":
          return "it";
        case "DUTCH":
          return "nl";
        case "PORTUGUESE":
          return "pt";
        case "RUSSIAN":
          return "ru";
        case "POLISH":
          return "pl";
        case "KOREAN":
          return "ko";
        case "CZECH":
          return "cs";
        default:
          return "en";
      }
    }

    /// <summary>
    /// Gets the data container identifier.
    /// </summary>
    protected override string GetDataContainerId(Draritix.Basics.GlobalState owner,
                                                 Draritix.Basics.ExecutionOptions executionOptions,
                                                 Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                                 Connection connection)
    {
      // Builds a value of the form fenladex-host-uniquename-username, with the host cut to 250
      // characters. For example, host dbsrv01, unique name ORCL and user APP give
      // fenladex-dbsrv01-ORCL-APP. user_users holds the single row of the connected user.
      return RetrieveSimpleScalar(owner,
                                  executionOptions,
                                  sqlExecutionStep,
                                  connection,
                                  "select /* itgenora078 */ 'fenladex-' || coalesce(substr(sys_context ('USERENV', 'SERVER_HOST'), 1, 250), '') || '-' || coalesce(sys_context('USERENV', 'DB_UNIQUE_NAME'), '') || '-' || usr.username from user_users usr",
                                  null,
                                  "user_users")
               .ConvertToString(owner,
                                executionOptions);
    }

    /// <summary>
    /// Gets the database version.
    /// </summary>
    protected override string GetDatabaseVersion(Draritix.Basics.GlobalState owner,
                                                 Draritix.Basics.ExecutionOptions executionOptions,
                                                 Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                                 Connection connection)
    {
      // rownum <= 1 limits the result to the first banner row of v$version.
      var rs = RetrieveSimpleResultSet(owner,
                                       executionOptions,
                                       sqlExecutionStep,
                                       connection,
                                       "select /* itgenora079 */ banner from v$version where rownum <= 1",
                                       null,
                                       "v$version");

      // A null result set or null data yields an empty string instead of an exception.
      if ((rs == null) || (rs.Data == null))
      {
        return String.Empty;
      }

      // The capacity assumes about 32 characters per row. Rows are joined with ", ", so the single
      // row expected here yields its banner without a separator.
      var sb = new StringBuilder(rs.Data.Count * 32);
      int colIdx = 0;

      foreach (var row in rs.Data)
      {
        sb.AppendSeparated(row[colIdx].ConvertToString(owner, executionOptions), ", ");
      }

      return sb.ToString();
    }

    /// <summary>
    /// Gets the database version number.
    /// </summary>
    protected override String GetDatabaseVersionNumber(Draritix.Basics.GlobalState owner,
                                                       Draritix.Basics.ExecutionOptions executionOptions,
                                                       Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                                       Connection connection)
    {
      // The regular expression keeps the digits and dots after " Release ". A banner containing
      // Release 19.0.0.0.0 - Production gives 19.0.0.0.0; a banner without that part is returned
      // unchanged by regexp_replace. The doubled backslash in the C# literal becomes \1 in the
      // SQL.
      var rs = RetrieveSimpleResultSet(owner,
                                       executionOptions,
                                       sqlExecutionStep,
                                       connection,
                                       "select /* itgenora080 */ regexp_replace(banner, '.* Release ([0-9.]*).*', '\\1') from v$version where rownum <= 1",
                                       null,
                                       "v$version");

      // Reads the first cell of the first row directly, without the null checks used in
      // GetDatabaseVersion.
      return (rs.Data[0][0]).ConvertToString(owner,
                                             executionOptions);
    }

    /// <summary>
    /// Gets offset in seconds of UTC for this data container.
    /// </summary>
    protected override int GetSessionTimeUtcOffsetSeconds(Draritix.Basics.GlobalState owner,
                                                          Draritix.Basics.ExecutionOptions executionOptions,
                                                          Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                                          Connection connection)
    {
      // Casting both timestamps to date drops fractional seconds and time zones, so their
      // difference is a fraction of a day; multiplying by 86400 turns it into seconds. A session
      // zone of +02:00 gives 2/24 day, i.e. 7200, and -05:00 gives -18000.
      var rs = RetrieveSimpleResultSet(owner,
                                       executionOptions,
                                       sqlExecutionStep,
                                       connection,
                                       "select /* itgenora105 */ (cast(systimestamp at time zone sessiontimezone as date) - cast(systimestamp at time zone 'UTC' as date))*86400 from dual",
                                       null,
                                       "tz");

      // A null value converts to an offset of 0.
      return rs.Data[0][0].ConvertToInt32(owner,
                                          executionOptions) ?? 0;
    }

    public override int GetSqlIdentifierMaximumLength(Draritix.Basics.GlobalState owner,
                                                      Draritix.Basics.ExecutionOptions executionOptions)
    {
      // Passes GetDataBaseVersionNumber1, GetDataBaseVersionNumber2 and SqlIdentifierMaximumLength
      // to OracleProviderUtility, so the limit follows the connected database version.
      return OracleProviderUtility.GetSqlIdentifierMaximumLength(GetDataBaseVersionNumber1(owner, executionOptions), GetDataBaseVersionNumber2(owner, executionOptions), SqlIdentifierMaximumLength);
    }

    public override ICollection<char> GetLegalSqlCharacters(Draritix.Basics.GlobalState owner,
                                                             Draritix.Basics.ExecutionOptions executionOptions)
    {
      return OracleProviderUtility.LEGAL_SQL_CHARACTERS;
    }

    public override ICollection<char> GetLegalSqlFirstCharacters(Draritix.Basics.GlobalState owner,
                                                                  Draritix.Basics.ExecutionOptions executionOptions)
    {
      return OracleProviderUtility.LEGAL_SQL_FIRST_CHARACTERS;
    }

    /// <summary>
    /// Qualified names for this provider are built without a catalog part.
    /// </summary>
    public override bool IsCatalogUsedInFullQualifiedName => false;

    protected override HashSet<string> GetReservedWordsInternal(Draritix.Basics.GlobalState owner,
                                                                Draritix.Basics.ExecutionOptions executionOptions,
                                                                Draritix.Basics.SqlExecutionStep sqlExecutionStep)
    {
      // The base class's reserved words are handed to OracleProviderUtility, which returns the set
      // used for Oracle.
      return OracleProviderUtility.GetReservedWords(base.GetReservedWordsInternal(owner,
                                                                                  executionOptions,
                                                                                  sqlExecutionStep));
    }

    /// <summary>
    /// Check for a possible 'select fields'-issue in producer code.
    /// </summary>
    public override void CheckPossibleSelectFieldsIssue(Draritix.Basics.GlobalState owner,
                                                        Draritix.Basics.ExecutionOptions executionOptions,
                                                        String sqlNow,
                                                        String sqlPrevious)
    {
      // Only consecutive identical statements are considered; LastActionSqlIdenticalCount supplies
      // the repeat count shown in the warning.
      if (sqlNow == sqlPrevious)
      {
        // The warning is suppressed only when the statement contains both "select " and " from
        // sys.dual"; a null statement, or one lacking either fragment, is reported.
        if ((sqlNow == null) ||
            (
              !sqlNow.Contains("select ") ||
              !sqlNow.Contains(" from sys.dual"))
           )
        {
          DraritixTrace.WriteLine(owner,
                                   executionOptions,
                                   string.Format("Query executed identical statements already {0:N0} times in a row previously. Possible 'select fields' issue with query: {1}", LastActionSqlIdenticalCount, sqlNow),
                                   "itgenora121",
                                   lngCount: LastActionSqlIdenticalCount,
                                   loggingLevel: LoggingLevel.Warning);
        }
      }
    }

    public override bool Supports(Draritix.Basics.GlobalState owner,
                                  Draritix.Basics.ExecutionOptions executionOptions,
                                  Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                  String function)
    {
      // Tri-state answer: true or false is final, while null means OracleProviderUtility has no
      // answer and the base class decides.
      bool? b = OracleProviderUtility.Supports(function);

      if (b == null)
      {
        return base.Supports(owner, executionOptions, sqlExecutionStep, function);
      }

      return b.Value;
    }

    public override String GetFormat(Draritix.Basics.GlobalState owner,
                                     Draritix.Basics.ExecutionOptions executionOptions,
                                     Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                     String function,
                                     params object[] arguments)
    {
      // ANSI_SQL_TO_CHARACTER becomes to_char. Without arguments the raw template with {0} is
      // returned; otherwise only the first argument is filled in and any further ones are ignored.
      if (function == "ANSI_SQL_TO_CHARACTER")
      {
        var format = "to_char({0})";

        if (arguments == null ||
            arguments.Length == 0)
        {
          return format;
        }

        return StringifyFormat.FormatSafe(format, arguments[0]);
      }

      return base.GetFormat(owner, executionOptions, sqlExecutionStep, function, arguments);
    }

    /// <summary>
    /// Creates missing objects for a table specification and adds its columns and indexes, all
    /// inside a per-table lock. A non-success result of any SQL step is returned at once.
    /// Exceptions thrown from the name computation onwards are wrapped in a ValidationException
    /// with code itgenora031.
    /// </summary>
    public override ActionResultStatus EnsureTableExists(Draritix.Basics.GlobalState owner,
                                                         Draritix.Basics.ExecutionOptions executionOptions,
                                                         Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                                         string nonStandardizedPartitionCode,
                                                         TableSpecification tableSpecification,
                                                         int preferredSqlDdlPerBatch)
    {
      // These argument checks and the Check call below run outside the try, so their exceptions
      // reach the caller unwrapped.
      if (tableSpecification == null)
      {
        throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgenora029", "Table missing.");
      }

      if (preferredSqlDdlPerBatch < 1)
      {
        throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgenora030", "Maximum SQL DDL pre batch must be a positive.", string.Format("Choose a value different from {0:N0}.", preferredSqlDdlPerBatch));
      }

      // Check because it is required to infer some derived database objects.
      tableSpecification.Check(owner, executionOptions, this);

      // Default an empty primary key column name.
      var primaryKeyColumnName = (tableSpecification.PrimaryKeyFieldName).IfNullOrEmpty("id");

      try
      {
        // Compute names of the additional objects.
        var sequenceName = tableSpecification.GetPreferredSequenceName(owner, executionOptions, GetSqlIdentifierMaximumLength(owner, executionOptions));
        // The prefix is truncated so that prefix plus suffix fits the identifier limit; with a
        // limit of 30 the prefix keeps at most 26 characters and the name ends in _ori.
        var triggerBeforeInsertSuffix = "_ori";
        var triggerBeforeInsertName = tableSpecification.GetRecommendedPrefixAdditionalObjects(owner, executionOptions).Truncate(GetSqlIdentifierMaximumLength(owner, executionOptions) - triggerBeforeInsertSuffix.Length) + triggerBeforeInsertSuffix;

        // And quote what's needed.
        var qualifiedTableName = GetStandardizedIdentifier(owner, executionOptions, tableSpecification.Name);
        var qualifiedPrimaryKeyColumnName = GetStandardizedIdentifier(owner, executionOptions, primaryKeyColumnName);
        var qualifiedSequenceName = GetStandardizedIdentifier(owner, executionOptions, sequenceName);
        var qualifiedTriggerBeforeInsertName = GetStandardizedIdentifier(owner, executionOptions, triggerBeforeInsertName);
        // Standardized names are the values bound to the dictionary queries, while escaped names
        // are spliced into the DDL text.
        var escapedQualifiedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, qualifiedTableName);
        var escapedQualifiedPrimaryKeyColumnName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, qualifiedPrimaryKeyColumnName);
        var escapedQualifiedSequenceName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, qualifiedSequenceName);
        var escapedQualifiedTriggerBeforeInsertName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, qualifiedTriggerBeforeInsertName);

        // Bound by name to the :p_ placeholders in the PL/SQL blocks; the index step may change
        // this list.
        var parameters =
          new ParameterList
          {
            { owner, executionOptions, "p_table_name"     , "string", qualifiedTableName },
            { owner, executionOptions, "p_sequence_name"  , "string", qualifiedSequenceName },
            { owner, executionOptions, "p_ori_trigger_name", "string", qualifiedTriggerBeforeInsertName }
          };

        // string.Intern yields one shared instance per table name, so concurrent calls in this
        // process for the same table run one at a time while different tables do not block each
        // other.
        lock (string.Intern("ddl" + qualifiedTableName))
        {
          var now = DateTime.UtcNow;
          // The timestamp and application name are written into the generated comments of the
          // block and of the trigger body.
          var dateStamp = now.ToString("yyyyMMddHHmmss");
          var app = Application.GetApplicationNameWithVersion(owner, executionOptions, false);

          var preferredPkConstraintName = tableSpecification.GetPreferredPkConstraintName(GetSqlIdentifierMaximumLength(owner, executionOptions));
          var qualifiedPrimaryKeyConstraintName = GetStandardizedIdentifier(owner, executionOptions, preferredPkConstraintName);
          var escapedQualifiedPrimaryKeyConstraintName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, qualifiedPrimaryKeyConstraintName);

          // The new table holds only the primary key column, a number(15,0); every other column is
          // added in the column step below.
          var sqlCreateTable = @"execute immediate 'create table " + escapedQualifiedTableName + @" (" + escapedQualifiedPrimaryKeyColumnName + @" number(15,0))'";

          // Inside the execute immediate literal, doubled quotes become single quotes, so the
          // stored comment text is Primary key.
          var sqlContextPrimaryKey = @"execute immediate 'comment on column " + escapedQualifiedTableName + "." + escapedQualifiedPrimaryKeyColumnName + @" is ''Primary key.'''";

          // Each line of the trigger source is joined with chr(13) || chr(10), giving CRLF line
          // breaks. chr(58) supplies the colon of :new, so the outer statement text carries no
          // :new token beside the real bind parameters. The trigger fills the primary key from the
          // sequence's nextval on every insert.
          var sqlBeforeInsertTrigger = @"execute immediate 'create or replace trigger " + escapedQualifiedTriggerBeforeInsertName + @"'
|| chr(13) || chr(10) || '  before insert on " + escapedQualifiedTableName + @"'
|| chr(13) || chr(10) || '  for each row'
|| chr(13) || chr(10) || 'begin'
|| chr(13) || chr(10) || '  --'
|| chr(13) || chr(10) || '  -- Generated by " + app + @" on " + dateStamp + @" (UTC).'
|| chr(13) || chr(10) || '  --'
|| chr(13) || chr(10) || '  select " + escapedQualifiedSequenceName + @".nextval'
|| chr(13) || chr(10) || '  into ' || chr(58) || 'new." + escapedQualifiedPrimaryKeyColumnName + @"'
|| chr(13) || chr(10) || '  from dual;'
|| chr(13) || chr(10) || 'end;'";

          // Numbering starts at 1 and steps by 1.
          var sqlCreateSequence = @"execute immediate 'create sequence " + escapedQualifiedSequenceName + @" start with 1 increment by 1 cache 10'";

          // Three sub-blocks each probe the data dictionary with select into, and no_data_found
          // means the object is missing and gets created. Rerunning the block therefore leaves
          // existing objects alone. The sequence and table are created before the trigger whose
          // body refers to both, and the trigger probe matches both table and trigger name.
          var sqlCreateTableConstructs = @"declare
  l_dummy  pls_integer;
begin
  --
  -- Generated by " + app + @" on " + dateStamp + @" (UTC).
  --
  -- Create primary key sequence if it doesn't exist yet.
  --
  begin
    select 1
    into   l_dummy
    from   user_sequences seq
    where  seq.sequence_name = :p_sequence_name
    ;
    --
    -- Sequence already exists.
    --
  exception
    when no_data_found
    then
      --
      -- Create sequence.
      --
      " + sqlCreateSequence + @";
  end;
  --
  -- Create table if it doesn't exist yet.
  --
  begin
    select 1
    into   l_dummy
    from   user_tables tbe
    where  tbe.table_name = :p_table_name
    ;
    --
    -- Table already exists.
    --
  exception
    when no_data_found
    then
      --
      -- Create table.
      --
      " + sqlCreateTable + @";
      " + sqlContextPrimaryKey + @";
  end;
  --
  -- Create trigger if it doesn't exist yet.
  --
  begin
    select 1
    into   l_dummy
    from   user_triggers trg
    where  trg.table_name   = :p_table_name
    and    trg.trigger_name = :p_ori_trigger_name
    ;
    --
    -- Trigger already exists.
    --
  exception
    when no_data_found
    then
      --
      -- Create trigger.
      --
      " + sqlBeforeInsertTrigger + @";
  end;
end;";

          // Execute SQL/DDL.
          var localResult = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlCreateTableConstructs, parameters, qualifiedTableName).Item1;

          // A failure here returns before any column or index is touched.
          if (!localResult.IsSuccessState())
          {
            return localResult;
          }

          // Counts columns, not statements, and is passed to GetColumnCreationStatements for each
          // column.
          int iActionOfBatch = 0;

          // Collects every column that appears in any index, without duplicates.
          var dctPreferredNullable = tableSpecification.Indexes != null
                                       ? new HashSet<string>(tableSpecification.Indexes.SelectMany(e => e.Columns).Distinct())
                                       : new HashSet<string>();

          if (tableSpecification.Columns != null)
          {
            // Any value other than 1 puts all column statements into one anonymous block run once.
            // Exactly 1 runs each statement on its own and stops at the first failure.
            var batchActions = (preferredSqlDdlPerBatch != 1);

            var sqlAddColumn = new StringBuilder(1024);

            if (batchActions)
            {
              // Opens the shared block and declares l_dummy and the three boolean locals in its
              // declare section.
              sqlAddColumn.AppendLine(@"
declare
  l_dummy                    pls_integer;
  l_column_missing           boolean;
  l_column_data_type_correct boolean;
  l_column_nullable_correct  boolean;
begin");
            }

            foreach (var cs in tableSpecification.Columns)
            {
              var isPrimaryKey = (tableSpecification.PrimaryKeyFieldName == cs.Name);
              var isIndexed = dctPreferredNullable.Contains(cs.Name);

              // The flag after iActionOfBatch is true only for columns that are neither the
              // primary key nor part of any index. The last argument is true when statements will
              // run one by one.
              var sqlsTypeAndNullable =
                GetColumnCreationStatements(owner, executionOptions, sqlExecutionStep, qualifiedTableName, cs, iActionOfBatch, (isPrimaryKey || isIndexed) == false, !batchActions);

              // Can be multiple lines: type in a different operation compared to nullable and/or properties.
              foreach (var sqlTypeAndNullable in sqlsTypeAndNullable)
              {
                if (!batchActions)
                {
                  // In one-by-one mode each statement runs immediately; success moves to the next
                  // statement, failure returns that result.
                  var lsAdd = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlTypeAndNullable, parameters, qualifiedTableName).Item1;

                  if (lsAdd.IsSuccessState())
                  {
                    continue;
                  }

                  return lsAdd;
                }

                // In batch mode statements are appended to the shared block, separated by a blank
                // line.
                sqlAddColumn.AppendLine(sqlTypeAndNullable);
                sqlAddColumn.AppendLine();
              }

              // Incremented once per column, after all of its statements.
              iActionOfBatch++;
            }

            if (batchActions)
            {
              sqlAddColumn.AppendLine(@"end;");
            }

            if (batchActions)
            {
              // The whole block with every column statement is executed in a single call.
              var lsPassthrough = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlAddColumn.ToString(), parameters, qualifiedTableName).Item1;

              if (!lsPassthrough.IsSuccessState())
              {
                return lsPassthrough;
              }
            }
          }

          if (tableSpecification.Indexes != null)
          {
            foreach (var ix in tableSpecification.Indexes)
            {
              var preferredName = ix.Name;

              // GetIndexExistenceScript receives parameters by ref and is evaluated before the
              // next argument, so PassthroughSqlAction gets the list as that call left it. The
              // label combines table and index name.
              var lsAddIx = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, GetIndexExistenceScript(owner, executionOptions, sqlExecutionStep, qualifiedTableName, ix, ref parameters), parameters, qualifiedTableName + "." + preferredName).Item1;

              if (lsAddIx.IsSuccessState())
              {
                // OK
              }
              else
              {
                return lsAddIx;
              }
            }
          }

          // Cached field information for the table is cleared after the DDL, before the validation
          // below.
          ClearFieldsCache(owner, executionOptions, sqlExecutionStep, qualifiedTableName);

          // Safety check that the table now matches the specification.
          ValidateTableSpecificationPresent(owner, executionOptions, sqlExecutionStep, tableSpecification);

          // Reached only when every SQL step returned a success state.
          return ActionResultStatus.Success;
        }
      }
      catch (Exception ex)
      {
        // Any exception from the steps above, including validation, is rethrown as a
        // ValidationException. It carries the translated message naming the table, the
        // specification's Context and the original as inner exception.
        throw new ValidationException(owner,
                                      executionOptions,
                                      "itgenora031",
                                      StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora031_user_message_par1"),
                                                                 tableSpecification.Name),
                                      null,
                                      null,
                                      tableSpecification.Context,
                                      ex);
      }
    }
  }
}
