/*
 * Builds paged ANSI select statements and runs inserts that look up the generated key when the
 * insert reports none. BuildSqlStatementWithPaging makes one select per where clause from the
 * query object. Each select joins the optional dialect hint, the fields, the table aliased as "e",
 * the clause, a sort and a row limit. Insert checks its input and the license, then delegates to
 * InsertReturnAffectedCount and, if needed, runs the "GetLastId" action through Manager. Both
 * methods add their inputs to the exception's Data before rethrowing, so failures carry the table
 * and parameter context.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Provides for a provider in which the query supports ANSI SQL syntax ('Select * from a where b=c and d in ()').  All A/B/C/D parameter
/// placeholders are named placeholders stored as wanted ('@A=@B, @C=@D').
/// </summary>
public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider, IDdlProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{

    /// <summary>
    /// Method to build the SQL statement to yield rows with optional paging.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="entityFields"></param>
    /// <param name="queryObject"></param>
    /// <param name="escapedFullTableName"></param>
    /// <param name="sortClause"></param>
    /// <param name="fieldsPart"></param>
    /// <param name="fetchSingle"></param>
    /// <returns></returns>
    protected virtual (string, ParameterList)[] BuildSqlStatementWithPaging(GlobalState owner, ExecutionOptions? executionOptions,
                                                               SqlExecutionStep      sqlExecutionStep,
                                                               EntityFieldCollection entityFields, QueryObject queryObject,
                                                               string escapedFullTableName, string? sortClause, String fieldsPart,
                                                               bool fetchSingle)
    {
        // Any failure in building the statements reaches the catch below, which tags the exception
        // with the inputs.
        try
        {
            // Always true here; it is passed as the last argument when the where clauses are
            // built.
            bool tempGenerateParameters = true;

            // The base hint is null, so unless a dialect overrides GetPostSelectKeywordHint,
            // nothing is put after the select prefix.
            string? dialectSelectHint = GetPostSelectKeywordHint(owner, executionOptions, entityFields, queryObject, fetchSingle);

            string selectSqlPrefix = GetSqlPrefixSelect(owner, executionOptions, queryObject);

            // Every statement gets an order by before the row limit is appended; without a given
            // sort, the primary key column orders the rows, else the first selected column.
            if (string.IsNullOrEmpty(sortClause))
            {
                DatabaseColumn? primaryKeyDatabaseColumn = entityFields.GetPrimaryKeyField(owner, executionOptions);

                if (primaryKeyDatabaseColumn != null)
                {
                    sortClause = $"order by {primaryKeyDatabaseColumn.Name}";
                }
                else
                {
                    // "order by 1" sorts by the first column in the field list, for entities
                    // without a primary key.
                    sortClause = "order by 1";
                }
            }

            (string, QueryObject)[]?
                whereclauses = GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, false, tempGenerateParameters);

            // A missing query object is reported with code itgenase329 rather than failing further
            // on.
            if (queryObject is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenase329", "Missing query object.");
            }

            // One builder serves every call of the local function below; each call clears it and
            // takes its string with ToString before the next call reuses it.
            StringBuilder sqlQueryBldr = new(512);

            // One statement per where clause: the select with the clause, the sort and the page of
            // rows; the parameters come from the clause's query object, else the whole one.
            (string, ParameterList) GetSqlActionRows(QueryObject pagedQueryObject, (string whereClause, QueryObject clauseQueryObject) clause)
            {
                sqlQueryBldr.Clear();
                sqlQueryBldr.Append(selectSqlPrefix);

                if (!string.IsNullOrEmpty(dialectSelectHint))
                {
                    sqlQueryBldr.Append(' ').Append(dialectSelectHint);
                }

                // The table is aliased "e", so the fields part and where clauses can refer to
                // columns through that alias.
                sqlQueryBldr.Append(' ').Append(fieldsPart).Append(' ').Append(SQL_KEYWORD_FROM).Append(' ').Append(escapedFullTableName).Append(" e");

                if (!string.IsNullOrEmpty(clause.whereClause))
                {
                    sqlQueryBldr.Append(' ').Append(clause.whereClause);
                }

                sqlQueryBldr.Append(' ').Append(sortClause);

                // Parameters come from the clause's own query object when it has one, else from
                // the whole query object; a null result becomes an empty list, so the row limit
                // step always has a list to add to.
                ParameterList parameters = GetQueryObjectSqlParameters(owner, executionOptions, clause.clauseQueryObject ?? pagedQueryObject) ?? new ParameterList();

                // With fetchSingle the limit is 1 row whatever NumberOfRows says; the start index
                // always comes from the whole query object, and the limit may add its own
                // parameters to the list.
                AppendPagingRowLimit(owner, executionOptions, sqlQueryBldr, parameters, pagedQueryObject.StartIndex, fetchSingle ? 1 : pagedQueryObject.NumberOfRows);

                return (sqlQueryBldr.ToString(), parameters);
            }

            // DefaultIfEmpty turns an empty clause array into one default tuple, with a null
            // clause and a null query object. So an empty array still yields one statement, with
            // no where and with parameters from the whole query object. Two clauses give two
            // statements sharing the same sort and page.
            return whereclauses.DefaultIfEmpty().Select(p => GetSqlActionRows(queryObject, p)).ToArray();
        }
        catch (Exception x)
        {
            // These keys record the build inputs on the exception, and the bare throw below then
            // rethrows it with its original stack trace.
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-build-paging-table-name-full", escapedFullTableName);
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-build-paging-sort-clause", sortClause);
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-build-paging-fields-part", fieldsPart);
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-build-paging-fetch-single", fetchSingle);
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-build-paging-query-object", queryObject?.ToString());
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-build-paging-entity-fields", entityFields?.ToString()); // Not always available.

            throw;
        }
    }

    /// <summary>
    /// Option to optimize the SQL query with a specific hint or otherwise.  Not used by default.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="entityFields">Contains the field metadata of all tables in the query.</param>
    /// <param name="queryObject">Abstract representation of the query fetching the specified entity.</param>
    /// <param name="fetchSingle">Whether the query will yield 1 row or not.</param>
    protected virtual string? GetPostSelectKeywordHint(GlobalState owner, ExecutionOptions? executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, bool fetchSingle)
    {
        // No hint by default; a dialect may return text to place right after the select keyword.
        return null;
    }

    /// <summary>
    /// Inserts one row and returns the status and response. If the insert succeeds with rows but no
    /// key, the key is fetched through the "GetLastId" action. When the provider is not open it
    /// traces and returns an error result instead of throwing.
    /// </summary>
    public override (ActionResultStatus, InsertResponse?) Insert(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep,
                                                                 EntityFieldCollection entityFields, ParameterList? parameterValues,
                                                                 string? partitionCode, object? identifiedBy, object? attachTo)
    {
        if (entityFields is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase122", "Missing fields.");
        }

        if (parameterValues is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase123", "Missing parameter values.");
        }

        // An empty parameter list is rejected, so every insert has at least one value.
        if (!parameterValues.Any())
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase430", $"The list with parameter values is empty.");
        }

        string? fullQualifiedTableName = entityFields.FullQualifiedName;

        try
        {
            // Only an opened provider inserts; otherwise control skips to the trace and error
            // return at the end.
            if (IsOpened)
            {
                try
                {
                    if (entityFields is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenase021", @"The list of fields to insert is missing.");
                    }

                    // Inserts are refused with a license exception, carrying translated message
                    // and hint texts and the table name, when the soft license does not allow
                    // them.
                    if (!SoftLicenseValidation.AllowDraritixSqlInsert)
                    {
                        throw new DraritixLicenseException(owner, executionOptions, "itgenlic296",
                                                            Helpers.Translations.GetTranslationOfKey(owner,
                                                                executionOptions, "fenladex_cloud_lic296_user_message"),
                                                            Helpers.Translations.GetTranslationOfKey(owner,
                                                                executionOptions, "fenladex_cloud_lic296_hint"),
                                                            null, null, fullQualifiedTableName);
                    }

                    (ActionResultStatus actionResultStatus, InsertResponse? insertResponse) = InsertReturnAffectedCount(
                        owner, executionOptions, sqlExecutionStep,
                        entityFields, parameterValues, partitionCode, identifiedBy, attachTo);

                    // The key is looked up only when the insert succeeded, wrote at least one row
                    // and gave back no primary key.
                    if (actionResultStatus.IsSuccessState()
                        &&
                        insertResponse.RowsInserted > 0
                        &&
                        insertResponse.PrimaryKey == null)
                    {
                        /*
                         * Fetch the primary key.
                         */

                        ParameterList parameterList = new(1);

                        // The table short key is upper-cased when present and passed as the single
                        // string parameter named "1" to the "GetLastId" action.
                        string? sqlDialectShortKey = entityFields.TableShortKey;

                        if (!string.IsNullOrEmpty(sqlDialectShortKey))
                        {
                            sqlDialectShortKey = sqlDialectShortKey.ToUpper();
                        }

                        parameterList.Add(owner, executionOptions, new Parameter(owner, executionOptions, "1", "string", sqlDialectShortKey));

                        // The key is set on a clone, so the response returned by
                        // InsertReturnAffectedCount is left unchanged.
                        InsertResponse result = insertResponse.Clone(owner, executionOptions);

                        object? primaryKey = Manager.ExecuteActionScalar<object>(owner, executionOptions, sqlExecutionStep, "GetLastId", parameterList);

                        result.PrimaryKey = primaryKey;

                        // After the key lookup the status is reported as Successful, whichever
                        // success state the insert returned.
                        return (ActionResultStatus.Successful, result);
                    }

                    // A successful insert that already reports its key, or that inserted no row,
                    // is returned as it is.
                    if (actionResultStatus.IsSuccessState())
                    {
                        return (actionResultStatus, insertResponse);
                    }

                    // A non-success status without an exception is turned into an exception, so
                    // callers of this branch only see success or a throw.
                    throw new DraritixSystemException(owner, executionOptions, "itgenase012", @"Insert didn't succeed but didn't throw an exception either.");
                }
                catch (Exception e)
                {
                    // HandleException yields the exception to raise; ExceptionDispatchInfo
                    // rethrows it keeping its stack trace. The NotSupportedException after it is
                    // never reached and only ends the block for the compiler.
                    ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, e)).Throw(); throw new NotSupportedException();
                }
            }
        }
        catch (Exception x)
        {
            // The outer catch tags whatever escaped, including the handled exception above, with
            // the table name and parameter values.
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-insert-table-name", fullQualifiedTableName);
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-insert-parameter-values", parameterValues.ToString()); // Not always available.

            throw;
        }

        // Reached only when the provider was not open.
        DraritixTrace.WriteLine(owner, executionOptions, "Insert not possible since provider not open.", "itgenase423");

        return (ActionResultStatus.Error, InsertResponse.ACTION_FAILED);
    }

    /// <summary>
    /// Overloads the normal insert to execute directly on the database.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="entityFields"></param>
    /// <param name="parameterValues"></param>
    /// <param name="partitionCode"></param>
    /// <param name="identifiedBy"></param>
    /// <param name="attachTo"></param>
    /// <param name="sqlExecutionStep"></param>
    protected (ActionResultStatus, InsertResponse?) BaseInsert(GlobalState owner, ExecutionOptions? executionOptions, EntityFieldCollection entityFields, ParameterList parameterValues, string? partitionCode, object? identifiedBy, object? attachTo, SqlExecutionStep sqlExecutionStep)
    {
        // Calls the base class Insert directly, skipping this class's license check and key
        // lookup, with the arguments put back into the base order.
        return base.Insert(owner, executionOptions, sqlExecutionStep, entityFields, parameterValues, partitionCode, identifiedBy, attachTo);
    }
}
