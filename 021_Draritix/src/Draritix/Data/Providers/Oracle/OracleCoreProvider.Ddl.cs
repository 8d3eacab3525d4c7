/*
 * Implements the Oracle schema-maintenance part of the provider: creating a table with its primary
 * key sequence and insert trigger, adding columns and indexes, dropping a table, adding a single
 * column, mapping .NET type names to Oracle column types and building bind variable names.
 * EnsureTableExists drives the main path. It standardizes and escapes the names, then runs an
 * anonymous PL/SQL block that creates the sequence, table and trigger only when the data
 * dictionary lacks them. It then applies the table comment, the statements from
 * GenerateAlterColumnStatements and the statements from GetIndexCreateAndCheckStatement, stopping
 * at the first non-success status. Table DDL runs under a KeyedLock whose key is "ddl" plus the
 * standardized table name, and the methods that take catalog and schema names reject non-empty
 * ones.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Draritix.Data.Providers;
using ArgumentAccess;

namespace Draritix.Data.Providers.Oracle;

/// <summary>
/// PL/SQL provider based on Oracle Core.
/// </summary>
public partial class OracleCoreProvider : AnsiSqlProviderBase
{
    /// <summary>
    /// Create all database objects to contain the contents of the table specification.
    ///
    /// In Oracle, create a primary key sequence and a before insert trigger.
    /// </summary>
    /// 
    /// <param name="owner">Owner (for session) of this command.</param>
    /// <param name="executionOptions">Options to use while executing.</param>
    /// <param name="sqlExecutionStep">Step used to execute SQL statements (in preview).</param>
    /// <param name="nonStandardizedPartitionCode">Partition (via organization synonym) to use for the table in a multi-tenant situation.</param>
    /// <param name="tableSpecification">Specification for the table to ensure.</param>
    /// <param name="preferredSqlDdlPerBatch">Maximum amount of SQL DDLs per batch that can be executed.</param>
    /// <returns>Status best describing the result of the operation.</returns>
    public override ActionResultStatus EnsureTableExists(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string nonStandardizedPartitionCode,
            TableSpecification tableSpecification,
            int preferredSqlDdlPerBatch
        )
    {
        // A null specification is rejected before the try block, so this exception reaches the
        // caller as is rather than wrapped in the ValidationException below.
        if (tableSpecification is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora738", "Table missing.");
        }

        // Later code only tests whether this value equals 1: 1 runs each column statement on its
        // own, while any larger value collects all of them into one PL/SQL block. Zero and
        // negative values are refused here.
        if (preferredSqlDdlPerBatch < 1)
        {
            throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenora739",
                    "Maximum SQL DDL pre batch must be a positive.",
                    $"Choose a value different from {preferredSqlDdlPerBatch:N0}.");
        }

        // Both checks also run outside the try block, so their exceptions are not wrapped, and
        // they run before any DDL is sent.
        tableSpecification.Check(owner, executionOptions, this);
        RefuseConstraints(owner, executionOptions, tableSpecification);

        // Falls back to "id" when no primary key field name is given. The isPrimaryKey test in the
        // column loop compares with the raw PrimaryKeyFieldName, not with this fallback.
        string pknName = (tableSpecification.PrimaryKeyFieldName).IfNullOrEmpty("id");

        try
        {
            // The sequence name is derived from the specification within the provider's maximum
            // identifier length and is bound as p_sequence_name for the existence check.
            string nonStandardPrefixAdditionalObjects  = tableSpecification.GetPreferredSequenceName(owner, executionOptions, GetSqlIdentifierMaximumLength(owner, executionOptions));

            // _ori _original value
            string nonStandardTriggerNameOriginalData = "_ori";

            // Keeps the trigger name within the identifier limit: the recommended prefix is
            // truncated to the limit minus the four characters of "_ori", and the suffix is then
            // appended. With a limit of 30, a 40-character prefix keeps 26 characters, and the
            // name ends up exactly 30 long.
            string nonStandardTriggerNameOri =
                    $"{tableSpecification.GetRecommendedPrefixAdditionalObjects(owner, executionOptions).Truncate(GetSqlIdentifierMaximumLength(owner, executionOptions) - nonStandardTriggerNameOriginalData.Length)}{nonStandardTriggerNameOriginalData}"
                        ;

            // The standardized but unescaped names are bound as parameters and compared with the
            // name columns of user_sequences, user_tables and user_triggers. The escaped forms
            // built below are spliced into the DDL text.
            var nonStandardTableName = GetStandardizedIdentifier(owner, executionOptions, tableSpecification.Name);
            var nonStandardColumnName = GetStandardizedIdentifier(owner, executionOptions, pknName);
            var nonStandardSequenceName = GetStandardizedIdentifier(owner, executionOptions, nonStandardPrefixAdditionalObjects);
            var nonStandardTriggerNameOriNormalized = GetStandardizedIdentifier(owner, executionOptions, nonStandardTriggerNameOri);

            string standardizedTableName =
                    GetEscapedIdentifier(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            nonStandardTableName,
                            false,
                            false
                        );

            string standardizedColumnName =
                    GetEscapedIdentifier(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            nonStandardColumnName,
                            false,
                            false
                        );

            string standardizedSequenceName =
                    GetEscapedIdentifier(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            nonStandardSequenceName,
                            false,
                            false
                        );

            string standardizedTriggerNameOri =
                    GetEscapedIdentifier(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            nonStandardTriggerNameOriNormalized,
                            false,
                            false
                        );

            // Parameters for named parameter checks.
            ParameterList parameterList = new ParameterList();

            // These three bind names are the only ones the existence checks use. The same list is
            // reused for the column statements and is passed by ref to
            // GetIndexCreateAndCheckStatement for each index.
            parameterList.Add(owner, executionOptions, "p_table_name", "string", nonStandardTableName);
            parameterList.Add(owner, executionOptions, "p_sequence_name", "string", nonStandardSequenceName);
            parameterList.Add(owner, executionOptions, "p_ori_trigger_name", "string", nonStandardTriggerNameOriNormalized);

            // All DDL for this table runs inside a lock keyed by "ddl" plus the standardized table
            // name, the same key form that EnsureTableDropped and EnsureColumnExists take for that
            // table.
            using (KeyedLock.Enter("ddl" + nonStandardTableName))
            {
                // One UTC timestamp in the form yyyyMMddHHmmss and one application name are
                // written into both the trigger source and the block header, so both show the same
                // generation time.
                string generatedAt = DateTime.UtcNow.ToString("yyyyMMddHHmmss");
                string applicationNameWithVersion = Application.GetApplicationNameWithVersion(owner, executionOptions, false, null);

                // The table starts with only the key column as number(15,0); every other column is
                // added afterwards through GenerateAlterColumnStatements. The statement is wrapped
                // in execute immediate because PL/SQL cannot contain DDL directly.
                string createTableStatement =
                        $"execute immediate 'create table {standardizedTableName} ({standardizedColumnName} number(15,0))'";

                // Inside the execute immediate literal, the doubled quotes become single quotes,
                // so the executed statement reads is 'Primary key.'.
                string commentPrimaryKeyStatement =
                        $"execute immediate 'comment on column {standardizedTableName}.{standardizedColumnName} is ''Primary key.'''";

                // The trigger fills the key column from the sequence on every insert. Its source
                // is concatenated from pieces joined by chr(13) || chr(10), which gives CRLF line
                // breaks in the stored trigger. The colon before new is produced with chr(58), so
                // the only colon-prefixed names written literally in the outer block are the three
                // bound parameters.
                string createTriggerStatement = $$"""
execute immediate 'create or replace trigger {{standardizedTriggerNameOri}}'
|| chr(13) || chr(10) || '  before insert on {{standardizedTableName}}'
|| chr(13) || chr(10) || '  for each row'
|| chr(13) || chr(10) || 'begin'
|| chr(13) || chr(10) || '  --'
|| chr(13) || chr(10) || '  -- Generated by {{applicationNameWithVersion}} on {{generatedAt}} (UTC).'
|| chr(13) || chr(10) || '  --'
|| chr(13) || chr(10) || '  select {{standardizedSequenceName}}.nextval'
|| chr(13) || chr(10) || '  into ' || chr(58) || 'new.{{standardizedColumnName}}'
|| chr(13) || chr(10) || '  from dual;'
|| chr(13) || chr(10) || 'end;'
""";

                // The sequence starts at 1 and steps by 1; cache 10 lets Oracle preallocate ten
                // values at a time.
                string createSequenceStatement =
                        $"execute immediate 'create sequence {standardizedSequenceName} start with 1 increment by 1 cache 10'";

                // The checks run in the order sequence, table, trigger, because the trigger refers
                // to both of the others. Each sub-block selects 1 from a dictionary view into
                // l_dummy, and only no_data_found leads to creation, so rerunning the block
                // against an existing table changes nothing. A trigger with the expected name on
                // another table does not count, because the trigger check filters on both table
                // name and trigger name.
                string checkAsRerunnableInPl = $$"""
declare
  l_dummy  pls_integer;
begin
  --
  -- Generated by {{applicationNameWithVersion}} on {{generatedAt}} (UTC).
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
      {{createSequenceStatement}};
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
      {{createTableStatement}};
      {{commentPrimaryKeyStatement}};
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
      {{createTriggerStatement}};
  end;
end;
""";

                // The standardized table name serves as the label for this action, and only the
                // status part of the returned tuple is used. A non-success status is returned at
                // once, without undoing the DDL that already ran.
                ActionResultStatus databaseActionResultStatus =
                        PassthroughSqlAction(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                checkAsRerunnableInPl,
                                parameterList,
                                nonStandardTableName
                            ).Item1;

                if (!databaseActionResultStatus.IsSuccessState())
                {
                    return databaseActionResultStatus;
                }

                // When Documentation is null or empty this step is skipped and any existing table
                // comment is left as it is.
                if (!string.IsNullOrEmpty(tableSpecification.Documentation))
                {
                    // Tabs and line endings become spaces, and ValueAsSqlValue then turns the text
                    // into a varchar2 literal. The comment statement therefore runs as plain SQL,
                    // with a null parameter list.
                    string nonStandardDocumentation =
                            tableSpecification.Documentation.ReplaceLineEndings2(" ").Replace('\t', ' ');

                    string nonStandardTableComment =
                            $"""
                                     comment on table {standardizedTableName} is {ValueAsSqlValue(owner, executionOptions, nonStandardDocumentation, "varchar2")}
                                     """;

                    databaseActionResultStatus =
                            PassthroughSqlAction(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    nonStandardTableComment,
                                    null,
                                    nonStandardTableName
                                ).Item1;

                    if (!databaseActionResultStatus.IsSuccessState())
                    {
                        return databaseActionResultStatus;
                    }
                }

                // Handed to GenerateAlterColumnStatements and incremented once per column, so the
                // first column gets 0, the second 1, and so on.
                int nonStandardColumnCounter  = 0;

                // Holds every column name that occurs in any index, each listed once. Without
                // indexes the set is empty, and no column is treated as indexed.
                var nonStandardIndexedColumns =
                        tableSpecification.Indexes is not null
                            ? [.. tableSpecification.Indexes!.SelectMany(w => w.Columns).Distinct()]
                            : new HashSet<string>();

                if (tableSpecification.Columns is not null)
                {
                    // Any batch size other than 1 puts all column statements into one anonymous
                    // block that is executed with a single call. A batch size of 1 executes and
                    // checks each statement on its own.
                    bool nonStandardProcessInPl = preferredSqlDdlPerBatch != 1;

                    var nonStandardPlBuilder = new StringBuilder(1024);

                    if (nonStandardProcessInPl)
                    {
                        // The block header declares l_dummy and three boolean variables before the
                        // generated column statements are appended; the closing end; is added
                        // after the loop.
                        nonStandardPlBuilder.AppendLine(
$$"""

declare
  l_dummy                    pls_integer;
  l_column_missing           boolean;
  l_column_data_type_correct boolean;
  l_column_nullable_correct  boolean;
begin
""");
                    }

                    foreach (var nonStandardColumn in tableSpecification.Columns)
                    {
                        // Primary key columns and indexed columns get false for the flag; every
                        // other column gets true. The last argument tells the generator whether
                        // each statement will run on its own.
                        bool isPrimaryKey               = tableSpecification.PrimaryKeyFieldName == nonStandardColumn.Name;
                        bool nonStandardColumnIsIndexed = nonStandardIndexedColumns.Contains(nonStandardColumn.Name);

                        foreach
                        (
                            var nonStandardColumnDdl in GenerateAlterColumnStatements(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        nonStandardTableName,
                                        nonStandardColumn,
                                        nonStandardColumnCounter++,
                                        !isPrimaryKey && !nonStandardColumnIsIndexed,
                                        !nonStandardProcessInPl
                                    )
                        )
                        {
                            if (!nonStandardProcessInPl)
                            {
                                // In single mode the first failing statement ends the method with
                                // its status, and columns handled earlier keep their changes.
                                databaseActionResultStatus =
                                        PassthroughSqlAction(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                nonStandardColumnDdl,
                                                parameterList,
                                                nonStandardTableName
                                            ).Item1;

                                if (!databaseActionResultStatus.IsSuccessState())
                                {
                                    return databaseActionResultStatus;
                                }
                            }
                            else
                            {
                                // In block mode each statement is appended followed by a blank
                                // line, and nothing runs until the whole block is complete.
                                nonStandardPlBuilder.AppendLine(nonStandardColumnDdl);
                                nonStandardPlBuilder.AppendLine();
                            }
                        }
                    }

                    if (nonStandardProcessInPl)
                    {
                        nonStandardPlBuilder.AppendLine("end;");
                    }

                    string nonStandardPl = nonStandardPlBuilder.ToString();

                    if (nonStandardProcessInPl)
                    {
                        // The whole block is executed once with the shared parameter list, so a
                        // failure anywhere in it yields one status for all columns.
                        databaseActionResultStatus =
                                PassthroughSqlAction(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        nonStandardPl,
                                        parameterList,
                                        nonStandardTableName
                                    ).Item1;

                        if (!databaseActionResultStatus.IsSuccessState())
                        {
                            return databaseActionResultStatus;
                        }
                    }

                }

                // Indexes are processed after the column statements have run. Each index gets its
                // own check-and-create statement and its own call, labelled table.index, and the
                // first failure is returned.
                if (tableSpecification.Indexes is not null)
                {
                    foreach (var nonStandardIndex in tableSpecification.Indexes)
                    {
                        string nonStandardIndexName = nonStandardIndex.Name;

                        var nonStandardIndexDdl =
                                GetIndexCreateAndCheckStatement(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        nonStandardTableName,
                                        nonStandardIndex,
                                        nonStandardIndexDdlParameterList: ref parameterList
                                    );

                        databaseActionResultStatus =
                                PassthroughSqlAction(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        nonStandardIndexDdl,
                                        parameterList,
                                        $"{nonStandardTableName}.{nonStandardIndexName}"
                                    ).Item1;

                        if (!databaseActionResultStatus.IsSuccessState())
                        {
                            return databaseActionResultStatus;
                        }
                    }
                }

                // Reached only when every step succeeded: the fields cache for the table is
                // cleared, and ValidateTableSpecificationPresent is then called with the
                // specification.
                ClearFieldsCache(owner, executionOptions, sqlExecutionStep, nonStandardTableName);
                ValidateTableSpecificationPresent(owner, executionOptions, sqlExecutionStep, tableSpecification);

                return ActionResultStatus.Successful;
            }
        }
        catch (Exception e)
        {
            // Any exception thrown inside the try block, including one from the lock or from a SQL
            // call, is wrapped here. The message is the translated text formatted with the table
            // name, Context is passed as the first parameter, and the original exception is kept
            // as the inner exception. Failures reported as statuses are returned, not thrown, so
            // they never reach this handler.
            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenora740",
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora031_user_message_par1"), tableSpecification.Name),
                                parameter1: tableSpecification.Context,
                                innerException: e
                            );
        }
    }

    /// <summary>
    /// Ensures the given table in the default catalog and schema is dropped.
    ///
    /// In Oracle, drop the table itself.
    ///
    /// </summary>
    /// <param name="owner">Owner (for session) of this command.</param>
    /// <param name="executionOptions">Options to use while executing.</param>
    /// <param name="nonStandardTableName">Full name of the table without catalog or schema to ensure to be dropped (standardization handled).</param>
    /// <param name="nonStandardizedCatalogName">Catalog to drop the table in or empty to use the default catalog.</param>
    /// <param name="nonStandardizedSchemaName">Schema to drop the table in or empty to use the default schema.</param>
    /// <param name="sqlExecutionStep">Step used to execute SQL statements (in preview).</param>
    /// <returns>Status best describing the result of the operation.</returns>
    public override ActionResultStatus EnsureTableDropped(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string nonStandardizedCatalogName,
            string nonStandardizedSchemaName,
            string nonStandardTableName,
            SqlExecutionStep sqlExecutionStep
        )
    {
        // An empty name is refused before the catalog and schema checks.
        if (string.IsNullOrEmpty(nonStandardTableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora741", "Table name is missing.");
        }

        // Oracle does not support catalogs.

        if (!String.IsNullOrEmpty(nonStandardizedCatalogName))
        {
            // Any non-empty catalog is rejected; the table is only ever looked up among the
            // current user's tables.
            throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenora791",
                        "Oracle Core does not support catalogs.",
                        null,
                        null,
                        nonStandardizedCatalogName
                    );
        }

        // Any non-empty schema is likewise rejected, so only the connected user's own schema can
        // be reached.
        if (!String.IsNullOrEmpty(nonStandardizedSchemaName))
        {
            throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenora792",
                        "Oracle Core does not support schemas.",
                        null,
                        null,
                        nonStandardizedSchemaName
                    );
        }

        // Only an opened provider runs the drop. Otherwise an error is traced and Error is
        // returned without contacting the database.
        if (IsOpened)
        {
            var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardTableName);

            string nonStandardizedTableNameOp =
                    GetEscapedIdentifier(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            standardizedTableName,
                            false,
                            false
                        );

            var parameterList = new ParameterList();

            // The dictionary lookup binds the standardized name, while the drop statement splices
            // in the escaped form.
            parameterList.Add(owner, executionOptions, "p_table_name", "string", standardizedTableName);

            // Counts the matching rows in user_tables instead of relying on an exception, so a
            // missing table simply leads to no action. cascade constraints also drops foreign keys
            // in other tables that refer to this one.
            var nonStandardSqlStatement =
$$"""
declare
  l_cnt pls_integer;
begin
  select count(*)
  into   l_cnt
  from   user_tables
  where  table_name=:p_table_name;
  if l_cnt != 0
  then
    execute immediate 'drop table ' || '{{nonStandardizedTableNameOp}}' || ' cascade constraints';
  end if;
end;
""";

            // Takes the same lock key form as EnsureTableExists, so a drop and a create for the
            // same standardized table name take the same key.
            using (KeyedLock.Enter("ddl" + standardizedTableName))
            {
                return
                        PassthroughSqlAction(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                nonStandardSqlStatement,
                                parameterList,
                                standardizedTableName
                            ).Item1;
            }
        }

        // Reached only when the provider is not open.
        DraritixTrace.WriteLine(owner, executionOptions, $"Ensure table dropped not possible since provider not open.", "itgenora799", LoggingLevel.Error);

        return ActionResultStatus.Error;
    }

    /// <summary>
    /// Ensures the given column exists in the table in the default catalog and schema.
    /// </summary>
    /// <param name="owner">Owner (for session) of this command.</param>
    /// <param name="executionOptions">Options to use while executing.</param>
    /// <param name="sqlExecutionStep">Step used to execute SQL statements (in preview).</param>
    /// <param name="nonStandardizedCatalogName">Catalog of the table or empty to use the default catalog.</param>
    /// <param name="nonStandardizedSchemaName">Schema of the table or empty to use the default schema.</param>
    /// <param name="nonStandardizedTableName">Full name of the table without catalog or schema to ensure to become containing the given column (standardization handled).</param>
    /// <param name="column">Specification of the column to ensure.</param>
    /// <returns>Status best describing the result of the operation.</returns>
    public override ActionResultStatus EnsureColumnExists(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string nonStandardizedCatalogName,
            string nonStandardizedSchemaName,
            string nonStandardizedTableName,
            ColumnSpecification column,
            SqlExecutionStep sqlExecutionStep
        )
    {
        if (column is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora742", "Column missing.");
        }

        // Both the column and the table name must be present before any catalog or schema check is
        // made.
        if (string.IsNullOrEmpty(nonStandardizedTableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora743", "Table name missing.");
        }

        // Oracle does not support catalogs.

        if (!String.IsNullOrEmpty(nonStandardizedCatalogName))
        {
            // Catalog and schema must be empty here as well, because this method works only on the
            // current user's tables.
            throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenora793",
                        "Oracle Core does not support catalogs.",
                        null,
                        null,
                        nonStandardizedCatalogName
                    );
        }

        if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
        {
            throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenora794",
                        "Oracle Core does not support schemas.",
                        null,
                        null,
                        nonStandardizedSchemaName
                    );
        }

        string nonStandardColumnName = column.Name;

        // The standardized table name keys the first lock and labels each action; the standardized
        // column name keys a second lock, taken after the first.
        var nonStandardTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName);

        var nonStandardColumnNameName = GetStandardizedIdentifier(owner, executionOptions, nonStandardColumnName);

        var nonStandardIndexDdlParameterList = new ParameterList();

        // A single column is handled with counter 0 and is not marked indexed, so the generator
        // gets true for the flag that EnsureTableExists sets to false for primary key and indexed
        // columns.
        int  nonStandardColumnCounter  = 0;
        bool nonStandardColumnIsIndexed = false;

        using (KeyedLock.Enter("ddl" + nonStandardTableName))
        using (KeyedLock.Enter("ddl" + nonStandardColumnNameName))
        {
            ActionResultStatus databaseActionResultStatus  = ActionResultStatus.Successful;

            try
            {
                // The last argument, true, asks for statements that run one at a time. Each one is
                // executed with an empty parameter list, labelled table.column, and the first
                // non-success status is returned at once.
                foreach
                (
                    string nonStandardColumnDdl in
                        GenerateAlterColumnStatements(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        nonStandardTableName,
                                        column,
                                        nonStandardColumnCounter,
                                        !nonStandardColumnIsIndexed,
                                        true
                                    )
                )
                {
                    databaseActionResultStatus =
                            PassthroughSqlAction(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    nonStandardColumnDdl,
                                    nonStandardIndexDdlParameterList,
                                    $"{nonStandardTableName}.{nonStandardColumnNameName}"
                                ).Item1;

                    if (!databaseActionResultStatus.IsSuccessState())
                    {
                        return databaseActionResultStatus;
                    }
                }

                // If the generator yields no statements, the initial Successful status is
                // returned.
                return databaseActionResultStatus;
            }
            finally
            {
                // Runs on success, on an early failure return and on an exception, so the fields
                // cache for the table is cleared whatever the outcome.
                ClearFieldsCache(owner, executionOptions, sqlExecutionStep, nonStandardTableName);
            }
        }
    }

    /// <summary>
    /// Returns a statement which creates the index when it is not yet present.
    /// </summary>
    private string GetIndexCreateAndCheckStatement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string nonStandardTableName,
            IndexSpecification indexSpecification,
            ref ParameterList nonStandardIndexDdlParameterList
        )
    {
        // Both inputs are required; a null index or an empty table name stops the build before any
        // name is standardized.
        if (indexSpecification is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora745", "Index missing.");
        }

        if (String.IsNullOrEmpty(nonStandardTableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora746", "Table name missing.");
        }

        // The standardized names are passed to the check statement for dictionary comparison, and
        // the escaped names go into the create statement.
        var nonStandardTableNameOp = GetStandardizedIdentifier(owner, executionOptions, nonStandardTableName);
        var nonStandardIndexName = GetStandardizedIdentifier(owner, executionOptions, indexSpecification.Name);

        string standardizedTableName =
                GetEscapedIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        nonStandardTableNameOp,
                        false,
                        false
                    );

        string nonStandardizedIndexNameEscaped =
                GetEscapedIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        nonStandardIndexName,
                        false,
                        false
                    );

        // OracleProviderUtility builds the create statement text from the escaped index and table
        // names.
        string createIndexStatement =
                OracleProviderUtility
                        .GetCreateIndexStatement(
                                indexSpecification,
                                nonStandardizedIndexNameEscaped,
                                standardizedTableName
                            );

        // The create statement becomes a varchar2 literal so that it can be embedded as text in
        // the check statement built next.
        string sqlAsString = ValueAsSqlValue(owner, executionOptions, createIndexStatement, "varchar2");

        string checkIndexStatement =
                OracleProviderUtility
                        .GetCheckIndexStatement(
                                nonStandardTableNameOp,
                                nonStandardIndexName,
                                sqlAsString
                            );

        return checkIndexStatement;
    }

    /// <summary>
    /// Returns the type name known by Oracle Core for the .Net data type.
    ///
    /// If the datatype is ambigous, e.g. string, the return value contains enough parameters to adjust the type in a later alter statement without losing information. In the case of string, it could be \"varchar2(4000)\"  if it will fit, otherwise fall back to CLOB.
    /// </summary>
    public override string ConvertToDatabaseDatatype(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string tableName,
            ColumnSpecification column,
            bool includeLength
        )
    {
        // Both inputs are checked before the try block, so these exceptions carry none of the
        // diagnostic data that the catch adds.
        if (string.IsNullOrEmpty(tableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora756", "Table name missing.");
        }

        if (column is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora757", "Column specification missing.");
        }

        // This flag decides whether a length or precision suffix is appended when includeLength is
        // true; each case sets it together with the base type.
        bool   nonStandardizeIdentifierClosures;
        string nonStandardDatabaseDataType;

        try
        {
            switch (column.DotnetDataType)
            {
                // boolean maps to char and always takes the suffix, which gives "char(1)" with
                // includeLength.
                case "boolean":
                    nonStandardizeIdentifierClosures = true;
                    nonStandardDatabaseDataType      = "char";

                    break;

                // byte gets its length only through the includeLength ternary, because the flag
                // stays false.
                case "byte":
                    nonStandardizeIdentifierClosures = false;
                    nonStandardDatabaseDataType      = includeLength ? "raw(1)" : "raw";

                    break;

                case "byte[]":
                    // Lengths 1 to 2000, the largest raw of a database with standard string sizes,
                    // map to raw. With includeLength, length 1 gives "raw(1)", 100 gives "raw(100)"
                    // and anything else gives "blob".
                    nonStandardizeIdentifierClosures =
                            column.MaximumLengthCharacters is not null and not 0 and <= 2000;

                    nonStandardDatabaseDataType      =
                        !nonStandardizeIdentifierClosures
                            ? "blob"
                            : "raw";

                    break;

                // char maps to char with the flag set. Only string, null, byte[] and boolean add a
                // length below, so "char" stays unsized unless precision or scale is set.
                case "char":
                    nonStandardizeIdentifierClosures = true;
                    nonStandardDatabaseDataType      = "char";

                    break;

                // datetime maps to Oracle date, which holds both date and time to the second.
                case "datetime":
                    nonStandardizeIdentifierClosures = false;
                    nonStandardDatabaseDataType      = "date";

                    break;

                // decimal gets a suffix only when precision or scale is given. With includeLength,
                // precision 10 and scale 2 produce "number" followed by the clamped pair, and
                // setting only one of them raises itgenora760 below.
                case "decimal":
                    nonStandardizeIdentifierClosures = column.Precision is not null || column.Scale is not null;
                    nonStandardDatabaseDataType      = "number";

                    break;

                case "double":
                    nonStandardizeIdentifierClosures = false;
                    nonStandardDatabaseDataType      = "double precision";

                    break;

                case "float":
                    nonStandardizeIdentifierClosures = false;
                    nonStandardDatabaseDataType      = "real";

                    break;

                // guid always maps to varchar2(32), with or without includeLength.
                case "guid":
                    nonStandardizeIdentifierClosures = false;
                    nonStandardDatabaseDataType      = "varchar2(32)";
                    break;

                // Integer types get a precision wide enough for their range: int16 reaches 32767,
                // five digits, so number(5,0); int32 and uint32 need ten digits, int64 nineteen
                // and uint64 twenty.
                case "int16":
                    nonStandardizeIdentifierClosures = false;
                    nonStandardDatabaseDataType      = includeLength ? "number(5,0)" : "number";

                    break;

                case "uint16":
                    nonStandardizeIdentifierClosures = false;
                    nonStandardDatabaseDataType      = includeLength ? "number(6,0)" : "number";

                    break;

                case "uint32":
                case "int32":
                    nonStandardizeIdentifierClosures = false;
                    nonStandardDatabaseDataType      = includeLength ? "number(10,0)" : "number";

                    break;

                case "int64":
                    nonStandardizeIdentifierClosures = false;
                    nonStandardDatabaseDataType      = includeLength ? "number(19,0)" : "number";

                    break;

                case "uint64":
                    nonStandardizeIdentifierClosures = false;
                    nonStandardDatabaseDataType      = includeLength ? "number(20,0)" : "number";

                    break;

                case "sbyte":
                    nonStandardizeIdentifierClosures = false;
                    nonStandardDatabaseDataType      = includeLength ? "number(5,0)" : "number";

                    break;

                // null is handled like string. With includeLength, a length from 1 to 4000 gives
                // varchar2 with that length, so 100 gives "varchar2(100)", while a null length, 0
                // or 4001 gives "clob".
                case "null":
                case "string":
                    nonStandardizeIdentifierClosures =
                            column.MaximumLengthCharacters is not null and not 0 and <= 4000;

                    nonStandardDatabaseDataType =
                            nonStandardizeIdentifierClosures
                                    ? "varchar2"
                                    : "clob";

                    break;

                // These types are named explicitly so that the message says unsupported rather
                // than unmapped; both exceptions pass through the catch below.
                case "object":
                case "timespan":
                case "datetimeoffset":
                    throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenora758",
                            $"Unsupported .NET data type {column.DotnetDataType} on Oracle for {tableName}.{column.Name}.");

                default:
                    throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenora759",
                            $"Unmapped .NET data type {column.DotnetDataType} on Oracle for {tableName}.{column.Name}.");
            }

            // A suffix is added only when the type asks for one and includeLength is true;
            // otherwise the base name is returned as set in the switch.
            if (nonStandardizeIdentifierClosures && includeLength)
            {
                var builder = new StringBuilder(64);
                builder.Append(nonStandardDatabaseDataType);

                if (column.DotnetDataType is "string" or "null" or "byte[]")
                {
                    builder.Append('(');
                    builder.Append(column.MaximumLengthCharacters);
                    builder.Append(')');
                }
                else if (column.DotnetDataType is "boolean")
                {
                    builder.Append("(1)");
                }

                // Precision and scale must come together: a lone value raises an error for any
                // type that reached this point, char included.
                if (column.Precision is not null || column.Scale is not null)
                {
                    if (column.Precision is null || column.Scale is null)
                    {
                        throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenora760",
                                $"Scale or precision is null for column '{tableName}.{column.Name}'.");
                    }

                    // Both values are cast to short and clamped by RangeCalculator with 38 and 127
                    // as the limits, and the clamped pair is written as (precision,scale).
                    var (effectivePrecision, effectiveScale) = RangeCalculator.ClampRange((short)column.Precision!, (short)column.Scale!, 38, 127, true);

                    builder.Append('(');
                    builder.Append(effectivePrecision);
                    builder.Append(',');
                    builder.Append(effectiveScale);
                    builder.Append(')');
                }

                nonStandardDatabaseDataType = builder.ToString();
            }

            return nonStandardDatabaseDataType;
        }
        catch (Exception e)
        {
            // Adds table and column details to the exception's Data under fixed keys and rethrows
            // with throw;, which keeps the original stack trace. column cannot be null here, but
            // the null-conditional accesses guard the handler anyway.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-table-name", tableName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-name", column?.Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-nullable", column?.Nullable);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-length", column?.MaximumLengthCharacters);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-scale", column?.Scale);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-precision", column?.Precision);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-datatype", column?.DotnetDataType);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-origin", column?.Origin);

            throw;
        }
    }

    /// <summary>
    /// Returns the verb that starts a delete statement; no row limit is put into it.
    /// </summary>
    protected override string GetSqlPrefixDelete(
            GlobalState owner,
            ExecutionOptions executionOptions,
            QueryObject queryObject
        )
    {
        // A null query or a NumberOfRows of 0 asks for no row limit and gets plain delete.
        if (queryObject is null || queryObject.NumberOfRows == 0)
        {
            return "delete";
        }

        // When a row limit is requested, only an Info trace is written and the same plain delete
        // is returned, so the limit is not applied through this prefix.
        DraritixTrace.WriteLine(owner, executionOptions, $"Not able to filter on maximum number of rows to delete on Oracle.", "itgenora744", LoggingLevel.Info);

        return "delete";
    }

    /// <inheritdoc />
    protected override string GetSqlParameterName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string name,
            int parameterCounter,
            string prefixBindVariable = null
        )
    {
        /*
         * Replace $ in parameter names.
         */
        name = name.Replace("$", "x");

        // Joins the parameter prefix, the bind prefix (the normal one unless a prefix is passed),
        // the counter and the name. For example, counter 3 and name "a$b" end in "3axb" after the
        // replacement above.
        string bindVariableName =
                $"{SqlPrefixParameter}{prefixBindVariable ?? PrefixBindVariableNormal}{parameterCounter}{name}";

        // NormalizeParameterName is called with SqlPrefixParameter and "c", and its result is then
        // checked against the identifier length.
        bindVariableName =
                DataUtility
                        .NormalizeParameterName(
                                owner,
                                executionOptions,
                                bindVariableName,
                                null,
                                SqlPrefixParameter,
                                "c"
                            );

        var maximumIdentifierLength = GetSqlIdentifierMaximumLength(owner, executionOptions);

        // Names longer than the maximum identifier length are shortened to that length with
        // CutOutWithEllipsis using "_"; shorter names are returned unchanged.
        string result =
                bindVariableName.Length > maximumIdentifierLength
                    ? bindVariableName.CutOutWithEllipsis(maximumIdentifierLength, "_")
                    : bindVariableName;

        return result;
    }
}
