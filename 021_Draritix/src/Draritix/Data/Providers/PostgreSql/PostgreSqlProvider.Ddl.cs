/*
 * Creates, extends and drops PostgreSQL tables, columns, views and indexes from table, column and
 * index specifications, sending the generated DDL through PassthroughSqlAction. EnsureTableExists
 * works in stages: a sequence when the key is not a guid, a table holding only the primary key,
 * the comments, then the other columns, the indexes and the check and foreign-key constraints,
 * each group sent in batches of at most preferredSqlDdlPerBatch statements. Column and index DDL
 * comes from CreateTableFieldDdls and CreateTableIndexDdl as anonymous PL/pgSQL blocks that read
 * the catalog first, so they add or alter only what is not already there. EnsureTableExists and
 * EnsureColumnExists hold a KeyedLock on the same key, "ddl" plus the standardized table name. The
 * table and column methods call ClearFieldsCache for the table after their DDL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;

using Npgsql;



namespace Draritix.Data.Providers.PostgreSql;

/// <inheritdoc cref="Draritix.Data.AnsiSqlProviderBase" />
public partial class PostgreSqlProvider
  : AnsiSqlProviderBase
{
  /// <inheritdoc />
  public override ActionResultStatus EnsureTableExists(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string? nonStandardizedPartitionCode,
    TableSpecification tableSpecification,
    int preferredSqlDdlPerBatch)
  {
    // The checks here, below and in Check run before the try block, so their exceptions reach the
    // caller unchanged; anything thrown inside the try is wrapped in a ValidationException.
    if (tableSpecification == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpsr004",
        "Table missing.");
    }

    // This value is the divisor of the batching GroupBy keys below, where zero would throw a
    // DivideByZeroException.
    if (preferredSqlDdlPerBatch < 1)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpsr027",
        "Maximum SQL DDL pre batch must be a positive number.",
        $"Choose a value different from {preferredSqlDdlPerBatch:N0}.");
    }

    tableSpecification.Check(owner, executionOptions, this);

    // One ParameterList is shared by every statement this method sends: CreateTableFieldDdls adds
    // table_name once and one column_name entry per column, and the whole list goes with each
    // batch.
    var parameterList = new ParameterList();

    try
    {
      // Both names are derived from the specification and kept within the provider's maximum
      // identifier length; the constraint name is needed even when no sequence is created.
      var primaryKeyConstraintName =
        tableSpecification.GetPreferredPkConstraintName(GetSqlIdentifierMaximumLength(owner, executionOptions), null);
      var sequenceName = tableSpecification.GetPreferredSequenceName(owner, executionOptions, GetSqlIdentifierMaximumLength(owner, executionOptions));

      // Each name is standardized, then escaped; the standardized form goes into string literals
      // and the lock key, the escaped form is spliced in as an identifier.
      var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, tableSpecification.Name, true);
      var standardizedPrimaryKeyConstraintName = GetStandardizedIdentifier(owner, executionOptions, primaryKeyConstraintName, true);
      var standardizedSequenceName = GetStandardizedIdentifier(owner, executionOptions, sequenceName, true);

      var escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName);
      var escapedPrimaryKeyConstraintName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedPrimaryKeyConstraintName);
      var escapedSequenceName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedSequenceName);
      var escapedPrimaryKeyFieldName =
        GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableSpecification.PrimaryKeyFieldName, true);

      // With no key field name the key column is called id; the synthesized column specification
      // below uses the same fallback.
      if (string.IsNullOrEmpty(escapedPrimaryKeyFieldName))
      {
        escapedPrimaryKeyFieldName = "id";
      }

      // The key matches the one EnsureColumnExists uses for this table; the using declaration
      // releases the lock when the method leaves, by return or by exception.
      using var @lock = KeyedLock.Enter("ddl" + standardizedTableName);

      // The column loop below skips the key column by the same name comparison, so it is not added
      // a second time.
      var columnSpecification =
        tableSpecification.Columns
          .Where(w => w.Name == tableSpecification.PrimaryKeyFieldName)
          .FirstOrDefault();

      // When the key column is not declared, its specification is built from the provider's
      // PrimaryKeyField data type, precision and scale.
      if (columnSpecification == null)
      {
        columnSpecification = new ColumnSpecification(
          owner,
          executionOptions,
          tableSpecification.PrimaryKeyFieldName ?? "id",
          this.PrimaryKeyFieldDotnetDataType,
          null,
          null,
          this.PrimaryKeyFieldPrecision,
          this.PrimaryKeyFieldScale,
          false, null, null, null, null, null, null);
      }

      // Any key type other than guid gets a sequence and a nextval default; a guid key gets no
      // default, so its value must be supplied on insert.
      var autoIncrementing = columnSpecification.DotnetDataType != "guid";

      // Create ID pseudo-column
      if (autoIncrementing)
      {
        // The sequence comes before the table because the column default refers to it by name; if
        // not exists makes a repeat run a no-op.
        var sqlDdlSequence = $"create /* {"itgenpsr055"} */ sequence if not exists {escapedSequenceName} increment by 1;";
        var (result0, _) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlDdlSequence, parameterList, standardizedTableName);

        if (!result0.IsSuccessState())
        {
          return result0;
        }
      }

      var primaryKeyDatatype = ConvertToDatabaseDatatype(owner, executionOptions, tableSpecification.Name, columnSpecification, true);
      // nextval gets the standardized, unescaped name inside a string literal, which PostgreSQL
      // resolves as a sequence name.
      var defaultExpression = autoIncrementing
        ? $" default nextval('{standardizedSequenceName}')"
        : string.Empty;

      // Only the key column and its primary-key constraint are created here; if the table already
      // exists nothing changes, and the other columns are reconciled one by one below.
      var sqlDdlTable = $"create /* {"itgenpsr056"} */ table if not exists {escapedTableName} ({escapedPrimaryKeyFieldName} {primaryKeyDatatype} not null{defaultExpression}, constraint {escapedPrimaryKeyConstraintName} primary key ({escapedPrimaryKeyFieldName}));";

      var (result1, _) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlDdlTable, parameterList, standardizedSequenceName);

      if (!result1.IsSuccessState())
      {
        return result1;
      }

      // This runs on every call, so the key column's comment is rewritten even when the table
      // already existed.
      var sqlPkComment = $"COMMENT ON COLUMN {escapedTableName}.{escapedPrimaryKeyFieldName} is {ValueAsSqlValue(owner, executionOptions, "Primary key.", "varchar2")};";
      var (result1a, _) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlPkComment, parameterList, standardizedTableName);

      if (!result1a.IsSuccessState())
      {
        return result1a;
      }

      // Empty documentation leaves any existing table comment in place.
      if (!string.IsNullOrEmpty(tableSpecification.Documentation))
      {
        var sqlTableComment = $"COMMENT ON TABLE {escapedTableName} IS {ValueAsSqlValue(owner, executionOptions, tableSpecification.Documentation, "varchar2")};";
        var (result1b, _) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlTableComment, parameterList, standardizedTableName);

        if (!result1b.IsSuccessState())
        {
          return result1b;
        }
      }

      // Counts only non-key columns across all batches and serves as their parameter suffix: with
      // columns id, a, b and key id, a and b get column_name0 and column_name1.
      var columnOutputted = 0;

      if (tableSpecification.Columns != null)
      {
        long rowNum = 0;

        // rowNum++ / preferredSqlDdlPerBatch numbers the columns in order, so each run of that
        // many shares a key: with batch size 2 and columns id, a, b, c the keys are 0, 0, 1, 1,
        // giving {id, a} and {b, c}. The key column still counts toward its batch, which then
        // carries one statement fewer.
        foreach (var grp in tableSpecification.Columns.GroupBy(w => rowNum++ / preferredSqlDdlPerBatch))
        {
          var sbc = new StringBuilder(1024);

          foreach (var column in grp)
          {
            if (column.Name == tableSpecification.PrimaryKeyFieldName)
            {
              continue; // Already handled.
            }

            foreach (var sql in CreateTableFieldDdls(owner, executionOptions, sqlExecutionStep, standardizedTableName, column, columnOutputted, ref parameterList))
            {
              sbc.AppendLine(sql);
              sbc.AppendLine();
            }

            columnOutputted++;
          }

          var script = sbc.ToString();

          // A batch holding only the key column gives an empty script and is not sent.
          if (!string.IsNullOrEmpty(script))
          {
            var (result2, _) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, script, parameterList, standardizedTableName);

            if (!result2.IsSuccessState())
            {
              return result2;
            }
          }
        }
      }

      if (tableSpecification.Indexes != null)
      {
        long rowNum = 0;

        // Indexes are batched the same way; CreateTableIndexDdl always returns a block, so no
        // empty-script check is needed.
        foreach (var grp in tableSpecification.Indexes.GroupBy(w => rowNum++ / preferredSqlDdlPerBatch))
        {
          var sb = new StringBuilder(1024);

          foreach (var indexSpecification in grp)
          {
            sb.AppendLine(CreateTableIndexDdl(owner, executionOptions, sqlExecutionStep, standardizedTableName, indexSpecification, ref parameterList));
            sb.AppendLine();
          }

          var (result3, _) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sb.ToString(), parameterList, standardizedTableName);

          if (!result3.IsSuccessState())
          {
            return result3;
          }
        }
      }

      {
        // Check constraints first, then foreign keys, go into one list whose DDL is all generated
        // before anything is sent; the list is cut into batches by the same counting, so a batch
        // can mix both kinds.
        var constraints = new List<string>();

        constraints.AddRange(tableSpecification.CheckConstraints.Select(w => CreateTableCheckConstraintDdl(owner, executionOptions, sqlExecutionStep, standardizedTableName, w)));
        constraints.AddRange(tableSpecification.ForeignKeys.Select(w => CreateTableForeignKeyDdl(owner, executionOptions, sqlExecutionStep, standardizedTableName, w)));

        long constraintNumber = 0;

        foreach (var grp in constraints.GroupBy(w => constraintNumber++ / preferredSqlDdlPerBatch))
        {
          var sbc = new StringBuilder(1024);

          foreach (var constraint in grp)
          {
            sbc.AppendLine(constraint);
            sbc.AppendLine();
          }

          var (result4, _) =
            PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sbc.ToString(), parameterList, standardizedTableName);

          if (!result4.IsSuccessState())
          {
            return result4;
          }
        }
      }

      // Reached only when every stage succeeded: cached column information for the table is
      // cleared, then the specification is checked against the database.
      ClearFieldsCache(
        owner, executionOptions,
        sqlExecutionStep, standardizedTableName);

      ValidateTableSpecificationPresent(
        owner, executionOptions,
        sqlExecutionStep,
        tableSpecification);

      return ActionResultStatus.Successful;
    }
    catch (Exception e)
    {
      // Any exception from the try block, including DraritixSystemException from the DDL builders,
      // is wrapped with a translated message formatted with the table name, the specification's
      // context and the original as inner exception.
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenpsr026",
        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr026_user_message_par1"), tableSpecification.Name),
        null,
        null,
        tableSpecification.Context,
        e);
    }
  }

  /// <inheritdoc />
  public override ActionResultStatus EnsureColumnExists(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string nonStandardizedCatalogName,
    string nonStandardizedSchemaName,
    string nonStandardizedTableName,
    ColumnSpecification column,
    SqlExecutionStep? sqlExecutionStep)
  {
    if (column == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpsr021",
        "Column missing.");
    }

    if (string.IsNullOrEmpty(nonStandardizedTableName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpsr022",
        "Table name missing.");
    }

    // Catalog and schema names are refused rather than ignored; the table is always resolved by
    // its unqualified name.
    if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpsr121",
        "There is no catalog support on the " + Name + " driver.",
        null,
        null,
        nonStandardizedCatalogName);
    }

    if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpsr122",
        "There is no schema support on the " + Name + " driver.",
        null,
        null,
        nonStandardizedSchemaName);
    }

    var parameterList = new ParameterList();
    // With a single column the suffix is always 0, so the list holds table_name and column_name0.
    const int columnNumber = 0;

    var nonDelimitedColumnName = column.Name;
    var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true);
    var escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName);

    using var @lock = KeyedLock.Enter("ddl" + standardizedTableName);

    var result = ActionResultStatus.Successful;

    try
    {
      // Each statement runs in turn and the first non-successful status is returned at once; the
      // context passed is the standardized table name, a dot and the column name as given.
      foreach (var sql in CreateTableFieldDdls(owner, executionOptions, sqlExecutionStep, standardizedTableName, column, columnNumber, ref parameterList))
      {
        (result,_) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sql, parameterList, standardizedTableName + "." + nonDelimitedColumnName);

        if (!result.IsSuccessState())
        {
          return result;
        }
      }
    }
    finally
    {
      // Runs whether the DDL succeeded, returned a failure or threw.
      ClearFieldsCache(
        owner, executionOptions,
        sqlExecutionStep,
        standardizedTableName);
    }

    return result;
  }

  /// <inheritdoc />
  public override ActionResultStatus EnsureColumnDropped(GlobalState owner, ExecutionOptions executionOptions, string nonStandardizedPartitionCode, string nonStandardizedCatalogName, string nonStandardizedSchemaName, string nonStandardizedTableName, string nonStandardizedColumnName, SqlExecutionStep? sqlExecutionStep)
  {
    // As the provider's other DDL, the names resolve in the connection's default schema; the table and the column may be
    // missing already.
    var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true);

    try
    {
      // if exists on both table and column makes the statement succeed when either is already
      // gone; no parameters are passed.
      return PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, $"alter table if exists {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName)} drop column if exists {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName, true))}", null, standardizedTableName).Item1;
    }
    finally
    {
      ClearFieldsCache(owner, executionOptions, sqlExecutionStep, standardizedTableName);
    }
  }

  /// <inheritdoc />
  public override ActionResultStatus EnsureTableDropped(GlobalState owner, ExecutionOptions executionOptions, string catalogName, string schemaName, string tableName, SqlExecutionStep? sqlExecutionStep)
    => EnsureDropped(owner, executionOptions, sqlExecutionStep, "table", tableName);

  /// <inheritdoc />
  public override ActionResultStatus EnsureViewDropped(GlobalState owner, ExecutionOptions executionOptions, string catalogName, string schemaName, string nonStandardizedViewName, SqlExecutionStep? sqlExecutionStep)
    => EnsureDropped(owner, executionOptions, sqlExecutionStep, "view", nonStandardizedViewName);

  /// <summary>
  /// kind is spliced in as a keyword, so callers pass only table or view; if exists turns a missing
  /// object into a no-op, and the public methods' catalog and schema arguments are not used.
  /// </summary>
  private ActionResultStatus EnsureDropped(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string kind, string nonStandardizedName)
  {
    var standardizedName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedName, true);

    return PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, $"drop {kind} if exists {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedName)}", null, standardizedName).Item1;
  }

  /// <summary>
  /// Returns one anonymous PL/pgSQL block that adds the column when information_schema lacks it or
  /// adjusts it when its size or nullability differs. Each statement is built as text and turned
  /// into a SQL string literal by ValueAsSqlValue so the block can run it with execute.
  /// </summary>
  private IEnumerable<string> CreateTableFieldDdls(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string nonStandardizedTableName,
    ColumnSpecification column,
    int columnNumber,
    ref ParameterList parameterList)
  {
    if (string.IsNullOrEmpty(nonStandardizedTableName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpsr023",
        "Table name missing.");
    }

    if (column == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpsr006",
        "Column missing for table '" + nonStandardizedTableName + "'.");
    }

    var nonStandardizedColumnName = column.Name;
    var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true);
    var standardizedColumnName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName, true);

    var escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName);
    var escapedColumnName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedColumnName);

    // table_name is shared by all columns of a batch and is added once; column_name carries
    // columnNumber so each column adds a distinct name.
    if (!parameterList.Contains("table_name"))
    {
      parameterList.Add(owner, executionOptions, "table_name", "string", standardizedTableName, null, false, false);
    }

    parameterList.Add(owner, executionOptions, $"column_name{columnNumber}", "string", standardizedColumnName, null, false, false);

    // true asks for the type text used to create the column; the false form below is what is
    // compared with information_schema.columns.data_type.
    var createColumnText = ConvertToDatabaseDatatype(owner, executionOptions, nonStandardizedTableName, column, true);

    // The two definitions differ only in nullability: for a non-nullable integer column with
    // default 0 they read integer not null default 0 and integer null default 0.
    var createColumnDefinitionNotNull = CreateTableFieldDdlHandleCreateColumnDefinition(owner, executionOptions, column, createColumnText, true);
    var createColumnDefinitionSet = CreateTableFieldDdlHandleCreateColumnDefinition(owner, executionOptions, column, createColumnText, false);

    var sqlAddColumnDraft = $"alter /* {"itgenpsr047"} */ table {escapedTableName} add {escapedColumnName} {createColumnDefinitionNotNull}";
    var sqlAddColumn = string.IsNullOrEmpty(sqlAddColumnDraft) ? null : ValueAsSqlValue(owner, executionOptions, sqlAddColumnDraft, "varchar2");

    var sqlAddNotNullConstraintDraft = $"alter /* {"itgenpsr048"} */ table {escapedTableName} alter {escapedColumnName} set not null";
    var sqlAddNotNullConstraint = string.IsNullOrEmpty(sqlAddNotNullConstraintDraft) ? null : ValueAsSqlValue(owner, executionOptions, sqlAddNotNullConstraintDraft, "varchar2");

    var sqlAddColumnWithNullableDraft = $"alter /* {"itgenpsr049"} */ table {escapedTableName} add {escapedColumnName} {createColumnDefinitionSet}";
    var sqlAddColumnWithNullable =
      string.IsNullOrEmpty(sqlAddColumnWithNullableDraft) ? null : ValueAsSqlValue(owner, executionOptions, sqlAddColumnWithNullableDraft, "varchar2");

    // PostgreSQL does not accept the integers 0 and 1 as a boolean value, so they are written as
    // false and true.
    var defaultRule =
      column.DotnetDataType == "boolean" ? column.DefaultRule switch {"0" => "false", "1" => "true", _ => column.DefaultRule} : column.DefaultRule;

    // Emptiness is tested on the raw DefaultRule, but the mapped defaultRule is the expression
    // written.
    var sqlAddDefaultConstraintDraft =
      string.IsNullOrEmpty(column.DefaultRule) ? null : $"alter /* {"itgenpsr050"} */ table {escapedTableName} alter {escapedColumnName} set default {defaultRule}";

    var sqlAddDefaultConstraint =
      string.IsNullOrEmpty(sqlAddDefaultConstraintDraft) ? null : ValueAsSqlValue(owner, executionOptions, sqlAddDefaultConstraintDraft, "varchar2");

    var documentation = column.Documentation;
    // The documentation becomes a literal inside the statement, and the statement becomes a
    // literal for execute, so the documentation is quoted twice.
    var sqlAddColumnCommentDraft = !string.IsNullOrEmpty(documentation) ? $"comment /* {"itgenpsr051"} */ on column {escapedTableName}.{escapedColumnName} is {ValueAsSqlValue(owner, executionOptions, documentation, "varchar2")}" : null;
    var sqlAddColumnComment = string.IsNullOrEmpty(sqlAddColumnCommentDraft) ? null : ValueAsSqlValue(owner, executionOptions, sqlAddColumnCommentDraft, "varchar2");

    var sqlModifyColumnTypeDraft = $"alter /* {"itgenpsr052"} */ table {escapedTableName} alter column {escapedColumnName} set data type {createColumnText}";
    var sqlModifyColumnType = string.IsNullOrEmpty(sqlModifyColumnTypeDraft) ? null : ValueAsSqlValue(owner, executionOptions, sqlModifyColumnTypeDraft, "varchar2");

    // Used in the existing-column branch to move nullability either way to match the
    // specification.
    var columnNullableModification = column.Nullable ? "drop not null" : "set not null";
    var sqlColumnNullableDraft = $"alter /* {"itgenpsr053"} */ table {escapedTableName} alter column {escapedColumnName} {columnNullableModification}";
    var sqlColumnNullable = string.IsNullOrEmpty(sqlColumnNullableDraft) ? null : ValueAsSqlValue(owner, executionOptions, sqlColumnNullableDraft, "varchar2");

    // Without a migration rule the default rule fills existing nulls: a boolean column with
    // DefaultRule 1 has its null rows set to true.
    var migrationRule = !string.IsNullOrEmpty(column.MigrationRule)
      ? column.MigrationRule
      : defaultRule;

    // Expected to be the same on all DMBSes.
    var sqlModifyMigrationRuleAfterColumnCreationDraft = $"update /* {"itgenpsr046"} */ {escapedTableName} set {escapedColumnName} = {migrationRule} where {escapedColumnName} is null";
    var sqlModifyMigrationRuleAfterColumnCreation = string.IsNullOrEmpty(sqlModifyMigrationRuleAfterColumnCreationDraft) ? null : ValueAsSqlValue(owner, executionOptions, sqlModifyMigrationRuleAfterColumnCreationDraft, "varchar2");

    var sql = new StringBuilder(512);

    sql.Append("/* Check column "); sql.Append(column.ToString()); sql.AppendLine(" */");

    // The block has two branches, column missing or column present but failing the size and
    // nullability test; a column that passes the test is left untouched.
    sql.AppendLine("do $$");
    sql.AppendLine("begin");

    sql.AppendLine("  if not exists");
    sql.AppendLine("  ( select 1");
    sql.AppendLine("    from   information_schema.columns cln");
    sql.Append(    "    where  cln.column_name       = '"); sql.Append(standardizedColumnName); sql.AppendLine("'");
    sql.Append(    "    and    cln.table_name        = '"); sql.Append(standardizedTableName);  sql.AppendLine("'");
    sql.AppendLine("  )");
    sql.AppendLine("  then");

    var performAddNotNullConstraint = false;

    // A non-nullable column with a fill rule is added as nullable, filled, then set not null, so
    // the constraint is only checked once every row has a value. Example: a not-null column with
    // migration rule 'new' is added nullable, existing rows get 'new', then set not null follows.
    if (!column.Nullable && !string.IsNullOrEmpty(migrationRule))
    {
      // Migration rule: if not null, then not null constraint can be set later.
      if (!string.IsNullOrEmpty(sqlAddColumnWithNullable))
      {
        sql.Append("    execute "); sql.Append(sqlAddColumnWithNullable); sql.Append(';'); sql.AppendLine();
      }
      performAddNotNullConstraint = true;
    }
    else
    {
      if (!string.IsNullOrEmpty(sqlAddColumn))
      {
        sql.Append("    execute "); sql.Append(sqlAddColumn); sql.Append(';'); sql.AppendLine();
      }
    }

    // The fill also runs for nullable columns whenever a rule exists.
    if (!string.IsNullOrEmpty(migrationRule) && !string.IsNullOrEmpty(sqlModifyMigrationRuleAfterColumnCreation))
    {
      sql.Append("    execute "); sql.Append(sqlModifyMigrationRuleAfterColumnCreation); sql.Append(';'); sql.AppendLine();
    }

    if (performAddNotNullConstraint && !string.IsNullOrEmpty(sqlAddNotNullConstraint))
    {
      sql.Append("    execute "); sql.Append(sqlAddNotNullConstraint); sql.Append(';'); sql.AppendLine();
    }

    if (!string.IsNullOrEmpty(column.DefaultRule) && !string.IsNullOrEmpty(sqlAddDefaultConstraint))
    {
      sql.Append("    execute "); sql.Append(sqlAddDefaultConstraint); sql.Append(';'); sql.AppendLine();
    }

    // This test fails, and the branch runs, when the stored precision, scale or length is below
    // the specification or nullability differs. Example: an existing varchar(50) specified with
    // 100 characters has character_maximum_length 50, below 100, so it is altered; a column with
    // no length limit reports null and passes.
    sql.AppendLine("  elsif not exists");
    sql.AppendLine("  ( select 1");
    sql.AppendLine("    from   information_schema.columns cln");
    sql.Append(    "    where  cln.column_name       = '"); sql.Append(standardizedColumnName); sql.AppendLine("'");
    sql.Append(    "    and    cln.table_name        = '"); sql.Append(standardizedTableName); sql.AppendLine("'");

    if (column.Precision != null)
    {
      sql.Append("    and    cln.numeric_precision   >= ");
      sql.Append(column.Precision);
      sql.AppendLine();
    }

    if (column.Scale != null)
    {
      sql.Append("    and    cln.numeric_scale       >= ");
      sql.Append(column.Scale);
      sql.AppendLine();
    }

    if (column.MaximumLengthCharacters != null)
    {
      sql.Append("    and    ( cln.character_maximum_length  >= ");
      sql.Append(column.MaximumLengthCharacters);
      sql.Append(" or cln.character_maximum_length is null )");
      sql.AppendLine();
    }

    // information_schema reports is_nullable as YES or NO.
    var nullable = column.Nullable ? "YES" : "NO";

    sql.Append("    and    cln.is_nullable = '");
    sql.Append(nullable);
    sql.Append("'");
    sql.AppendLine();
    sql.AppendLine("  )");
    sql.AppendLine("  then");

    if (!string.IsNullOrEmpty(migrationRule))
    {
      sql.Append("    execute "); sql.Append(sqlModifyMigrationRuleAfterColumnCreation); sql.Append(';'); sql.AppendLine();
    }

    // Inside the branch the type is changed only when data_type or a size disagrees, so a column
    // that differs only in nullability keeps its type.
    if (!string.IsNullOrEmpty(sqlModifyColumnType))
    {
      var dataType = ConvertToDatabaseDatatype(owner, executionOptions, nonStandardizedTableName, column, false);

      sql.AppendLine("    if not exists");
      sql.AppendLine("    ( select 1");
      sql.AppendLine("      from   information_schema.columns cln");
      sql.Append(    "      where  cln.column_name       = '"); sql.Append(standardizedColumnName); sql.AppendLine("'");
      sql.Append(    "      and    cln.table_name        = '"); sql.Append(standardizedTableName); sql.AppendLine("'");
      sql.Append(    "      and    cln.data_type         = '"); sql.Append(dataType); sql.AppendLine("'");

      if (column.Precision != null)
      {
        sql.Append("    and    cln.numeric_precision   >= ");
        sql.Append(column.Precision);
        sql.AppendLine();
      }

      if (column.Scale != null)
      {
        sql.Append("    and    cln.numeric_scale       >= ");
        sql.Append(column.Scale);
        sql.AppendLine();
      }

      if (column.MaximumLengthCharacters != null)
      {
        sql.Append("    and    ( cln.character_maximum_length  >= ");
        sql.Append(column.MaximumLengthCharacters);
        sql.Append(" or cln.character_maximum_length is null )");
        sql.AppendLine();
      }

      sql.AppendLine("    )");
      sql.AppendLine("    then");
      sql.Append("      execute "); sql.Append(sqlModifyColumnType); sql.Append(';'); sql.AppendLine();
      sql.AppendLine("    end if;");
    }

    // Nullability is set to the specified value every time this branch runs, even when only a size
    // differed.
    if (!string.IsNullOrEmpty(sqlColumnNullable))
    {
      sql.Append("  execute "); sql.Append(sqlColumnNullable); sql.Append(';'); sql.AppendLine();
    }

    if (!string.IsNullOrEmpty(column.DefaultRule))
    {
      sql.Append("    execute "); sql.Append(sqlAddDefaultConstraint); sql.Append(';'); sql.AppendLine();
    }

    if (!string.IsNullOrEmpty(sqlAddColumnComment))
    {
      sql.Append("    execute "); sql.Append(sqlAddColumnComment); sql.Append(';'); sql.AppendLine();
    }

    sql.AppendLine("  end if;");
    sql.AppendLine("end; $$ language plpgsql;");

    var result = sql.ToString();

    return [result];
  }

  /// <summary>
  /// Builds type text, nullability and default for an add-column clause; with
  /// withNullableModification false the not is never written, giving a nullable definition that the
  /// caller constrains after filling rows.
  /// </summary>
  private static string CreateTableFieldDdlHandleCreateColumnDefinition(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ColumnSpecification column, string createColumnText, bool withNullableModification)
  {
    var createColumnDefinition = new StringBuilder(100);

    createColumnDefinition.Append(createColumnText);

    if (!column.Nullable && withNullableModification)
    {
      createColumnDefinition.Append(" not");
    }

    createColumnDefinition.Append(" null");

    if (!string.IsNullOrEmpty(column.DefaultRule))
    {
      createColumnDefinition.Append(" default ");
      createColumnDefinition.Append(
        column.DotnetDataType == "boolean" ? column.DefaultRule switch {"0" => "false", "1" => "true", _ => column.DefaultRule} : column.DefaultRule);
    }

    return createColumnDefinition.ToString();
  }

  /// <summary>
  /// Returns a PL/pgSQL block that creates the index only when no relation of that name is in the
  /// current schema and, for plain indexes, no equivalent index already covers the same columns.
  /// </summary>
  private string CreateTableIndexDdl(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string nonStandardizedTableName,
    IndexSpecification indexSpecification,
    ref ParameterList parameterList)
  {
    if (string.IsNullOrEmpty(nonStandardizedTableName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpsr028",
        "Table name missing.");
    }

    if (indexSpecification == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpsr007",
        "Index missing for table '" + nonStandardizedTableName + "'.");
    }

    // A null unique expression interpolates as empty text, leaving a plain create index.
    var uniqueExpression = indexSpecification.Unique ? "unique" : null;

    var predicateExpression = string.IsNullOrWhiteSpace(indexSpecification.Predicate)
      ? string.Empty
      : " where " + indexSpecification.Predicate;

    var columnListExpression = indexSpecification
      .GetColumnList(columnName => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, columnName, true));

    // include lists columns stored in the index but not in its key; they are escaped like key
    // columns.
    var includeExpression = indexSpecification.IncludedColumns.Count == 0
      ? string.Empty
      : " include (" + StringifyFormat.JoinNull(", ", indexSpecification.IncludedColumns.Select(includedColumn => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, includedColumn, true))) + ")";

    var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true);
    var standardizedIndexName = GetStandardizedIdentifier(owner, executionOptions, indexSpecification.Name, true);
    var escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName);
    var escapedIndexName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedIndexName);

    // if not exists guards the name, while the block's own checks decide whether this statement is
    // executed at all.
    var sqlCreateIndexAnywayDraft = $"create /* {"itgenpsr057"} */ {uniqueExpression} index if not exists {escapedIndexName} on {escapedTableName} ({columnListExpression}){includeExpression}{predicateExpression}";

    // The equivalence search runs only for requests with no predicate, included or descending
    // columns, because the catalog query below matches only indexes that are just as plain.
    var checkSameIndex = string.IsNullOrWhiteSpace(indexSpecification.Predicate)
      && indexSpecification.IncludedColumns.Count == 0
      && indexSpecification.DescendingColumns.Count == 0;

    // Names are standardized and made literals so they can be compared in order with the attribute
    // names of existing indexes.
    var stringyColumnList = StringifyFormat.JoinNull(", ", indexSpecification.Columns.Select(column => ValueAsSqlValue(owner, executionOptions, GetStandardizedIdentifier(owner, executionOptions, column, true), "varchar2")));
    var stringyIndexName = ValueAsSqlValue(owner, executionOptions, standardizedIndexName, "varchar2");
    var stringyTableName = ValueAsSqlValue(owner, executionOptions, standardizedTableName, "varchar2");

    var sb = new StringBuilder(2048);

    sb.AppendLine("do $$");
    sb.AppendLine("declare");
    // to_regclass gets the escaped name, so quoted identifiers keep their case; it returns null
    // when the table does not exist.
    sb.AppendLine($"  l_table     regclass := to_regclass({ValueAsSqlValue(owner, executionOptions, escapedTableName, "varchar2")});");
    sb.AppendLine("  l_named_on  regclass;");
    sb.AppendLine("  l_same_name text;");
    sb.AppendLine("begin");

    // to_regclass cannot be directly used to find the table on which the index is.
    sb.AppendLine("  select ind.indrelid::regclass");
    sb.AppendLine("  into   l_named_on");
    sb.AppendLine("  from   pg_index ind");
    sb.AppendLine("  join   pg_class cls");
    sb.AppendLine("  on     cls.oid = ind.indexrelid");
    sb.AppendLine($"  where  cls.relname      = {stringyIndexName}");
    sb.AppendLine("  and    cls.relnamespace = current_schema()::regnamespace;");
    sb.AppendLine();

    // A relation of the requested name ends the block: silently if it indexes this table, with a
    // warning if it indexes another, since PostgreSQL names relations uniquely per schema and a
    // create would clash.
    sb.AppendLine("  if l_named_on is not null");
    sb.AppendLine("  then");
    sb.AppendLine("    if l_named_on is distinct from l_table");
    sb.AppendLine("    then");
    sb.AppendLine($"      raise warning '{"itgenpsr222"}: The index % of table % is on table % instead; it is left alone and table % has no index of that name.', {stringyIndexName}, {stringyTableName}, l_named_on, {stringyTableName};");
    sb.AppendLine("    end if;");
    sb.AppendLine();
    sb.AppendLine("    return;");
    sb.AppendLine("  end if;");

    if (checkSameIndex)
    {
      sb.AppendLine();
      sb.AppendLine("  select cls.relname");
      sb.AppendLine("  into   l_same_name");
      sb.AppendLine("  from   pg_index ind");
      sb.AppendLine("  join   pg_class cls");
      sb.AppendLine("  on     cls.oid = ind.indexrelid");
      sb.AppendLine("  where  ind.indrelid = l_table");

      // Unique or not should match
      if (indexSpecification.Unique)
      {
        // Only a unique request needs a unique match; a non-unique request is satisfied by a
        // unique index on the same columns.
        sb.AppendLine("  and    ind.indisunique");
      }

      // Avoid mismatch with Oracle which might have partial predicates.
      sb.AppendLine("  and    ind.indpred is null");

      // Avoid mismatch with Oracle which might have functions on columns.
      sb.AppendLine("  and    ind.indexprs is null");

      // indnatts equal to indnkeyatts means no included columns, and bit 1 of an indoption entry
      // marks a descending column, so only plain ascending key lists match.
      sb.AppendLine("  and    ind.indnatts = ind.indnkeyatts");
      sb.AppendLine("  and    not exists (select 1 from unnest(ind.indoption) opt (flags) where opt.flags & 1 = 1)");

      // The existing key columns, read in key order, must equal the requested list exactly: an
      // index on (a, b) matches a request for a, b but not for b, a.
      sb.AppendLine("  and    array");
      sb.AppendLine("         ( select att.attname::text");
      sb.AppendLine("           from   unnest(ind.indkey) with ordinality key (attnum, position)");
      sb.AppendLine("           join   pg_attribute att");
      sb.AppendLine("           on     att.attrelid = ind.indrelid");
      sb.AppendLine("           and    att.attnum   = key.attnum");
      sb.AppendLine("           order");
      sb.AppendLine("           by     key.position");
      sb.AppendLine($"         ) = array[{stringyColumnList}]::text[]");

      // When several indexes match, a primary key wins, then the lowest name; a plain index
      // requested on id is thus satisfied by a primary key on id.
      sb.AppendLine("  order");
      sb.AppendLine("  by     ind.indisprimary desc");
      sb.AppendLine("  ,      cls.relname");
      sb.AppendLine("  limit  1;");
      sb.AppendLine();

      sb.AppendLine("  if l_same_name is not null");
      sb.AppendLine("  then");
      sb.AppendLine($"    raise notice '{"itgenpsr223"}: The index % of table % is not created: index % is the same.', {stringyIndexName}, {stringyTableName}, l_same_name;");
      sb.AppendLine();
      sb.AppendLine("    return;");
      sb.AppendLine("  end if;");
    }

    sb.AppendLine();
    // Reached only when no check returned earlier; the create statement runs as a literal through
    // execute.
    sb.AppendLine($"  execute {ValueAsSqlValue(owner, executionOptions, sqlCreateIndexAnywayDraft, "varchar2")};");
    sb.AppendLine("end");
    sb.AppendLine("$$;");

    return sb.ToString();
  }
}
