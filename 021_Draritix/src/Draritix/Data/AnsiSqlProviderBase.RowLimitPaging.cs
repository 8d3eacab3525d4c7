/*
 * Builds ANSI SQL statements that fetch a page of rows, and counts the rows matching a query
 * object. BuildSqlStatementWithRowLimitPaging combines a select prefix, an optional hint, the
 * field list, the table, each where clause and a paging sort clause. It emits one statement and
 * parameter list per where clause, and AppendPagingRowLimit ends each statement with offset/fetch
 * parameters through AppendPagingParameter. FetchCountQuery builds one count(*) statement per
 * where clause, runs each as a scalar and sums the results. BuildPassthroughRowCountStatement
 * wraps any statement in a count over a derived table.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Draritix.Data;

/// <summary>
/// Base class for providers using the ANSI SQL standard.
/// </summary>
public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider, IDdlProvider, IDmlProvider, IDdlLockProvider, IDdlStreamingProvider, ISlowStatementProbes
{
    /// <summary>
    /// Creates SQL statements for row-based paging which can be executed eventually to retrieve the request subset of records, as indicated by <cref>QueryObject.StartIndex</cref> and <cref>QueryObject.NumberOfRows</cref>.
    /// </summary>
    protected (string, ParameterList)[] BuildSqlStatementWithRowLimitPaging(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        EntityFieldCollection entityFields,
        QueryObject queryObject,
        string escapedFullTableName,
        string sortClause,
        string fieldsPart,
        bool fetchSingle)
    {
        StringBuilder sqlStatementBuilder;

        try
        {
            if (queryObject == null)
            {
                // Rejecting a null query object here happens before any helper sees it; the catch
                // below still logs it null-safely through queryObject?.ToString().
                throw new DraritixSystemException(owner, executionOptions, "itgenase329", "Missing query object.");
            }

            var postSelectHint = GetPostSelectKeywordHint(owner, executionOptions, entityFields, queryObject, fetchSingle);
            var sqlPrefixSelect = GetSqlPrefixSelect(owner, executionOptions, queryObject);
            // The reassignment means the catch block records the paging sort clause, not the one
            // passed in, once this line has run.
            sortClause = GetPagingSortClause(owner, executionOptions, sqlExecutionStep, entityFields, sortClause);

            // Each clause is a pair of where text and an optional source for parameters; a null
            // source falls back to the whole query object further down.
            var queryObjectSqlWhereClauses = GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, false, true);

            sqlStatementBuilder = new StringBuilder(512);

            // A null result is treated like no clauses, so DefaultIfEmpty yields one default pair:
            // no where text is appended and parameters come from queryObject. Zero clauses give
            // one statement, three clauses give three.
            queryObjectSqlWhereClauses ??= [];

            // One builder is shared by all clauses; ToArray runs the projection right away and in
            // order, and each pass clears it and reads it out before the next pass starts.
            return queryObjectSqlWhereClauses.DefaultIfEmpty().Select(
                c =>
                {
                    sqlStatementBuilder.Clear();
                    sqlStatementBuilder.Append(sqlPrefixSelect);

                    if (!string.IsNullOrEmpty(postSelectHint))
                    {
                        sqlStatementBuilder.Append(' ');
                        sqlStatementBuilder.Append(postSelectHint);
                    }

                    sqlStatementBuilder.Append(' ');
                    sqlStatementBuilder.Append(fieldsPart);
                    sqlStatementBuilder.Append(' ');
                    sqlStatementBuilder.Append(SQL_KEYWORD_FROM);
                    sqlStatementBuilder.Append(' ');
                    sqlStatementBuilder.Append(escapedFullTableName);
                    // The table is always given the alias e.
                    sqlStatementBuilder.Append(" e");

                    if (!string.IsNullOrEmpty(c.Item1))
                    {
                        sqlStatementBuilder.Append(' ');
                        sqlStatementBuilder.Append(c.Item1);
                    }

                    sqlStatementBuilder.Append(' ');
                    // The sort clause is appended after a space even when it is empty.
                    sqlStatementBuilder.Append(sortClause);

                    // An empty list replaces a null one so that the paging parameters can be added
                    // to it.
                    var pars = GetQueryObjectSqlParameters(owner, executionOptions, c.Item2 ?? queryObject) ?? new ParameterList();

                    // Every clause's statement gets the same StartIndex and NumberOfRows, so each
                    // clause is paged on its own rather than as one combined result.
                    AppendPagingRowLimit(owner, executionOptions, sqlStatementBuilder, pars, queryObject.StartIndex, queryObject.NumberOfRows);

                    return (sqlStatementBuilder.ToString(), pars);
                }).
                ToArray();
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-build-offset-fetch-table-name-full", escapedFullTableName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-build-offset-fetch-sort-clause", sortClause);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-build-offset-fetch-fields-part", fieldsPart);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-build-offset-fetch-fetch-single", fetchSingle);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-build-offset-fetch-query-object", queryObject?.ToString());

            // The context values are attached to the exception's Data, and the bare throw rethrows
            // it with its original stack trace.
            throw;
        }
    }

    /// <summary>
    /// Appends the row limit for page creation by indicating the first row and the maximum number of rows to retrieve.
    /// </summary>
    protected virtual void AppendPagingRowLimit(GlobalState owner, ExecutionOptions executionOptions, StringBuilder sqlStatementBuilder, ParameterList parameters, long startIndex, long numberOfRows)
    {
        // Offset is emitted only for a positive start index; with startIndex 20 and numberOfRows
        // 10 the text becomes " offset <prefix+start name> rows fetch next <prefix+max name> rows
        // only".
        if (startIndex > 0)
        {
            sqlStatementBuilder.Append(" offset ");
            AppendPagingParameter(owner, executionOptions, sqlStatementBuilder, parameters, VIRT_COLUMN_START_INDEX, startIndex);
            sqlStatementBuilder.Append(" rows");
        }

        // Only zero omits the fetch clause, so zero means no row limit.
        if (numberOfRows != 0)
        {
            sqlStatementBuilder.Append(" fetch next ");
            AppendPagingParameter(owner, executionOptions, sqlStatementBuilder, parameters, VIRT_COLUMN_MAX_ROW_COUNT, numberOfRows);
            sqlStatementBuilder.Append(" rows only");
        }
    }

    /// <summary>
    /// Appends the paging parameter to built SQL statement.
    /// </summary>
    protected void AppendPagingParameter(GlobalState owner, ExecutionOptions executionOptions, StringBuilder sqlStatementBuilder, ParameterList parameters, string name, long value)
    {
        // The same name is written into the SQL and into the parameter list, which binds the
        // placeholder to its value.
        var parameterName = SqlPrefixParameter + name;

        sqlStatementBuilder.Append(parameterName);
        // The value is passed as an int64 parameter, not inlined into the text.
        parameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, parameterName, "int64", value));
    }

    /// <inheritdoc/>
    public override string BuildPassthroughRowCountStatement(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement)
    {
        // The statement becomes a derived table aliased v; the newline before the closing
        // parenthesis keeps a trailing line comment in the statement from hiding that parenthesis.
        return $"select count(*) from (" + $"{sqlStatement}" + Environment.NewLine + ") v";
    }

    /// <inheritdoc/>
    public int FetchCountQuery(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, SqlExecutionStep sqlExecutionStep)
    {
        // The count is always built with fetchSingle set, and it is passed only to the
        // where-clause builder.
        var fetchSingle = true;
        var entityName = entityFields.GetFullQualifiedName(owner, executionOptions);
        var containerColumnMetadata = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, entityName, true).Item2;

        if (containerColumnMetadata == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase110", $"Data container with column data could not be determined of table '{entityName}'.");
        }

        // Only the first metadata entry is used; an empty container yields a default pair whose
        // Value is passed on.
        var databaseObject = containerColumnMetadata.FirstOrDefault().Value;

        var escapedTableName = GetEscapedTableName(owner, executionOptions, sqlExecutionStep, queryObject, entityFields, databaseObject, false);

        var sqlStatementBuilder = new StringBuilder(1024);

        // Unlike the paging builder, this statement has no alias, hint, sort clause or row limit.
        sqlStatementBuilder.Append(GetSqlPrefixSelect(owner, executionOptions, queryObject));
        sqlStatementBuilder.Append(' ');
        sqlStatementBuilder.Append("count(*)");
        sqlStatementBuilder.Append(' ');
        sqlStatementBuilder.Append(SQL_KEYWORD_FROM);
        sqlStatementBuilder.Append(' ');
        sqlStatementBuilder.Append(escapedTableName);


        (string, ParameterList)[] queriesWithParametersToCount;

        var queryObjectSqlWhereClauses = GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, true, fetchSingle);

        // A null result gives a single statement with the query object's parameters. An empty but
        // non-null array gives no statements, so the method returns 0.
        if (queryObjectSqlWhereClauses != null)
        {
            var sqlStatementBuilderIntermediateResult = sqlStatementBuilder.ToString();

            var sb = new StringBuilder(sqlStatementBuilderIntermediateResult.Length + 300);

            queriesWithParametersToCount = queryObjectSqlWhereClauses.Select(
                c =>
            {
                try
                {
                    sb.Clear();
                    sb.Append(sqlStatementBuilderIntermediateResult);
                    sb.Append(' ');
                    sb.Append(c.Item1);

                    // Here the clause's parameter source is used as is, without the fallback to
                    // queryObject that the paging builder applies.
                    var pars = GetQueryObjectSqlParameters(owner, executionOptions, c.Item2);

                    return (sb.ToString(), pars);
                }
                catch (Exception ex)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-add-where", c.Item1);
                    throw;
                }
            }).
                    ToArray();
        }
        else
        {
            var sql = sqlStatementBuilder.ToString();
            var pars = GetQueryObjectSqlParameters(owner, executionOptions, queryObject);
            queriesWithParametersToCount = [(sql, pars)];
        }

        // Counts from all clauses are added together, so clauses returning 5 and 3 give 8, and a
        // row matching two clauses is counted twice.
        var countAccumulated = 0;

        foreach (var parameters in queriesWithParametersToCount)
        {
            var sql = parameters.Item1;
            var assembledParameters = parameters.Item2;

            try
            {
                var iter = PassthroughSqlActionScalar(owner, executionOptions, sqlExecutionStep, sql, assembledParameters);

                var actionResult = iter.resultStatus;
                var scalarResult = iter.lastResult;

                // A failed status that did not throw is turned into an exception here.
                if (!actionResult.IsSuccessState())
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenase014", "Executing a SQL action wasn't successful and didn't throw an exception either.");
                }

                // A scalar that converts to no value adds 0 through GetValueOrDefault.
                var count = DataUtility.ConvertToInt32(owner, executionOptions, scalarResult);

                countAccumulated += count.GetValueOrDefault();
            }
            catch (Exception exception)
            {
                // HandleException receives the base statement without any where clause, and the
                // exception it returns is rethrown with its captured stack trace.
                ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, null, exception, sqlStatementBuilder.ToString(), assembledParameters)).Throw();
                // This line is unreachable because Throw always throws; it only keeps the catch
                // block ending in a throw.
                throw new NeverOccurringException(owner, executionOptions, "itgenase507", "An error that should never occur was raised.");
            }
        }

        return countAccumulated;
    }
}
