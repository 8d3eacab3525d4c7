using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Building and running the SQL statements of the provider: where clauses and their parameters,
/// sorting, commands, readers and the errors they raise.
/// </summary>
public abstract partial class AnsiSqlProviderBase
{
    /// <summary>
    /// Guards the creation of the process-wide slow statement diagnostics.
    /// </summary>
    private static readonly object diagnosticsLock = new();

    /// <summary>
    /// Text dialect of the statements for the slow statement fingerprints: quotes doubled, no backslash escapes.
    /// </summary>
    private static readonly StatementTextDialect textDialect = new();

    /// <summary>
    /// Restrictions of the schema collections which are filled when probing the columns of an object.
    /// </summary>
    private static readonly HashSet<string> probeRestrictionNames = new(StringComparer.OrdinalIgnoreCase) { "Catalog", "Owner", "Schema", "Table", "TableName", "Table_Name" };

    /// <summary>
    /// Statement listing the native routines; none by default.
    /// </summary>
    protected virtual string SqlGetNativeRoutines => null;

    /// <summary>
    /// Statement listing the parameters of a native routine; none by default.
    /// </summary>
    protected virtual string SqlGetNativeRoutineParameters => null;

    /// <summary>
    /// Statement giving the source of a native routine; none by default.
    /// </summary>
    protected virtual string SqlGetNativeRoutineBodySource => null;

    /// <summary>
    /// Arguments of the statement giving the source of a native routine; those of its parameters by default.
    /// </summary>
    protected virtual ParameterList GetNativeRoutineSourceArguments(GlobalState owner, ExecutionOptions executionOptions, NativeRoutine routine) => GetNativeRoutineParameterArguments(owner, executionOptions, routine);

    /// <summary>
    /// Whether the column layout of a statement may be remembered; not by default.
    /// </summary>
    protected virtual bool ColumnMappingCacheSupported => false;

    /// <summary>
    /// The layout of the columns of a result as the driver reports it; null when the driver reports none (by default).
    /// </summary>
    protected virtual ColumnSchemaInfo[] GetColumnSchemaInfo(IDataReader dataReader) => null;

    /// <summary>
    /// Whether the layout of a statement can be asked with a describing statement; not by default.
    /// </summary>
    protected virtual bool CanDescribeStatement => false;

    /// <summary>
    /// Arguments of the statement listing the parameters of a native routine.
    /// </summary>
    protected virtual ParameterList GetNativeRoutineParameterArguments(GlobalState owner, ExecutionOptions executionOptions, NativeRoutine routine)
    {
        var result = new ParameterList();

        result.Add(owner, executionOptions, "catalog_name", "string", routine.CatalogName);
        result.Add(owner, executionOptions, "schema_name", "string", routine.SchemaName);
        result.Add(owner, executionOptions, "routine_name", "string", routine.Name);

        return result;
    }

    /// <summary>
    /// Last changes to a statement before it is executed; none by default.
    /// </summary>
    protected virtual string HandleSqlBeforeExecute(GlobalState owner, ExecutionOptions executionOptions, string actionSql) => actionSql;

    /// <summary>
    /// Prepares a statement of which the rows are read; see <see cref="HandleSqlBeforeExecute"/>.
    /// </summary>
    protected virtual string PrepareActionSql(GlobalState owner, ExecutionOptions executionOptions, string actionSql) => HandleSqlBeforeExecute(owner, executionOptions, actionSql);

    /// <summary>
    /// Prepares a pass-through statement of which the rows are read.
    /// </summary>
    protected virtual string PreparePassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, string actionSql) => PrepareActionSql(owner, executionOptions, actionSql);

    /// <summary>
    /// Sets properties of a new data reader, such as its fetch size; none by default.
    /// </summary>
    protected virtual void SetDataReaderProperties(GlobalState owner, ExecutionOptions executionOptions, IDataReader dataReader)
    {
    }

    /// <summary>
    /// Binds the parameters to the command.
    /// </summary>
    protected void AddParameters(GlobalState owner, ExecutionOptions executionOptions, IDbCommand command, ParameterList parameters)
    {
        string sql = command.CommandText;

        BuildActionCommand(owner, executionOptions, ref sql, parameters, command);
    }

    /// <summary>
    /// Executes the command into a reader, with the provider's reader properties set.
    /// </summary>
    protected DbDataReader ExecuteReaderSafe(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DbCommand command, CommandBehavior behavior)
    {
        sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

        DbDataReader dataReader = command.ExecuteReader(behavior);

        SetDataReaderProperties(owner, executionOptions, dataReader);

        return dataReader;
    }

    /// <summary>
    /// The .NET type of a value read from the reader.
    /// </summary>
    protected virtual Type GetDataReaderFieldType(GlobalState owner, ExecutionOptions executionOptions, IDataReader dataReader, int ordinal, DatabaseColumn column, object value)
    {
        return dataReader.GetFieldType(ordinal);
    }

    /// <summary>
    /// Describes the columns of the reader in <paramref name="fields"/>.
    /// </summary>
    protected virtual void EnumerateFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, IDataReader dataReader, DatabaseColumnDefinitionCollection fields, string sql)
    {
        for (int ordinal = 0; ordinal < dataReader.FieldCount; ordinal++)
        {
            fields.Add(owner, executionOptions,
                new DatabaseColumn(owner, executionOptions, ordinal, dataReader.GetName(ordinal),
                    DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, dataReader.GetFieldType(ordinal)).ToLowerInvariant(),
                    dataReader.GetDataTypeName(ordinal)));
        }
    }

    /// <summary>
    /// Reads all rows of the reader into the result set.
    /// </summary>
    protected virtual void ReadDataReader(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IConnection connection, ResultSet resultSet, IDataReader dataReader)
    {
        var seenUnknownDatabaseDataTypes = new HashSet<string>();
        int fieldCount = dataReader.FieldCount;

        while (dataReader.Read())
        {
            resultSet.Data.Add(ReadDataReaderRow(owner, executionOptions, sqlExecutionStep, sparseArrayPool, dataReader, resultSet.Fields, fieldCount, seenUnknownDatabaseDataTypes));
        }
    }

    /// <summary>
    /// Runs a query on the connection and reads all its rows.
    /// </summary>
    protected ResultSet RetrieveSimpleResultSet(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, string sql, ParameterList parameters, string description)
    {
        try
        {
            using DbCommand command = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, null);

            BuildActionCommand(owner, executionOptions, ref sql, parameters, command);

            using DbDataReader dataReader = ExecuteReaderSafe(owner, executionOptions, sqlExecutionStep, command, CommandBehavior.Default);

            var result = new ResultSet(owner, executionOptions, Manager);

            EnumerateFields(owner, executionOptions, sqlExecutionStep, connection, dataReader, result.Fields, sql);
            ReadDataReader(owner, executionOptions, sqlExecutionStep, executionOptions.GetSparseArrayObjectPool(), connection, result, dataReader);

            return result;
        }
        catch (Exception exception)
        {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-simple-result-set-description", description, false);

            throw HandleException(owner, executionOptions, sqlExecutionStep, connection, exception, sql, parameters);
        }
    }

    /// <summary>
    /// Runs a query on the connection and gives the first value of its first row; null when it has no row.
    /// </summary>
    protected object RetrieveSimpleScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, string sql, ParameterList parameters, string description)
    {
        ResultSet resultSet = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection, sql, parameters, description);

        return resultSet.Data.Count == 0 ? null : resultSet.Data[0][0];
    }

    /// <summary>
    /// The exception to raise for a failure while running a statement: converted into a
    /// <see cref="DatabaseException"/> when the database explains it, with the statement, its
    /// parameters and the provider's properties attached.
    /// </summary>
    protected Exception HandleException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, Exception exception, string sql, ParameterList parameters)
    {
        Exception result = exception;

        try
        {
            if (exception is not DatabaseException
                && DatabaseException.TryConvert(owner, executionOptions, this, sqlExecutionStep, connection as Connection, exception, "itgenase704", out DatabaseException converted))
            {
                result = converted;
            }
        }
        catch (Exception conversionException)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not convert exception due to {conversionException}", "itgenase330");
        }

        if (sql != null)
        {
            result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-statement", sql, false);
        }

        if (parameters != null)
        {
            result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-parameters", parameters.ToString(), false);
        }

        AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, connection, result);

        return result;
    }

    /// <inheritdoc cref="HandleException(GlobalState, ExecutionOptions, SqlExecutionStep, IConnection, Exception, string, ParameterList)"/>
    protected Exception HandleException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception exception, string sql, ParameterList parameters)
        => HandleException(owner, executionOptions, sqlExecutionStep, null, exception, sql, parameters);

    /// <inheritdoc cref="HandleException(GlobalState, ExecutionOptions, SqlExecutionStep, IConnection, Exception, string, ParameterList)"/>
    protected Exception HandleException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception exception)
        => HandleException(owner, executionOptions, sqlExecutionStep, null, exception, null, null);

    /// <inheritdoc cref="HandleException(GlobalState, ExecutionOptions, SqlExecutionStep, IConnection, Exception, string, ParameterList)"/>
    protected Exception HandleException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, Exception exception, (string, ParameterList)[] sqlStatements)
        => HandleException(owner, executionOptions, sqlExecutionStep, connection, exception,
                           sqlStatements == null ? null : string.Join(Environment.NewLine, sqlStatements.Select(statement => statement.Item1)),
                           sqlStatements?.Length == 1 ? sqlStatements[0].Item2 : null);

    /// <inheritdoc cref="HandleException(GlobalState, ExecutionOptions, SqlExecutionStep, IConnection, Exception, string, ParameterList)"/>
    protected Exception HandleException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception exception, (string, ParameterList)[] sqlStatements)
        => HandleException(owner, executionOptions, sqlExecutionStep, null, exception, sqlStatements);

    /// <summary>
    /// The query objects whose where clauses are run as separate statements; the query object itself.
    /// </summary>
    protected virtual IEnumerable<QueryObject> FlattenQueryObject(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
    {
        return new[] { queryObject };
    }

    /// <summary>
    /// The where clause of the filters of the query object, starting with "where"; null without filters.
    /// The bind variables are numbered as in <see cref="GetQueryObjectSqlParameters"/>.
    /// </summary>
    protected string GetQueryObjectSqlWhereClause(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, bool suppressWhere, bool allowSampling, bool allowStandardize)
    {
        if (queryObject?.FilterGroups == null || queryObject.FilterGroups.Count == 0)
        {
            return null;
        }

        var result = new StringBuilder();
        int parameterCounter = 0;
        int numberOfItemsInGroups = 0;
        bool needsWhere = !suppressWhere;
        bool first = true;

        foreach (FilterGroup filterGroup in queryObject.FilterGroups)
        {
            string clause = GetFilterGroupSqlWhereClause(owner, executionOptions, sqlExecutionStep, filterGroup, queryObject, allowStandardize,
                                                         ref parameterCounter, ref numberOfItemsInGroups, ref needsWhere, first && suppressWhere);

            if (!string.IsNullOrEmpty(clause))
            {
                result.Append(clause);
                first = false;
            }
        }

        return result.Length == 0 ? null : result.ToString();
    }

    /// <summary>
    /// The bind variables of the filters of the query object, numbered in the order of
    /// <see cref="GetQueryObjectSqlWhereClause"/>; null without a query object.
    /// </summary>
    protected ParameterList GetQueryObjectSqlParameters(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
    {
        if (queryObject == null)
        {
            return null;
        }

        var result = new ParameterList();
        int parameterCounter = 0;

        foreach (FilterGroup filterGroup in queryObject.FilterGroups ?? Enumerable.Empty<FilterGroup>())
        {
            ParameterList groupParameters = GetFilterGroupSqlParameters(owner, executionOptions, filterGroup, ref parameterCounter);

            if (groupParameters != null)
            {
                result.AddRange(owner, executionOptions, groupParameters);
            }
        }

        return result;
    }

    /// <summary>
    /// The select statement of a sub query of an in or not in filter: its selected columns from the
    /// table of its filter base, with the where clause of its filters. The bind variables continue the
    /// numbering of the enclosing clause through <paramref name="parameterCounter"/>, in the order in
    /// which the parameters of the sub query are added.
    /// </summary>
    private string GetSubFilterSqlStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SubQueryObject subQueryObject, QueryObject parentQueryObject, bool allowStandardize, ref int parameterCounter)
    {
        EntityFieldCollection filterBase = subQueryObject.FilterBase
            ?? throw new DraritixSystemException(owner, executionOptions, "itgenase705", "Missing table of the sub query.");

        if (subQueryObject.SelectFields == null || subQueryObject.SelectFields.Count == 0)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase706", $"The sub query on '{filterBase.GetFullQualifiedName(owner, executionOptions)}' selects no column.");
        }

        ObjectDefinition objectDefinition = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, filterBase.GetFullQualifiedName(owner, executionOptions), true).Item2?.FirstOrDefault().Value;

        var sb = new StringBuilder(128);

        sb.Append(GetSqlPrefixSelect(owner, executionOptions, subQueryObject));
        sb.Append(' ');
        sb.Append(string.Join(", ", subQueryObject.SelectFields.Select(column => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, column.Name, allowStandardize, false))));
        sb.Append(' ');
        sb.Append(SQL_KEYWORD_FROM);
        sb.Append(' ');
        sb.Append(GetEscapedTableName(owner, executionOptions, sqlExecutionStep, subQueryObject, filterBase, objectDefinition, allowStandardize));

        int numberOfItemsInGroups = 0;
        bool needsWhere = true;

        foreach (FilterGroup filterGroup in subQueryObject.FilterGroups ?? Enumerable.Empty<FilterGroup>())
        {
            string clause = GetFilterGroupSqlWhereClause(owner, executionOptions, sqlExecutionStep, filterGroup, subQueryObject, allowStandardize,
                                                         ref parameterCounter, ref numberOfItemsInGroups, ref needsWhere);

            if (!string.IsNullOrEmpty(clause))
            {
                sb.Append(' ');
                sb.Append(clause.Trim());
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// The metadata of an object that the columns of the database did not give: the object as the
    /// metadata of the data container holds it.
    /// </summary>
    protected virtual (ActionResultStatus, DataContainerColumnMetadata, string, string, string) GetObjectMetadataFallback(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string objectName, bool raiseErrorIfNotFound)
        => base.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, objectName, raiseErrorIfNotFound);

    /// <inheritdoc cref="GetObjectMetadataFallback(GlobalState, ExecutionOptions, SqlExecutionStep, string, bool)"/>
    protected virtual (ActionResultStatus, DataContainerColumnMetadata, string, string, string) GetObjectMetadataFallback(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectSpecification objectSpecification, bool raiseErrorIfNotFound)
        => base.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, objectSpecification, raiseErrorIfNotFound);

    /// <summary>
    /// The "order by" clause of the sort expressions of the query object; null without sorting.
    /// </summary>
    protected string GetSortClause(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
    {
        if (queryObject?.SortExpressions == null || queryObject.SortExpressions.Count == 0)
        {
            return null;
        }

        return SQL_KEYWORD_ORDER_BY + " "
            + string.Join(", ", queryObject.SortExpressions.Select(sortExpression =>
                GetEscapedIdentifier(owner, executionOptions, null, sortExpression.Field.Name, true, false)
                + (sortExpression.SortDirection == SortDirection.Descending ? " " + SQL_KEYWORD_DESCENDING : string.Empty)));
    }

    /// <summary>
    /// The sort clause of a page of rows: the given one, else on the primary key, else on the first column,
    /// since a page needs a fixed order.
    /// </summary>
    protected virtual string GetPagingSortClause(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, string sortClause)
    {
        if (!string.IsNullOrEmpty(sortClause))
        {
            return sortClause;
        }

        DatabaseColumn primaryKey = entityFields?.GetPrimaryKeyField(owner, executionOptions);

        return primaryKey != null
            ? SQL_KEYWORD_ORDER_BY + " " + GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, primaryKey.Name, true, false)
            : SQL_KEYWORD_ORDER_BY + " 1";
    }

    /// <summary>
    /// Encloses the text from the position on in parentheses, so a preceding OR binds before a following AND.
    /// </summary>
    private static void AddLeftParenthesisAtPosition(StringBuilder sb, int position)
    {
        sb.Insert(position, "( ");
        sb.Append(" )");
    }

    /// <summary>
    /// Limits each statement to the maximum number of rows of the query object, when one is set.
    /// </summary>
    protected virtual (string sql, ParameterList parameters)[] AppendRowCapToSqlStatements(GlobalState owner, ExecutionOptions executionOptions, (string sql, ParameterList parameters)[] sqlStatements, QueryObject queryObject)
    {
        long? maximumNumberOfRows = queryObject?.EffectiveMaximumNumberOfRows;

        if (maximumNumberOfRows is null || maximumNumberOfRows <= 0 || queryObject.NumberOfRows > 0 || queryObject.StartIndex > 0)
        {
            return sqlStatements;
        }

        return sqlStatements.Select(statement =>
        {
            var sb = new StringBuilder(statement.sql);
            ParameterList parameters = statement.parameters ?? new ParameterList();

            AppendPagingRowLimit(owner, executionOptions, sb, parameters, 0, maximumNumberOfRows.Value);

            return (sb.ToString(), parameters);
        }).ToArray();
    }

    /// <summary>
    /// The database data type without its size or precision, such as "varchar" for "varchar(10)".
    /// </summary>
    protected virtual string RemoveSuffixFromDatabaseDataType(GlobalState owner, ExecutionOptions executionOptions, string databaseDataType)
    {
        if (string.IsNullOrEmpty(databaseDataType))
        {
            return databaseDataType;
        }

        int parenthesis = databaseDataType.IndexOf('(');

        return (parenthesis < 0 ? databaseDataType : databaseDataType.Substring(0, parenthesis)).Trim();
    }

    /// <summary>
    /// Reads the digits at the position and moves the position past them; 0 when there are none.
    /// </summary>
    private static int ParseLeadingDigits(string text, ref int position)
    {
        int result = 0;

        while (position < text.Length && char.IsAsciiDigit(text[position]))
        {
            result = checked(result * 10 + (text[position] - '0'));
            position++;
        }

        return result;
    }

    /// <summary>
    /// The counts of a rate limiter as text for the runtime settings.
    /// </summary>
    private static string FormatLimiterCounts((int Written, long Suppressed, long SuppressedEarlier) counts)
    {
        return FormattableString.Invariant($"{counts.Written} written, {counts.Suppressed} suppressed, {counts.SuppressedEarlier} suppressed earlier");
    }

    /// <summary>
    /// Key of the remembered column layout of a statement on the connection's data source and
    /// database; null without an open native connection.
    /// </summary>
    protected ColumnMappingCacheKey? GetColumnMappingCacheKey(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, string statementText)
    {
        DbConnection nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

        if (nativeConnection is null || string.IsNullOrEmpty(statementText))
        {
            return null;
        }

        return new ColumnMappingCacheKey(GetType(), nativeConnection.DataSource, nativeConnection.Database, statementText);
    }

    /// <summary>
    /// The identifier in the casing the database gives unquoted identifiers.
    /// </summary>
    protected internal string GetIdentifierWithStandardizedCasing(GlobalState owner, ExecutionOptions executionOptions, string identifier)
        => GetStandardizedIdentifier(owner, executionOptions, identifier, true);
}
