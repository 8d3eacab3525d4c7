/*
 * Generates and runs MySQL schema changes: adding columns, idempotent index, foreign key and check
 * constraint scripts, view (re)creation, and mapping between .NET type names and MySQL column
 * types in both directions. Index and constraint scripts follow one pattern. A query on
 * information_schema picks either a harmless select or the create statement as text and stores it
 * in @preparedStatement. The script then prepares, executes and deallocates it, so rerunning a
 * script on an existing object does nothing. Identifiers are standardized, then escaped for
 * statement text, while existence checks compare standardized names as text literals.
 */
using System;
using System.Linq;

using Draritix.Basics;

using ArgumentAccess;

namespace Draritix.Data.Providers.MySql;

/// <summary>
/// Provider for MySQL.
/// </summary>
// ReSharper disable once UnusedType.Global
public partial class MySqlProvider : AnsiSqlProviderBase
{
    /// <inheritdoc />
    public override ActionResultStatus EnsureColumnExists(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string? nonStandardizedCatalogName,
        string? nonStandardizedSchemaName, string nonStandardizedTableName, ColumnSpecification column,
        SqlExecutionStep sqlExecutionStep)
    {
        // Argument checks run before any lock is taken. A catalog or schema name is rejected
        // outright rather than ignored, so on MySQL callers must pass null or empty for both.
        if (column == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsr005", "Column missing.");
        }

        if (string.IsNullOrEmpty(nonStandardizedTableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsr006", "Table name missing.");
        }

        if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsr049", $"There is no catalog support on the {Name} driver.", nonStandardizedCatalogName);
        }

        if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsr050", $"There is no schema support on the {Name} driver.", nonStandardizedSchemaName);
        }

        // One parameter list instance goes to the statement generator and to every statement run
        // below.
        ParameterList parameters = new ParameterList();

        int columnRank = 0;

        // Names are standardized once here so the lock key, the generated statements and the
        // ClearFieldsCache call in the finally block all use the same form of the table and column
        // name.
        string tableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true)!;
        string columnName = GetStandardizedIdentifier(owner, executionOptions, column.Name, true)!;

        GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableName, false, false);
        GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, columnName, false, false);

        // The shared key serializes this with every other caller that takes it. The second key is
        // built from the column name only, so the same column name in two tables also contends on
        // one key. The keys are taken in this order and released in reverse by the using blocks.
        using (KeyedLock.Enter("lock for any ddl"))
        using (KeyedLock.Enter("ddl" + columnName))
        {
            // Stays Successful when the generator yields nothing or only empty strings.
            ActionResultStatus result = ActionResultStatus.Successful;

            try
            {
                // Statements run one at a time in the order yielded. The first one whose result is
                // not a success state ends the loop, and that result is returned. Example: with
                // three statements where the second fails, the second's status is returned and the
                // third is never sent.
                foreach (string sqlStatementOnTypesDimensionSchema in EnsureColumnExists2(owner, executionOptions, sqlExecutionStep,
                             tableName,
                             column, columnRank, parameters))
                {
                    // Empty or null entries are skipped without calling the database.
                    if (!string.IsNullOrEmpty(sqlStatementOnTypesDimensionSchema))
                    {
                        (result, _) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlStatementOnTypesDimensionSchema,
                            parameters,
                            tableName);

                        if (!result.IsSuccessState())
                        {
                            return result;
                        }
                    }
                }

                return result;
            }
            finally
            {
                // ClearFieldsCache runs for the table on full success, on an early return with a
                // failed status and when a statement throws, so it follows any attempt, even a
                // partial one.
                ClearFieldsCache(owner, executionOptions, sqlExecutionStep, tableName);
            }
        }
    }

    /// <summary>
    /// Builds the tail of a column definition: the given text, then ' not null' or ' null', then an
    /// optional default. When specifyNullability is false, ' null' is written even for a
    /// non-nullable column. The default rule is appended as raw SQL without quoting; only for the
    /// boolean type are the exact texts '0' and '1' turned into false and true. Example:
    /// 'tinyint(1)', non-nullable, specifyNullability true, boolean, default '1' gives 'tinyint(1)
    /// not null default true'.
    /// </summary>
    string BuildColumnDefinition(ColumnSpecification column, string nullReference, bool specifyNullability)
    {
        var result = new System.Text.StringBuilder(100);

        result.Append(nullReference);

        if (!column.Nullable && specifyNullability)
        {
            result.Append(" not");
        }

        result.Append(" null");

        if (!string.IsNullOrEmpty(column.DefaultRule))
        {
            result.Append(" default ");

            string defaultValue = column.DefaultRule;

            if (column.DotnetDataType == "boolean")
            {
                if (column.DefaultRule == "0")
                {
                    defaultValue = "false";
                }
                else if (column.DefaultRule == "1")
                {
                    defaultValue = "true";
                }
            }

            result.Append(defaultValue);
        }

        return result.ToString();
    }

    /// <summary>
    /// Builds a script that creates the index only when information_schema.statistics shows no
    /// index of that name on the table in the current database.
    /// </summary>
    string BuildEnsureIndexScript(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, string tableName, IndexSpecification indexSpecification, ref ParameterList parameters)
    {
        if (indexSpecification == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsr009",
                "Index missing.");
        }

        // A null here interpolates as nothing, so a non-unique index reads 'create index ...'.
        string unique = indexSpecification.Unique ?
            " unique"
            : null;

        string indexName = indexSpecification.Name;

        string standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, tableName, true)!;
        string standardizedIndexName = GetStandardizedIdentifier(owner, executionOptions, indexName, true)!;

        string escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName, false, false);
        string escapedIndexName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedIndexName, false, false);

        // Included columns and filter predicates are rejected with a translated validation error
        // and hint before any SQL is built; the message arguments are the index name and the table
        // name as passed in.
        if (indexSpecification.IncludedColumns.Count != 0 || !string.IsNullOrWhiteSpace(indexSpecification.Predicate))
        {
            throw new ValidationException(owner, executionOptions, "itgenmsr101",
                StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_msr101_msg_par2", "MySQL makes no index with included columns or a filter, which index '{0}' of table '{1}' specifies."),
                    indexSpecification.Name,
                    tableName),
                TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_msr101_hint", "Specify the index for MySQL without included columns and filter, such as with the included columns as last columns of the index."),
                null,
                indexSpecification.Name);
        }

        var result = new System.Text.StringBuilder(512);

        // Column names are escaped one by one through the callback; GetColumnList decides how they
        // are joined.
        string columnList = indexSpecification.GetColumnList(p => GetEscapedIdentifier(owner, executionOptions,
            sqlExecutionStep, p, false, false));

        string createIndex =
            $"create{unique} index {escapedIndexName} on {escapedTableName} ({columnList});";

        // Both branches are rendered by ValueAsSqlValue as varchar2 values, so the if expression
        // yields one statement text; the 'STOP' select is what runs when the index already exists.
        string sqlToDoWhenIndexExists =
            ValueAsSqlValue(owner, executionOptions, "select 'STOP' /* itgenmsr025, No action required, nor the next step. */",
                "varchar2");

        string sqlToDoWhenIndexDoesntExist =
            ValueAsSqlValue(owner, executionOptions, createIndex, "varchar2");

        // The existence check compares standardized, unescaped names as text literals, while the
        // create statement uses the escaped forms, because information_schema holds plain names.
        // table_schema = database() limits the check to the current database.
        result.AppendLine($"set /* {"itgenmsr032"} */ @preparedStatement = ");
        result.AppendLine("(");
        result.AppendLine("  select if");
        result.AppendLine("         ( ( select count(*)");
        result.AppendLine($"             from   information_schema.statistics stc");
        result.AppendLine($"             where  stc.table_name = {AsTextLiteral(standardizedTableName)}");
        result.AppendLine($"             and    stc.table_schema = database()");
        result.AppendLine($"             and    stc.index_name = {AsTextLiteral(standardizedIndexName)}");
        result.AppendLine("           ) > 0");
        result.AppendLine($"        , {sqlToDoWhenIndexExists}");
        result.AppendLine($"        , {sqlToDoWhenIndexDoesntExist}");
        result.AppendLine("        )");
        result.AppendLine($");");
        result.AppendLine();
        // The chosen text only becomes executable through prepare. The statement name is fixed,
        // and deallocate releases it so a later script in the same session can prepare under the
        // same name.
        result.AppendLine("prepare bribetra_ensure_index_exists from @preparedStatement;");
        result.AppendLine("execute bribetra_ensure_index_exists;");
        result.AppendLine("deallocate prepare bribetra_ensure_index_exists;");

        return result.ToString();
    }

    /// <summary>
    /// Builds an alter table statement adding the foreign key, with delete and update clauses from
    /// BuildForeignKeyDeleteClause appended directly after the referenced column list. It wraps
    /// this in the constraint existence script with type FOREIGN KEY. The table name is escaped as
    /// passed, without standardization, and is used as passed in the existence check.
    /// </summary>
    string BuildForeignKeyScript(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string tableName, ForeignKeySpecification foreignKeySpecification)
    {
        string standardizedFkName = GetStandardizedIdentifier(owner, executionOptions, foreignKeySpecification.Name, true);
        string standardizedReferencedTableName = GetStandardizedIdentifier(owner, executionOptions, foreignKeySpecification.ReferencedTableName, true);

        string escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableName, false, false);
        string escapedFkName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedFkName, false, false);
        string escapedReferencedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedReferencedTableName, false, false);

        // Column lists are escaped with the fourth argument set to true, unlike the table and
        // constraint names, and joined with a comma and space through StringifyFormat.JoinNull.
        string columnList = StringifyFormat.JoinNull(", ", foreignKeySpecification.Columns.Select(p => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, p, true, false)));
        string referencedColumnList = StringifyFormat.JoinNull(", ", foreignKeySpecification.ReferencedColumns.Select(p => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, p, true, false)));

        string createForeignKey =
            $"alter /* {"itgenmsr099"} */ table {escapedTableName} add constraint {escapedFkName} foreign key ({columnList}) references {escapedReferencedTableName} ({referencedColumnList})"
            +
            BuildForeignKeyDeleteClause("delete", foreignKeySpecification.OnDelete)
            +
            BuildForeignKeyDeleteClause("update", foreignKeySpecification.OnUpdate);

        return
            this.BuildEnsureConstraintScript(owner, executionOptions, tableName, standardizedFkName, "FOREIGN KEY", createForeignKey);
    }

    /// <summary>
    /// Same pattern for a check constraint: the expression is inserted verbatim inside check ( ),
    /// so it must already be valid MySQL, and the script is wrapped with constraint type CHECK.
    /// </summary>
    string BuildCheckConstraintScript(in GlobalState owner,
        ExecutionOptions executionOptions, in SqlExecutionStep sqlExecutionStep,
        in string tableName, CheckConstraintSpecification checkConstraintSpecification)
    {
        string standardizedCheckName = GetStandardizedIdentifier(owner, executionOptions, checkConstraintSpecification.Name, true);

        string escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableName, false, false);
        string escapedCheckName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedCheckName, false, false);

        string createCheck =
            $"alter /* {"itgenmsr100"} */ table {escapedTableName} add constraint {escapedCheckName} check ({checkConstraintSpecification.Expression})";

        return
            BuildEnsureConstraintScript(owner, executionOptions, tableName, standardizedCheckName, "CHECK", createCheck);
    }

    /// <summary>
    /// Shared existence wrapper for constraints. It counts rows in
    /// information_schema.table_constraints matching the current database, table, constraint name
    /// and constraint type, and runs createConstraint only when the count is zero. Because the type
    /// is part of the filter, a same-named constraint of another type does not count as existing,
    /// and the create statement is attempted.
    /// </summary>
    string BuildEnsureConstraintScript(in GlobalState owner,
        ExecutionOptions executionOptions,
        in string tableName, in string constraintName,
        in string constraintType,
        in string createConstraint)
    {
        string sqlToDoWhenConstraintExists =
            ValueAsSqlValue(owner, executionOptions, "select 'STOP' /* itgenmsr025, No action required, nor the next step. */",
                "varchar2");

        string sqlToDoWhenConstraintDoesntExist =
            ValueAsSqlValue(owner, executionOptions, createConstraint, "varchar2");

        System.Text.StringBuilder result = new System.Text.StringBuilder(512);
        result.AppendLine("set @preparedStatement = ");
        result.AppendLine("(");
        result.AppendLine("  select if");
        result.AppendLine("         ( ( select count(*)");
        result.AppendLine($"             from   information_schema.table_constraints tcn");
        result.AppendLine($"             where  tcn.constraint_schema = database()");
        result.AppendLine($"             and    tcn.table_name = {AsTextLiteral(tableName)}");
        result.AppendLine($"             and    tcn.constraint_name = {AsTextLiteral(constraintName)}");
        result.AppendLine($"             and    tcn.constraint_type = {AsTextLiteral(constraintType)}");
        result.AppendLine("           ) > 0");
        result.AppendLine($"        , {sqlToDoWhenConstraintExists}");
        result.AppendLine($"        , {sqlToDoWhenConstraintDoesntExist}");
        result.AppendLine("        )");
        result.AppendLine(");");
        result.AppendLine();
        // Uses a different fixed statement name than the index script, with the same prepare,
        // execute and deallocate sequence.
        result.AppendLine("prepare bribetra_ensure_constraint_exists from @preparedStatement;");
        result.AppendLine("execute bribetra_ensure_constraint_exists;");
        result.AppendLine("deallocate prepare bribetra_ensure_constraint_exists;");

        return result.ToString();
    }

    /// <inheritdoc />
    public override string ConvertToDatabaseDatatype(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string tableName,
        ColumnSpecification column,
        bool includeLength)
    {
        // Maps the column's .NET type name to a MySQL type. With includeLength false the result is
        // a bare type name. With it true, fixed suffixes such as '(6)' or ' unsigned' are added,
        // and types flagged as having a length get a length or a precision and scale appended
        // after the switch. The table name is only checked and used in messages and exception
        // data.
        if (string.IsNullOrEmpty(tableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsr010", "Table name missing.");
        }

        if (column == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsr011", "Column specification missing.");
        }

        bool dataTypeHasLength;
        string databaseDataType;

        try
        {
            switch (column.DotnetDataType)
            {
                // With includeLength false, boolean and byte both map to bare 'tinyint', so the
                // unsigned and display-width details appear only in the full form.
                case "boolean":
                    dataTypeHasLength = false;
                    databaseDataType = includeLength ? "tinyint(1)" : "tinyint";
                    break;

                case "byte":
                    dataTypeHasLength = false;
                    databaseDataType = includeLength ? "tinyint unsigned" : "tinyint";
                    break;

                // Lengths from 1 to 21844 map to varbinary with a length. A length of 0 or larger
                // than 21844 falls back to blob with no suffix, and so does null, because the <=
                // 21844 test is false for null.
                case "byte[]":
                    dataTypeHasLength = column.MaximumLengthCharacters is not 0 and <= 21844;
                    databaseDataType = dataTypeHasLength ? "varbinary" : "blob";
                    break;

                case "char":
                    dataTypeHasLength = true;
                    databaseDataType = "char";
                    break;

                case "datetime":
                    dataTypeHasLength = false;
                    databaseDataType = includeLength ? "datetime(6)" : "datetime";
                    break;

                case "datetimeoffset":
                    dataTypeHasLength = false;
                    databaseDataType = includeLength ? "datetime(6)" : "datetime";
                    break;

                // Setting precision or scale selects numeric, with the values appended after the
                // switch. With neither set, the result is decimal(65,30) when includeLength is
                // true.
                case "decimal":

                    if (column.Precision != null || column.Scale != null)
                    {
                        dataTypeHasLength = true;
                        databaseDataType = "numeric";
                    }
                    else
                    {
                        dataTypeHasLength = false;
                        databaseDataType = includeLength ? "decimal(65,30)" : "decimal";
                    }

                    break;

                case "double":

                    dataTypeHasLength = false;
                    databaseDataType = "double";
                    break;

                case "float":

                    dataTypeHasLength = false;
                    databaseDataType = "float";
                    break;

                // A guid is stored as 36-character text in the full form.
                case "guid":
                    dataTypeHasLength = false;
                    databaseDataType = includeLength ? "char(36)" : "char";
                    break;

                case "int16":
                    dataTypeHasLength = false;
                    databaseDataType = "smallint";
                    break;

                case "uint16":
                    dataTypeHasLength = false;
                    databaseDataType = includeLength ? "smallint unsigned" : "smallint";
                    break;

                case "int32":
                    dataTypeHasLength = false;
                    databaseDataType = "int";
                    break;

                case "uint32":
                    dataTypeHasLength = false;
                    databaseDataType = includeLength ? "integer unsigned" : "integer";
                    break;

                case "int64":
                    dataTypeHasLength = false;
                    databaseDataType = "bigint";
                    break;

                case "uint64":
                    dataTypeHasLength = false;
                    databaseDataType = includeLength ? "bigint unsigned" : "bigint";
                    break;

                case "sbyte":
                    dataTypeHasLength = false;
                    databaseDataType = "tinyint";
                    break;

                case "null":
                case "string":

                    // Same rule as byte[]: with includeLength, length 100 gives varchar(100),
                    // while a length of 30000, 0 or null gives text.
                    dataTypeHasLength = column.MaximumLengthCharacters is not 0 and <= 21844;
                    databaseDataType = dataTypeHasLength ? "varchar" : "text";
                    break;

                case "timespan":

                    dataTypeHasLength = false;
                    databaseDataType = includeLength ? "time(6)" : "time";
                    break;

                // Object, a null type name and any unmatched name each throw with their own code;
                // these throws are inside the try, so they also receive the exception data below.
                case "object":
                    throw new DraritixSystemException(owner, executionOptions, "itgenmsr012", "Unsupported .NET data type on MySQL: " + column.DotnetDataType);

                case null:
                    throw new DraritixSystemException(owner, executionOptions, "itgenmsr044", "Unsupported .NET data type on MySQL: " + column.DotnetDataType);

                default:
                    throw new DraritixSystemException(owner, executionOptions, "itgenmsr013", "Unmapped .NET data type for MySQL: " + column.DotnetDataType);
            }

            // Only types flagged in the switch get a suffix here, and only in the full form.
            if (dataTypeHasLength && includeLength)
            {
                var sb = new System.Text.StringBuilder(64);
                sb.Append(databaseDataType);

                // For these types dataTypeHasLength is true only for lengths 1 to 21844, so the
                // stored length is what goes inside the parentheses.
                if (column.DotnetDataType == "string"
                    ||
                    column.DotnetDataType == "null"
                    ||
                    column.DotnetDataType == "byte[]")
                {
                    sb.Append('(');

                    if (column.MaximumLengthCharacters is null or 0 or > 21844)
                    {
                        sb.Append("MAX");
                    }
                    else
                    {
                        sb.Append(column.MaximumLengthCharacters);
                    }

                    sb.Append(')');
                }

                // Once either precision or scale is set, both must be; a half-specified pair
                // throws. The pair goes through RangeCalculator.ClampRange with 65 and 30 passed
                // as limits, and the returned values are written. For example, (10, 2) yields
                // numeric(10,2) when returned unchanged.
                if (column.Precision != null || column.Scale != null)
                {
                    if (column.Precision == null || column.Scale == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenmsr014", $"Scale or precision is null for column '{tableName}.{column.Name}'.");
                    }

                    (short precision, short scale) = RangeCalculator.ClampRange(
                        column.Precision.Value, column.Scale.Value,
                        65, 30, false);

                    sb.Append('(');
                    sb.Append(precision);
                    sb.Append(',');
                    sb.Append(scale);
                    sb.Append(')');
                }

                databaseDataType = sb.ToString();
            }

            return databaseDataType;
        }
        catch (Exception e)
        {
            // Adds table and column details to the exception data under fixed keys, reading column
            // values null-safely, then rethrows with throw; so the original stack trace is kept.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-convert-datatype-table-name", tableName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-convert-datatype-column-name", column?.Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-convert-datatype-column-nullable", column?.Nullable);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-convert-datatype-column-length", column?.MaximumLengthCharacters);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-convert-datatype-column-scale", column?.Scale);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-convert-datatype-column-precision", column?.Precision);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-convert-datatype-column-datatype", column?.DotnetDataType);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-convert-datatype-column-origin", column?.Origin);
            throw;
        }
    }

    /// <inheritdoc />
    protected override (short? newPrecision, short? newScale, bool newNullable) FixWrongMetadataColumnDataType(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string dotnetDataType, string databaseDataType,
        short? originalPrecision, short? originalScale, bool originalNullable,
        string columnName)
    {
        // Corrects precision, scale and nullability read back from the database. Nullability
        // passes through unchanged on every path. Float and double columns lose precision and
        // scale, and a non-numeric .NET type returns null for both whatever the database type.
        short? resultPrecision = originalPrecision;
        short? resultScale = originalScale;
        bool resultNullable = originalNullable;

        if (databaseDataType == "float")
        {
            resultPrecision = null;
            resultScale = null;
        }

        if (databaseDataType == "double")
        {
            resultPrecision = null;
            resultScale = null;
        }

        if (!DotnetDataType.IsNumericDataType(dotnetDataType))
        {
            return (null, null, resultNullable);
        }

        // Integer-like database types get a fixed precision with scale 0: bit 1, bigint 19, int
        // 10, mediumint 8, smallint 5, tinyint 3. Any other database type, such as decimal, keeps
        // the original values. Example: .NET type int32 read as int with precision 11 returns
        // precision 10 and scale 0, provided int32 counts as numeric.
        if (databaseDataType == "bit")
        {
            resultPrecision = 1;
            resultScale = 0;
        }

        if (databaseDataType == "bigint")
        {
            resultPrecision = 19;
            resultScale = 0;
        }

        if (databaseDataType == "int")
        {
            resultPrecision = 10;
            resultScale = 0;
        }

        if (databaseDataType == "mediumint")
        {
            resultPrecision = 8;
            resultScale = 0;
        }

        if (databaseDataType == "smallint")
        {
            resultPrecision = 5;
            resultScale = 0;
        }

        if (databaseDataType == "tinyint")
        {
            resultPrecision = 3;
            resultScale = 0;
        }

        return (resultPrecision, resultScale, resultNullable);
    }

    /// <inheritdoc />
    public override ActionResultStatus MaintainView(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string nonStandardizedViewName,
        string viewDefinition,
        bool replaceWhenExists,
        out long rowsAffected)
    {
        // Trace output is written before the arguments are validated, so a call with a missing
        // view name still produces a trace entry.
        if (replaceWhenExists)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Replace definition of view '{nonStandardizedViewName}'.", "itgenmsr063");
        }
        else
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Define view '{nonStandardizedViewName}'.", "itgenmsr064");
        }

        if (string.IsNullOrEmpty(nonStandardizedViewName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsr015",
                "View name is missing.");
        }

        if (string.IsNullOrEmpty(viewDefinition))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsr016",
                "View definition is missing.");
        }

        ActionResultStatus result;

        // When the provider is not open, nothing is sent: an error is traced and Error is returned
        // instead of throwing. rowsAffected is -1 on every path.
        if (IsOpened)
        {
            rowsAffected = -1;
            result = ActionResultStatus.Successful;

            string standardizedViewName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedViewName, true);
            string escapedViewName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedViewName, false, false);
            bool performCreate = true;

            // Only the per-name key is taken here, not the shared DDL key used when adding
            // columns.
            using (KeyedLock.Enter("ddl" + standardizedViewName))
            {
                // With replacement, a script drops the view when information_schema.views lists it
                // for the current database, and otherwise runs 'select 1'. The create step runs
                // only when this step returns a success state, so a failed drop leaves that
                // failure as the result.
                if (replaceWhenExists)
                {
                    System.Text.StringBuilder sbDropViewIfExists = new System.Text.StringBuilder(512);
                    // Built as one interpolated literal with CRLF line breaks; the drop statement
                    // is passed as a text literal so the if expression can return it for prepare.
                    sbDropViewIfExists.AppendLine($"set /* {"itgenmsr033"} */ @preparedStatement =\r\n(\r\n  select if\r\n         ( ( select count(*)\r\n             from   information_schema.views\r\n             WHERE  table_name = {AsTextLiteral(standardizedViewName)}\r\n             and    table_schema = database()\r\n           ) > 0\r\n        , {AsTextLiteral("drop view " + escapedViewName)}\r\n        , 'select 1'\r\n        )\r\n);\r\n\r\nprepare bribetra_drop_view_if_exists from @preparedStatement;\r\nexecute bribetra_drop_view_if_exists;\r\ndeallocate prepare bribetra_drop_view_if_exists;\r\n");

                    string sqlAction = sbDropViewIfExists.ToString();
                    (result, _) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlAction, null, standardizedViewName);

                    performCreate = result.IsSuccessState();
                }

                // Without replacement, create view is sent directly, and the database's response
                // becomes the result.
                if (performCreate)
                {
                    // The view definition is appended after 'as' unchanged, so it must be a
                    // complete select in MySQL syntax.
                    System.Text.StringBuilder sbCreateView = new System.Text.StringBuilder(512);
                    sbCreateView.Append("create view ");
                    sbCreateView.AppendLine(escapedViewName);
                    sbCreateView.AppendLine("as");
                    sbCreateView.Append(viewDefinition);

                    string sqlAction = sbCreateView.ToString();
                    (result, _) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlAction, null, standardizedViewName);
                }
            }
        }
        else
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Maintain view not possible since provider not open.", "itgenmsr067", LoggingLevel.Error);
            rowsAffected = -1;
            result = ActionResultStatus.Error;
        }

        return result;
    }
}
