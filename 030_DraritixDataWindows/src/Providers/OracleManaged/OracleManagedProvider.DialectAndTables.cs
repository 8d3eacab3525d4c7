/*
 * Holds the Oracle-specific parts of a database provider that uses the managed Oracle driver. It
 * enriches exceptions with Oracle error and connection details and maps a failed login to a
 * user-facing error. It reads session facts such as language, identity, version and UTC offset
 * through small queries. Identifier rules, reserved words and function support come from
 * OracleProviderUtility, with the base provider as fallback. It also creates tables (sequence,
 * table, insert trigger, columns, indexes) and drops them through anonymous PL/SQL blocks that
 * change nothing when the objects already exist or are already gone, with work on each table name
 * serialized through a lock on an interned string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers.Oracle;

using Oracle.ManagedDataAccess.Client;

using static Draritix.Basics.Helpers;


namespace Draritix.Data.Windows.Providers.OracleManaged;

/// <summary>
/// Oracle provider.
/// </summary>
public partial class OracleManagedProvider : AnsiSqlProviderBaseAutoResolve
{
    /// <summary>
    /// Adds provider specific properties to an exception.
    /// </summary>
    protected override void AddProviderPropertiesToException(GlobalState            owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
                                                           , ExecutionStatistics    executionStatistics
                                                           , IConnection connection, Exception          ex)
    {
        // Base properties are added first, and the Oracle-specific keys below are added on top in
        // the same Data dictionary of the exception being reported.
        base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, connection, ex);

        switch (ex)
        {
            // Only an OracleException yields driver details such as the error number and whether
            // the driver marks the error as recoverable; other exception types go straight to the
            // connection details below.
            case OracleException oraEx:
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Process OracleException.", "itgenora154", logLevel: LoggingLevel.Info);

                // Enrichment must not replace the exception being reported, so any failure while
                // reading these values is caught, traced as a warning and recorded under its own
                // key instead of being thrown.
                try
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-connection-tnsname", oraEx.DataSource    , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-error-number"      , oraEx.Number        , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-recoverable"        , oraEx.IsRecoverable , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-procedure"          , oraEx.Procedure     , false);

                    // Only the message code and the special description are kept from the
                    // utility's three-part result; the middle value is discarded.
                    var (errorCode, _, specialDescription) = OracleErrorUtility.GetMessageCode(owner, executionOptions, ex);

                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-message-code"     , errorCode          , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-kind-request"     , specialDescription, false);
                }
                catch (Exception exAddProps)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"OracleException failed on {exAddProps.Message}", "itgenora155", logLevel: LoggingLevel.Warning);

                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-exception-during-adding-properties", exAddProps.Message, false);
                }

                break;
            }
        }

        // Connection details are added for any exception type, but only when a connection is given
        // and its native object is an OracleConnection; a null connection adds none of these keys.
        if (connection != null && connection.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep) is OracleConnection ns)
        {
            try
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-connection-data-source"          , ns.DataSource                              , false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-connection-string"               , ns.ConnectionString                        , false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-connection-timeout"              , ns.ConnectionTimeout                       , false);

                // Server version, database, host, instance, service name and statement cache size
                // describe a live session, so they are read only while the connection is open; the
                // data source, connection string and timeout above are read in any state.
                if (ns.State == ConnectionState.Open)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-connection-serverversion"     , ns.ServerVersion                           , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-connection-database"          , ns.Database                                , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-connection-host-name"         , ns.HostName                                , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-connection-instance-name"     , ns.InstanceName                            , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-connection-service-name"      , ns.ServiceName                             , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-connection-statement-cache-size" , ns.StatementCacheSize                    , false);
                }
            }
            catch (Exception exAddProps)
            {
                // As in the Oracle block above, a failure here is traced and stored as text under
                // a separate key, so the caller still gets the original exception with whatever
                // keys were added before the failure.
                DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during determination of user-friendly exception: {exAddProps}", "itgenora156", logLevel: LoggingLevel.Info);

                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oraclemanaged-add-properties-error", exAddProps.ToString(), false);
            }
        }
    }

    /// <summary>
    /// Indien de verbinding verbroken is gaat proberen de (koppeling)fout te bepalen. 
    /// </summary>
    protected override Exception GetDisconnectedException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception ex)
    {
        // Details are attached before the exception is mapped, so they travel with it either as
        // the returned exception itself or as the inner exception of the ValidationException
        // below.
        AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

        // ORA-01017 is Oracle's invalid username/password error; it is matched as a prefix, so it
        // must start the message, and it becomes a ValidationException with a translated text and
        // the original as inner exception. Every other message goes to the base mapping.
        if (ex.Message.StartsWith("ORA-01017"))
        {
            return new ValidationException(owner, executionOptions, "itgenora007", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_incorrect_user_pwd"), innerException: ex);
        }

        return base.GetDisconnectedException(owner, executionOptions, sqlExecutionStep, ex);
    }

    /// <summary>
    /// Gets the user language.
    /// </summary>
    protected override string GetUserLanguage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        // The session's NLS_LANGUAGE is mapped to a two-letter language code by exact,
        // case-sensitive match; for example GERMAN gives "de". Any value not listed, such as
        // AMERICAN or ENGLISH, falls back to "en".
        return DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, connection, $"select /* itgenora093 */ value from nls_session_parameters where parameter = 'NLS_LANGUAGE'", null, "nls_session_parameters")) switch
        {
            "GERMAN" => "de",
            "FRENCH" => "fr",
            "DANISH" => "da",
            "SWEDISH" => "sv",
            "JAPANESE" => "ja",
            "NORWEGIAN" => "nb",
            "FINNISH" => "fi",
            "SPANISH" => "es",
            "ITALIAN" => "it",
            "DUTCH" => "nl",
            "PORTUGUESE" => "pt",
            "RUSSIAN" => "ru",
            "POLISH" => "pl",
            "KOREAN" => "ko",
            "CZECH" => "cs",
            _ => "en"
        };
    }

    /// <summary>
    /// Gets the database identifer or the empty string.
    /// </summary>
    protected override string GetDataContainerId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        // The identifier is "fenladex-<host>-<db unique name>-<user>". The host is cut to 250
        // characters, and missing context values become empty parts, so the dashes are always
        // present.
        return DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, connection, $"select /* itgenora094 */ 'fenladex-' || coalesce(substr(sys_context ('USERENV', 'SERVER_HOST'), 1, 250), '') || '-' || coalesce(sys_context('USERENV', 'DB_UNIQUE_NAME'), '') || '-' || usr.username from user_users usr", null, "user_users"));
    }

    /// <summary>
    /// Gets the database version or the empty string.
    /// </summary>
    protected override string GetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        // v$version can hold several banner rows; rownum <= 1 keeps only the first, so the joined
        // text holds at most one banner.
        var rs = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection, $"select /* itgenora095 */ banner from v$version where rownum <= 1", null, "v$version");

        // A missing result set or missing data gives the empty string rather than an exception.
        if (rs == null || rs.Data == null)
        {
            return string.Empty;
        }

        // The capacity is only a starting estimate of 32 characters per row; the builder grows as
        // needed.
        var sb = new StringBuilder(rs.Data.Count * 32);

        foreach (var row in rs.Data)
        {
            sb.AppendSeparated(DataBasicUtility.ConvertToString(owner, executionOptions, row[0]), ", ");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Gets the database version number or the empty string.
    /// </summary>
    protected override string GetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        // The regular expression keeps the dotted number after " Release "; the banner "Oracle
        // Database 19c Enterprise Edition Release 19.0.0.0.0 - Production" yields "19.0.0.0.0". A
        // banner without " Release " is left unchanged by regexp_replace. The C# escape "\\1"
        // sends the back-reference \1 to the database.
        var rs = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection, $"select /* itgenora096 */ regexp_replace(banner, '.* Release ([0-9.]*).*', '\\1') from v$version where rownum <= 1", null, "v$version");

        return DataBasicUtility.ConvertToString(owner, executionOptions, rs.Data[0][0]);
    }

    /// <summary>
    /// Gets the difference in seconds between UTC and the session time zone.
    /// </summary>
    protected override int GetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        // Subtracting two Oracle DATE values gives days, and multiplying by 86400 turns that into
        // seconds; the casts drop time zone and fractional seconds so only the offset differs. A
        // session zone of +02:00 gives 2/24 day, which is 7200, and a zone west of UTC gives a
        // negative value.
        var rs = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection, $"select /* itgenora106 */ (cast(systimestamp at time zone sessiontimezone as date) - cast(systimestamp at time zone 'UTC' as date))*86400 from dual", null, "tz");

        // A null value converts to a missing Int32 and is reported as an offset of 0.
        return DataUtility.ConvertToInt32(owner, executionOptions, rs.Data[0][0]).GetValueOrDefault();
    }

    /// <summary>
    /// Gets the maximum length of an (standardized) SQL identifier.
    /// </summary>
    public override int GetSqlIdentifierMaximumLength(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The limit depends on the server's major and minor version numbers, with the configured
        // SqlIdentifierMaximumLength passed in as well; EnsureTableExists uses it to size the
        // sequence and trigger names.
        return OracleProviderUtility.GetSqlIdentifierMaximumLength(GetDataBaseVersionNumber1(owner, executionOptions), GetDataBaseVersionNumber2(owner, executionOptions), SqlIdentifierMaximumLength);
    }

    /// <summary>
    /// Gets the legal SQL characters within a sql identifier.
    /// </summary>
    public override ICollection<char> GetLegalSqlCharacters(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The same shared character collection is returned on every call; owner and options are
        // not consulted.
        return OracleProviderUtility.LEGAL_SQL_CHARACTERS;
    }

    /// <summary>
    /// Gets the legal SQL characters for the first character of a sql identifier.
    /// </summary>
    public override ICollection<char> GetLegalSqlFirstCharacters(GlobalState owner, ExecutionOptions executionOptions)
    {
        // As with GetLegalSqlCharacters, one shared collection is returned regardless of the
        // arguments.
        return OracleProviderUtility.LEGAL_SQL_FIRST_CHARACTERS;
    }

    /// <summary>
    /// Effectief aanwezig in DDL e.d.?
    /// </summary>
    public override bool IsCatalogUsedInFullQualifiedName => false;

    /// <summary>
    /// Gets the case insensitive reserved words possibly defined in the underlying database.
    /// </summary>
    protected override HashSet<string> GetReservedWordsInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The base set is computed first and handed to the utility, which builds the Oracle set
        // from it.
        return OracleProviderUtility.GetReservedWords(base.GetReservedWordsInternal(owner, executionOptions, sqlExecutionStep));
    }


    /// <summary>
    /// Check for possible column issues on queries: identical SQL statements.
    /// </summary>
    public override void CheckPossibleSelectFieldsIssue(GlobalState owner, ExecutionOptions executionOptions, string sqlNow, string sqlPrevious)
    {
        // A warning is written only when the statement equals the previous one, except for a
        // statement containing both "select " and " from sys.dual". Both checks are
        // case-sensitive, and two null statements also count as identical and are reported.
        if (sqlNow == sqlPrevious &&
            !(sqlNow?.Contains(@"select ") == true &&
              sqlNow.Contains(@" from sys.dual")))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Query executed identical statements already {LastActionSqlIdenticalCount:N0} times in a row previously. Possible 'select fields' issue with query: {sqlNow}", "itgenora157", logLevel: LoggingLevel.Warning, quantity: LastActionSqlIdenticalCount); // Test: TST-029211.
        }
    }


    /// <summary>
    /// Checks whether the specified function is natively supported by the source system.
    /// </summary>
    public override bool Supports(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string function)
    {
        // The utility answers true, false or null; only null, meaning it has no Oracle-specific
        // answer, falls back to the base provider.
        return OracleProviderUtility.Supports(function) ?? base.Supports(owner, executionOptions, sqlExecutionStep, function);
    }


    /// <summary>
    /// Retrieves a format for the source system for the specified function.
    /// </summary>
    public override string GetFormat(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string function, params object[] arguments)
    {
        switch (function)
        {
            // Oracle converts to text with to_char; for the argument "amount" the result is
            // "to_char(amount)". Without arguments the template with its {0} placeholder is
            // returned, and arguments after the first are ignored.
            case "ANSI_SQL_TO_CHARACTER":
            {
                var format = "to_char({0})";

                return arguments == null || arguments.Length == 0 ? format : format.FormatSafe(arguments[0]);
            }
        }

        // Any other function name uses the base provider's format.
        return base.GetFormat(owner, executionOptions, sqlExecutionStep, function, arguments);
    }


    /// <summary>
    /// Bestaat de tabel? Nee? Dan aanmaken!
    /// </summary>
    public override ActionResultStatus EnsureTableExists(GlobalState        owner                         , ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
                                                       , string             nonStandardizedPartitionCode
                                                       , TableSpecification tableSpecification           , int              preferredSqlDdlPerBatch)
    {
        // These checks and the Check call below run before the try block, so their exceptions
        // reach the caller without the ValidationException wrapper.
        if (tableSpecification == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora046", "Table missing.");
        }

        // Further down, the value only separates 1 from larger values: 1 runs each column script
        // on its own, and any larger value puts all column scripts into one block, however many
        // there are.
        if (preferredSqlDdlPerBatch < 1)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora047", $"Maximum SQL DDL pre batch must be a positive.", $"Choose a value different from {preferredSqlDdlPerBatch:N0}.");
        }

        tableSpecification
            .Check(owner, executionOptions, this);

        // When the specification names no primary key field, the column is called "id"; the name
        // is then standardized and escaped for the generated DDL.
        string                  primaryKeyFieldNameToUse       = tableSpecification.PrimaryKeyFieldName.IfNullOrEmpty("id");

        string primaryKeyFieldName    = GetStandardizedIdentifier(owner, executionOptions, primaryKeyFieldNameToUse, true);
        string quotedPrimaryKeyFieldName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, primaryKeyFieldName, false, false);

        try
        {
            // The sequence name is limited by the version-dependent identifier maximum so that it
            // fits the server.
            var preferredSequenceName          = tableSpecification.GetPreferredSequenceName(owner, executionOptions, GetSqlIdentifierMaximumLength(owner, executionOptions));

            var postfixOfiginal                 = "_ori"                  ;
            // The prefix is cut so the "_ori" suffix still fits the identifier limit: with a limit
            // of 30, a 40-character prefix keeps 26 characters and the trigger name becomes
            // exactly 30 long.
            var bareTriggerNameOriginal        = tableSpecification.GetRecommendedPrefixAdditionalObjects(owner, executionOptions).Truncate(GetSqlIdentifierMaximumLength(owner, executionOptions) - postfixOfiginal.Length) + postfixOfiginal;

            // The standardized names are bound as parameters for comparison with the dictionary
            // views, while the escaped forms below are pasted into the DDL text.
            var preferredTableName              = GetStandardizedIdentifier(owner, executionOptions, tableSpecification.Name, true);
            var preferredSequenceNameUsing      = GetStandardizedIdentifier(owner, executionOptions, preferredSequenceName, true);
            var preferredTriggerNameEnsureSpace = GetStandardizedIdentifier(owner, executionOptions, bareTriggerNameOriginal, true);

            var quotedTable        = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, preferredTableName, false, false);
            var quotedSequence     = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, preferredSequenceNameUsing, false, false);
            var quotedTriggerEnOri = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, preferredTriggerNameEnsureSpace, false, false);

            // These values are bound by name to :p_table_name, :p_sequence_name and
            // :p_ori_trigger_name in the generated blocks, and the same list is reused for the
            // column and index statements.
            var parametersDdl = new ParameterList();

            parametersDdl.Add(owner, executionOptions, "p_table_name"          , "string", preferredTableName             );
            parametersDdl.Add(owner, executionOptions, "p_sequence_name"       , "string", preferredSequenceNameUsing     );
            parametersDdl.Add(owner, executionOptions, "p_ori_trigger_name"    , "string", preferredTriggerNameEnsureSpace);

            // Interning gives one shared string object per table name in this process, so
            // concurrent create or drop work on the same table runs one at a time;
            // EnsureTableDropped locks the same key. Other processes are not covered by this lock.
            lock (string.Intern("ddl" + preferredTableName))
            {
                // The UTC timestamp and application name are written into the generated comments
                // of the block and of the trigger body.
                var nowUtc               = DateTime.UtcNow;
                var nowUtcText           = nowUtc.ToString("yyyyMMddHHmmss");
                var applicationName     = Application.GetApplicationNameWithVersion(owner, executionOptions);
                tableSpecification.GetPreferredSequenceName(owner, executionOptions, GetSqlIdentifierMaximumLength(owner, executionOptions));

                // The table starts with only the primary key column as number(15,0); further
                // columns are added later by the column scripts. DDL runs through execute
                // immediate because PL/SQL cannot issue DDL statically, and the doubled quotes in
                // the comment text escape a quote inside that string.
                var ddlTable                = $@"execute immediate 'create table {quotedTable} ({quotedPrimaryKeyFieldName} number(15,0))'";
                var ddlTableComment         = $@"execute immediate 'comment on column {quotedTable}.{quotedPrimaryKeyFieldName} is ''Primary key.'''";
                // The trigger source lines are joined with chr(13) || chr(10), a carriage return
                // and line feed, and chr(58) supplies the colon of :new so no literal colon
                // appears where the block's colon names are bound from parametersDdl. On every
                // insert the trigger fills the primary key from the sequence.
                var ddlTableTrigger         = $@"execute immediate 'create or replace trigger {quotedTriggerEnOri}'
|| chr(13) || chr(10) || '  before insert on {quotedTable}'
|| chr(13) || chr(10) || '  for each row'
|| chr(13) || chr(10) || 'begin'
|| chr(13) || chr(10) || '  --'
|| chr(13) || chr(10) || '  -- Generated by {applicationName} on {nowUtcText} (UTC).'
|| chr(13) || chr(10) || '  --'
|| chr(13) || chr(10) || '  select {quotedSequence}.nextval'
|| chr(13) || chr(10) || '  into ' || chr(58) || 'new.{quotedPrimaryKeyFieldName}'
|| chr(13) || chr(10) || '  from dual;'
|| chr(13) || chr(10) || 'end;'";
                // Values start at 1 and rise by 1, with the server caching ten values at a time.
                var ddlTableSequence        = $@"execute immediate 'create sequence {quotedSequence} start with 1 increment by 1 cache 10'";

                // Test: TST-129292. PK-table doesn't require a guid.
                var ddl = $@"declare
  l_dummy  pls_integer;
begin
  --
  -- Generated by {applicationName} on {nowUtcText} (UTC).
  --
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
      {ddlTableSequence};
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
      {ddlTable};
      {ddlTableComment};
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
      {ddlTableTrigger};
  end;
end;";
                // The block creates the sequence, table and trigger, each only when its select
                // into over user_sequences, user_tables or user_triggers raises no_data_found, so
                // rerunning it on an existing table changes nothing. The sequence comes first and
                // the table before the trigger because the trigger refers to both. A failed status
                // is returned as is, without throwing, and skips the column and index steps.
                var result = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, ddl, parametersDdl, preferredTableName).Item1;

                if (!result.IsSuccessState())
                {
                    return result;
                }

                // Incremented once per column, so each column script receives the column's
                // position in the specification.
                var indexCounter        = 0;

                HashSet<string> collectedColumnsForIndexes;

                // Columns used by any index are collected so the column scripts can treat them
                // apart; without indexes the set is empty.
                if (tableSpecification.Indexes != null)
                {
                    collectedColumnsForIndexes = new HashSet<string>(
                        tableSpecification.Indexes
                                          .SelectMany(f => f.Columns)
                                          .Distinct()
                                         );
                }
                else
                {
                    collectedColumnsForIndexes = new HashSet<string>();
                }

                if (tableSpecification.Columns != null)
                {
                    // With batching on, the variables declared below are shared by all column
                    // scripts inside one anonymous block.
                    var batchColumnOperations = preferredSqlDdlPerBatch != 1;

                    var sbBatches = new StringBuilder(1024);

                    if (batchColumnOperations)
                    {
                        sbBatches
                           .AppendLine(
                                       $@"
declare
  l_dummy                    pls_integer;
  l_column_missing           boolean;
  l_column_data_type_correct boolean;
  l_column_incorrect         boolean;
begin");
                    }

                    foreach (var column in tableSpecification.Columns)
                    {
                        var columnNameOriginal = column.Name;
                        // Both checks compare the column's raw name with the raw names held by the
                        // specification.
                        var isPrimaryKeyField = tableSpecification.PrimaryKeyFieldName == columnNameOriginal;
                        var isIndexField      = collectedColumnsForIndexes.Contains(columnNameOriginal);

                        // The flag before last is true only for columns that are neither the
                        // primary key nor part of any index; the last flag tells the builder
                        // whether its scripts run on their own or inside the shared block.
                        foreach (var ddlColumn in BuildColumnCheckScript(owner, executionOptions, sqlExecutionStep, preferredTableName, column, indexCounter, (!isPrimaryKeyField && !isIndexField), !batchColumnOperations))
                        {
                            if (!batchColumnOperations)
                            {
                                // Without batching, every script runs separately and the first
                                // failing status is returned at once, leaving the columns already
                                // handled in place.
                                result = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, ddlColumn, parametersDdl, preferredTableName + "." + columnNameOriginal).Item1;

                                if (!result.IsSuccessState())
                                {
                                    return result;
                                }
                            }
                            else
                            {
                                // Batched scripts are only collected here and run together after
                                // the loop.
                                sbBatches
                                   .AppendLine(ddlColumn)
                                   .AppendLine();
                            }
                        }

                        indexCounter++;
                    }

                    if (batchColumnOperations)
                    {
                        sbBatches
                           .AppendLine("end;");
                    }

                    if (batchColumnOperations)
                    {
                        // The whole batch runs in one call, so a failure is reported for the table
                        // as a whole rather than for a single column.
                        result = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sbBatches.ToString(), parametersDdl, preferredTableName).Item1;

                        if (!result.IsSuccessState())
                        {
                            return result;
                        }
                    }
                }

                if (tableSpecification.Indexes != null)
                {
                    foreach (var index in tableSpecification.Indexes)
                    {
                        var indexNameOriginal = index.Name;

                        // C# evaluates arguments left to right, so GetIndexCheckStatement can
                        // update parametersDdl through ref before the list is read for the same
                        // call; later indexes receive the updated list.
                        result = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, GetIndexCheckStatement(owner, executionOptions, sqlExecutionStep, preferredTableName, index, ref parametersDdl), parametersDdl, preferredTableName + "." + indexNameOriginal).Item1;

                        if (!result.IsSuccessState())
                        {
                            return result;
                        }
                    }
                }

                // After the DDL the cached column information of the table is cleared, so the
                // validation that follows reads the current structure.
                ClearFieldsCache(owner, executionOptions, sqlExecutionStep, preferredTableName);

                ValidateTableSpecificationPresent(owner, executionOptions, sqlExecutionStep, tableSpecification);
            }

            // Reached only when every step succeeded; a non-success status from any step leaves
            // earlier.
            return ActionResultStatus.Successful;
        }
        catch (Exception ex)
        {
            // Any exception inside the try, including a failed validation, is wrapped in a
            // user-facing ValidationException naming the table, with the cause as inner exception.
            throw new ValidationException(owner, executionOptions, "itgenora048", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora048_user_message_par1").FormatSafe(tableSpecification.Name), innerException: ex);
        }
    }


    /// <summary>
    /// Called to make sure that the table with the specified name doesn't exist anymore.
    /// </summary>
    public override ActionResultStatus EnsureTableDropped(GlobalState owner, ExecutionOptions executionOptions
                                                      , string    nonStandardizedCatalogName
                                                      , string    nonStandardizedSchemaName
                                                      , string    nonStandardTableName, SqlExecutionStep sqlExecutionStep)
    {
        // A name is required, and catalog or schema qualifiers are refused, so the table is always
        // looked up among the user's own tables.
        if (string.IsNullOrEmpty(nonStandardTableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora111", $"Table name is missing.");
        }

        if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora135", "Oracle Managed does not support catalogs.", null, null, nonStandardizedCatalogName);
        }

        if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora136", "Oracle Managed does not support schemas.", null, null, nonStandardizedSchemaName);
        }

        // Dropping needs an open provider; otherwise a warning is traced and Error is returned
        // instead of throwing.
        if (IsOpened)
        {
            var tableName      = GetStandardizedIdentifier(owner, executionOptions, nonStandardTableName, true);
            var quotedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableName, false, false);

            var parametersDdl = new ParameterList();

            // The standardized name is bound for the existence check, while the escaped name is
            // pasted into the drop statement.
            parametersDdl.Add(owner, executionOptions, "p_table_name", "string", tableName);

            // Test: TST-129293. Table and sequence name longer than 30 characters.
            var sb = new StringBuilder(512);

            sb.AppendLine("declare");
            sb.AppendLine("  l_cnt pls_integer;");
            sb.AppendLine("begin");
            // count(*) always returns one row, so no exception handler is needed; a zero count
            // means there is nothing to drop and the block ends without change.
            sb.AppendLine("  select count(*)");
            sb.AppendLine("  into   l_cnt");
            sb.AppendLine("  from   user_tables");
            sb.AppendLine("  where  table_name = :p_table_name;");
            sb.AppendLine("  if l_cnt != 0");
            sb.AppendLine("  then");
            // The escaped name sits inside a PL/SQL string literal, so its single quotes are
            // doubled. cascade constraints also removes foreign keys in other tables that
            // reference this one; Oracle drops the table's triggers with it, while the sequence
            // made by EnsureTableExists is not touched here.
            sb.AppendLine($"    execute immediate 'drop table ' || '{quotedTableName?.Replace("'", "''")}' || ' cascade constraints';");
            sb.AppendLine("  end if;");
            sb.AppendLine("end;");

            var sql = sb.ToString();

            ActionResultStatus actionResultStatus;

            // Uses the same lock key as EnsureTableExists, so creating and dropping one table
            // within this process do not overlap.
            lock (string.Intern("ddl" + tableName))
            {
                actionResultStatus = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sql, parametersDdl, tableName).Item1;
            }

            return actionResultStatus;
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Ensure table dropped not possible since provider not open.", "itgenora165", logLevel: LoggingLevel.Warning);

        return ActionResultStatus.Error;
    }
}
