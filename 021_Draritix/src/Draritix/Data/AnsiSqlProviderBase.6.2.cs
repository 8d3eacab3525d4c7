using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Core;

namespace Draritix.Data;

/// <summary>
/// Provides for a provider in which the query supports ANSI SQL syntax ('Select * from a where b=c and d in ()').  All A/B/C/D parameter
/// placeholders are named placeholders stored as wanted ('@A=@B, @C=@D').
/// </summary>
public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider, IDdlProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Builds one select per where clause, runs them in order and merges their partitions into a
    /// single result set. When PointInTime is set, the session point in time is set before the
    /// statements run and cleared afterwards. The query object's SelectFields is rewritten as a
    /// side effect.
    /// </summary>
    private YieldedResultSet YieldAnsiSql(GlobalState owner, ExecutionOptions? executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, bool dynamicAllowed, SqlExecutionStep sqlExecutionStep, out (string, ParameterList)[] sqlStatements)
    {
        DateTime? pointInTime = queryObject.PointInTime;

        // The point in time is applied through the SetPointInTime action with a single datetime
        // parameter before any statement runs. It is cleared again with a null value once all
        // statements have run.
        if (pointInTime != null)
        {
            ParameterList pointInTimeParameterList = new(1);
            pointInTimeParameterList.Add(owner, executionOptions, "1", "datetime", queryObject.PointInTime);

            Manager.ExecuteAction(owner, executionOptions, sqlExecutionStep, "SetPointInTime", pointInTimeParameterList);
        }

        DataContainerColumnMetadata
            objectMetadata = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, entityFields.FullQualifiedName, true).Item2;

        if (objectMetadata is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase109", $"Data container with column data could not be determined of table '{entityFields.FullQualifiedName}'.");
        }

        _objectDefinition = objectMetadata.FirstOrDefault().Value;
        string fullQualifiedTableNameEscaped = GetEscapedTableName(owner, executionOptions, sqlExecutionStep, queryObject, entityFields, _objectDefinition);
        string fullQualifiedTableName = _objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        EntityFieldCollection entityFieldCollectionToUse;
        DatabaseColumnList    queryObjectSelectFieldsDuplicatesRemoved;

        if (queryObject.SelectFields is null)
        {
            entityFieldCollectionToUse = new DynamicEntityFieldCollection(0);

            queryObjectSelectFieldsDuplicatesRemoved = new(0);
        }
        else
        {
            entityFieldCollectionToUse = new DynamicEntityFieldCollection(queryObject.SelectFields.Count);

            queryObjectSelectFieldsDuplicatesRemoved = new(queryObject.SelectFields.Count);

            // Duplicates are detected by column name and only the first occurrence is kept. Each
            // dropped duplicate is written to the trace.
            foreach (DatabaseColumn databaseColumn in queryObject.SelectFields)
            {
                if (!entityFieldCollectionToUse.ContainsField(owner, executionOptions, databaseColumn.Name))
                {
                    entityFieldCollectionToUse.Add(owner, executionOptions, databaseColumn);

                    queryObjectSelectFieldsDuplicatesRemoved.Add(databaseColumn);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Removed field '{databaseColumn.Name}' from select fields since it is duplicate", "itgenase246");
                }
            }
        }

        // This replaces the caller's select list with the de-duplicated one, so the query object
        // is changed for the caller too. A null list becomes an empty one, and an empty list means
        // all columns ("*") from here on.
        queryObject.SelectFields = queryObjectSelectFieldsDuplicatesRemoved;

        if (dynamicAllowed)
        {
            /*
             * Determine which columns to fetch.
             */

            bool         addPrimaryKeyWhenMissing;

            if (queryObject.SelectFields is null || queryObject.SelectFields.Count == 0)
            {
                // An empty select list with FetchAll, or with no default select fields, means
                // "select *". That already includes the primary key, so the flag is set to skip
                // the key check below.
                if (queryObject.FetchAll)
                {
                    queryObject.SelectFields = new DatabaseColumnList(0);
                    addPrimaryKeyWhenMissing = true;
                }
                else if (entityFields.DefaultSelectFields != null)
                {
                    // Default select fields are an explicit list, so the primary key still has to
                    // be checked for below.
                    queryObject.SelectFields = new DatabaseColumnList(entityFields.DefaultSelectFields);
                    addPrimaryKeyWhenMissing = false;
                }
                else
                {
                    queryObject.SelectFields = new DatabaseColumnList(0);
                    addPrimaryKeyWhenMissing = true;
                }
            }
            else
            {
                addPrimaryKeyWhenMissing = false;
            }

            // The key check only runs for an explicit column list. Here the flag means "the key is
            // present or needs no adding", not "add the key".
            if (!addPrimaryKeyWhenMissing
                &&
                queryObject.SelectFields != null && queryObject.SelectFields.Count > 0)
            {
                DatabaseColumn? primaryKeyDatabaseColumn = entityFields.GetPrimaryKeyField(owner, executionOptions);

                foreach (DatabaseColumn field in queryObject.SelectFields)
                {
                    if (field == primaryKeyDatabaseColumn)
                    {
                        addPrimaryKeyWhenMissing = true;

                        break;
                    }
                }

                // The primary key is appended when it is not among the selected columns, so every
                // fetched row can still be identified.
                if (!addPrimaryKeyWhenMissing
                    &&
                    primaryKeyDatabaseColumn != null)
                {
                    queryObject.SelectFields.Add(primaryKeyDatabaseColumn);

                    addPrimaryKeyWhenMissing = true;
                }

                // The key could not be added. This is reached only when the entity defines no
                // primary key field.
                if (!addPrimaryKeyWhenMissing)
                {
                    if (primaryKeyDatabaseColumn == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenase076", $"Not all fields are selected from '{entityFields.FullQualifiedName}'. The primary key field could not be added to the statement since the name is not defined.");
                    }

                    throw new DraritixSystemException(owner, executionOptions, "itgenase077", $"Not all fields are selected from '{entityFields.FullQualifiedName}'. The primary key field '{primaryKeyDatabaseColumn}' could not be added to the statement.");
                }
            }
        }

        /*
         * Handle count != 0.
         */
        StringBuilder sqlQueryBldr = new(512);

        bool pagingNeeded = false;

        // A positive row count or start index selects the ordered branch. Otherwise every row is
        // fetched with the full-import select below.
        if (queryObject.NumberOfRows > 0 || queryObject.StartIndex > 0)
        {
            string? sortClause;

            if (!pagingNeeded)
            {
                sortClause = GetSortClause(owner, executionOptions, queryObject);

                DatabaseColumn? primaryKeyDatabaseColumn = entityFields.GetPrimaryKeyField(owner, executionOptions);

                // Without an explicit sort, rows are ordered by the primary key name so that the
                // start index and row count refer to a stable order.
                if (string.IsNullOrEmpty(sortClause)
                    &&
                    primaryKeyDatabaseColumn != null)
                {
                    sortClause = $"order by {primaryKeyDatabaseColumn.Name}";
                }
            }
            else
            {
                sortClause = null;
            }

            bool firstElement = true;

            // With a row count, the columns are prefixed with the table alias, for example A, B
            // gives "e.A, e.B" (escaped). With only a start index they are left bare.
            bool prefixWithFullStop = queryObject.NumberOfRows != 0;

            StringBuilder selectFieldsBldr;

            if (queryObject.SelectFields == null || queryObject.SelectFields.Count == 0)
            {
                selectFieldsBldr = new(3);

                if (prefixWithFullStop)
                {
                    selectFieldsBldr.Append("e.");
                }

                selectFieldsBldr.Append('*');
            }
            else
            {
                selectFieldsBldr = new(queryObject.SelectFields.Count * 24);

                foreach (DatabaseColumn databaseColumn in queryObject.SelectFields)
                {
                    if (firstElement)
                    {
                        firstElement = false;
                    }
                    else
                    {
                        selectFieldsBldr.Append(", "); // No need to translate.
                    }

                    if (prefixWithFullStop)
                    {
                        selectFieldsBldr.Append("e.");
                    }

                    selectFieldsBldr.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, databaseColumn.Name));
                }
            }

            // The plain select is built here when no row count is set. A positive row count goes
            // to BuildSqlStatementWithPaging with the prefixed field list.
            if (!prefixWithFullStop | pagingNeeded) // Still alright to select all.
            {
                string? postSelectKeywordHint = GetPostSelectKeywordHint(owner, executionOptions, entityFields, queryObject, pagingNeeded);

                sqlQueryBldr.Append(GetSqlPrefixSelect(owner, executionOptions, queryObject));

                if (!string.IsNullOrEmpty(postSelectKeywordHint))
                {
                    sqlQueryBldr.Append(' ');
                    sqlQueryBldr.Append(postSelectKeywordHint);
                }

                sqlQueryBldr.Append(' ');
                sqlQueryBldr.Append(selectFieldsBldr);
                sqlQueryBldr.Append(' ');
                sqlQueryBldr.Append(SQL_KEYWORD_FROM);
                sqlQueryBldr.Append(' ');
                sqlQueryBldr.Append(fullQualifiedTableNameEscaped);
                sqlQueryBldr.Append(" e");

                (string, QueryObject)[]? whereclauses = GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, true, true);

                // Each where clause gets its own statement. The builder is shared between them,
                // which works because ToArray calls GetSqlActionTable for one clause at a time.
                // The extra 300 characters are room for the where and sort text.
                if(whereclauses!=null)
                {
                    string selectFrom = sqlQueryBldr.ToString();

                    StringBuilder sqlQueryWithPagingBldr = new(selectFrom.Length + 300);

                    sqlStatements = whereclauses.Select(p => GetSqlActionTable(queryObject, selectFrom, sqlQueryWithPagingBldr, sortClause, p)).ToArray();
                }
                else
                {
                    if (!string.IsNullOrEmpty(sortClause))
                    {
                        sqlQueryBldr.Append(" ");
                        sqlQueryBldr.Append(sortClause);
                    }

                    // Without split where clauses, the parameters come from the whole query object
                    // and the sort clause is appended directly.
                    ParameterList prs = GetQueryObjectSqlParameters(owner, executionOptions, queryObject);
                    
                    sqlStatements = 
                        new[]
                        {
                            (sqlQueryBldr.ToString(),
                             prs)
                        };
                }
            }
            else
            {
                sqlStatements = BuildSqlStatementWithPaging(owner, executionOptions,
                                                            sqlExecutionStep, entityFields, queryObject,
                                                            fullQualifiedTableNameEscaped, sortClause,
                                                            selectFieldsBldr.ToString(), pagingNeeded);
            }
        }
        else
        {
            // Full import.

            StringBuilder selectFieldsBldr;

            if (queryObject.SelectFields == null || queryObject.SelectFields.Count == 0)
            {
                selectFieldsBldr = new(1);
                selectFieldsBldr.Append('*');
            }
            else
            {
                bool firstIteration = true;

                selectFieldsBldr = new(queryObject.SelectFields.Count * 24);

                foreach (DatabaseColumn databaseColumn in queryObject.SelectFields)
                {
                    if (!firstIteration)
                    {
                        selectFieldsBldr.Append(", ");
                    }
                    else
                    {
                        firstIteration = false;
                    }

                    selectFieldsBldr.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, databaseColumn.Name));
                }
            }

            sqlQueryBldr.Append(GetSqlPrefixSelect(owner, executionOptions, queryObject));
            sqlQueryBldr.Append(" ");
            sqlQueryBldr.Append(selectFieldsBldr);
            sqlQueryBldr.Append(" ");
            sqlQueryBldr.Append(SQL_KEYWORD_FROM);
            sqlQueryBldr.Append(" ");
            sqlQueryBldr.Append(fullQualifiedTableNameEscaped);
            sqlQueryBldr.Append(" e");

            {
                (string, QueryObject)[] whereclauses = GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, true, true);

                // In the full import only the query's own sort clause is used. There is no
                // fallback to primary key order.
                string sortClause = GetSortClause(owner, executionOptions, queryObject);

                if (whereclauses!=null)
                {
                    string selectFrom = sqlQueryBldr.ToString();

                    StringBuilder sqlQueryBldr2 = new(selectFrom.Length + 300);

                    sqlStatements = whereclauses.Select(p => GetSqlActionTable(queryObject, selectFrom, sqlQueryBldr2, sortClause, p)).ToArray();
                }
                else
                {
                    if (!string.IsNullOrEmpty(sortClause))
                    {
                        sqlQueryBldr.Append(" ");
                        sqlQueryBldr.Append(sortClause);
                    }

                    ParameterList prs = GetQueryObjectSqlParameters(owner, executionOptions, queryObject);

                    sqlStatements =
                        new[]
                        {
                            (sqlQueryBldr.ToString(),
                             prs)
                        };
                }
            }
        }

        /*
         * Fetch the result.
         */

        List<YieldedResultSet> resultSets = new List<YieldedResultSet>(sqlStatements.Length);

        foreach ((string, ParameterList) sqlStatement in sqlStatements)
        {
            string        sql     =sqlStatement.Item1;
            ParameterList pramlst = sqlStatement.Item2;

            try
            {
                (ActionResultStatus resultStatus, YieldedResultSet? resultSet) =
                    PassthroughSqlActionTableYield(
                        owner, executionOptions,
                        sqlExecutionStep,
                        sql,
                        pramlst,
                        fullQualifiedTableName);

                if (!(resultStatus.IsSuccessState()))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenase078", "Executing a SQL action wasn't successful and didn't throw an exception either.");
                }

                if (resultSet == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenase345", $@"Executing a SQL action wasn't successful since it didn't return any result.");
                }

                resultSets.Add(resultSet);
            }
            catch (Exception e)
            {
                // This rethrows the exception returned by HandleException and keeps its stack
                // trace. The throw after it is never reached; it only tells the compiler the catch
                // block does not fall through.
                ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, e, sql, pramlst)).Throw();
                throw new NotSupportedException();
            }
        }

        // This reads PointInTime from the query object again and clears the session point in time
        // by passing null. The pairing with the call above must be kept.
        pointInTime = queryObject.PointInTime;

        if (pointInTime != null)
        {
            ParameterList pointInTimeParameterList = new(1);
            pointInTimeParameterList.Add(owner, executionOptions, "1", "datetime", null);

            Manager.ExecuteAction(owner, executionOptions, sqlExecutionStep, "SetPointInTime",
                                  pointInTimeParameterList);
        }

        // This is reached when there are no statements, for example when the where clause array is
        // empty.
        if (resultSets.Count == 0)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase346", @"No result sets returned.");
        }

        // The column list of the first result set describes all of them, so every statement must
        // return the same columns in the same order.
        DatabaseColumnDefinitionCollection fields = resultSets[0].Fields;

        IEnumerable<(DatabaseColumn datCol, DatabaseColumn normalColumn)>
            dateTimes = fields.Select(x => (x, x)); // Seems stupid, but it isn't.

        // Only DATETIME columns whose constant is set and is not CURRENT_TIMESTAMP get a resolver,
        // keyed by the column's ContainingPosition. The dictionary is kept in a field so
        // TransformAndReturnPartitionData can use it on every row.
        _constantDateOffsets =
            dateTimes.Where(x => x.datCol.CanonicalDataType == StandardDataTypes.DATETIME && x.datCol.Constant != null && x.datCol.Constant != "CURRENT_TIMESTAMP" && !string.IsNullOrEmpty(x.datCol.Constant))
                     .ToDictionary(x => x.datCol.ContainingPosition,
                                   x => BasicExpressionEvaluator.GetConstantDateExpressionResolver(owner, executionOptions, x.datCol.Constant));

        DatabaseColumnDefinitionCollection returnedFields;
        PartitionData[]                    partitionData;

        if (_constantDateOffsets.Count == 0)
        {
            returnedFields = fields;

            partitionData = resultSets.SelectMany(rs => rs.PartitionData).ToArray();
        }
        else
        {
            // The lookup uses the enumeration index i against keys taken from ContainingPosition,
            // so this relies on ContainingPosition being the zero-based position in fields.
            // Matching columns are reported as DATE; all others are passed through unchanged.
            returnedFields =
                new(owner, executionOptions,
                    fields.Select((field, i) => _constantDateOffsets.ContainsKey(i) ? DatabaseColumnBase.Clone(field, OverrideCanonicalDataType: StandardDataTypes.DATE) : field));

            // Rows are only transformed when at least one constant date column exists. Otherwise
            // the partitions are passed through as they are.
            partitionData = resultSets.SelectMany(TransformAndReturnPartitionData).ToArray();
        }

        YieldedResultSet yieldedResultSet =
            new(owner, executionOptions,
                this,
                returnedFields,
                partitionData);

        return yieldedResultSet;
    }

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
        try
        {
            bool tempGenerateParameters = true;

            string? dialectSelectHint = GetPostSelectKeywordHint(owner, executionOptions, entityFields, queryObject, fetchSingle);

            string selectSqlPrefix = GetSqlPrefixSelect(owner, executionOptions, queryObject);

            // Paging needs a deterministic order. The primary key is used if there is one,
            // otherwise "order by 1", which sorts on the first selected column.
            if (string.IsNullOrEmpty(sortClause))
            {
                DatabaseColumn? primaryKeyDatabaseColumn = entityFields.GetPrimaryKeyField(owner, executionOptions);

                if (primaryKeyDatabaseColumn != null)
                {
                    sortClause = $"order by {primaryKeyDatabaseColumn.Name}";
                }
                else
                {
                    sortClause = "order by 1";
                }
            }

            (string, QueryObject)[]?
                whereclauses = GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, false, tempGenerateParameters);

            if (queryObject is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenase329", "Missing query object.");
            }

            StringBuilder sqlQueryBldr = new(512);

            // DefaultIfEmpty turns an empty clause array into one default entry, so at least one
            // statement is always returned.
            return whereclauses.DefaultIfEmpty().Select(p => GetSqlActionRows(queryObject, p)).ToArray();
        }
        catch (Exception x)
        {
            // The build inputs are attached to the exception data, and the bare throw keeps the
            // original stack.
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
        // This is an override point. A non-empty result is inserted between the select prefix and
        // the field list, separated by spaces.
        return null;
    }

    /// <summary>
    /// Returns the number of rows fetched with the query object using a count(*) query.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="entityFields"></param>
    /// <param name="queryObject">Query which was used.</param>
    /// <param name="sqlExecutionStep"></param>
    public int FetchCountQuery(GlobalState owner, ExecutionOptions? executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, SqlExecutionStep sqlExecutionStep)
    {
        // Counts the rows matching the query. When the where clauses are split, each part is
        // counted separately and the results are summed. For example, parts returning 3 and 5 give
        // 8.
        bool tempGenerateParameters = true;

        DataContainerColumnMetadata objectMetadata = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, entityFields.FullQualifiedName, true).Item2;

        if (objectMetadata is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase110", $"Data container with column data could not be determined of table '{entityFields.FullQualifiedName}'.");
        }

        ObjectDefinition objectDefinition = objectMetadata.FirstOrDefault().Value;
        string fullQualifiedTableName = GetEscapedTableName(owner, executionOptions, sqlExecutionStep, queryObject, entityFields, objectDefinition);

        StringBuilder sqlQueryBldr = new StringBuilder(1024);

        sqlQueryBldr.Append(GetSqlPrefixSelect(owner, executionOptions, queryObject));
        sqlQueryBldr.Append(" ");
        sqlQueryBldr.Append("count(*)");
        sqlQueryBldr.Append(" ");
        sqlQueryBldr.Append(SQL_KEYWORD_FROM);
        sqlQueryBldr.Append(" ");
        sqlQueryBldr.Append(fullQualifiedTableName);

        (string, ParameterList)[] sqlStatements;

        (string, QueryObject)[]? whereclauses = GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, true, tempGenerateParameters);

        if (whereclauses != null)
        {
            string selectFrom = sqlQueryBldr.ToString();

            StringBuilder sqlQueryBldr2 = new(selectFrom.Length + 300);
            
            sqlStatements = whereclauses.Select(p => GetSqlActionCount(queryObject, selectFrom, sqlQueryBldr2, p)).ToArray();
        }
        else
        {
            ParameterList prs = GetQueryObjectSqlParameters(owner, executionOptions, queryObject);

            sqlStatements = new[] {(sqlQueryBldr.ToString(), prs)};
        }

        int result = 0;

        foreach ((string, ParameterList) sqlStatement in sqlStatements)
        {
            string        sql     = sqlStatement.Item1;

            ParameterList pramlst = sqlStatement.Item2;

            try
            {
                (ActionResultStatus resultStatus, object? affectedCount) =
                    PassthroughSqlActionScalar(owner, executionOptions, sqlExecutionStep, sql, pramlst);

                if (!(resultStatus.IsSuccessState()))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenase014", "Executing a SQL action wasn't successful and didn't throw an exception either.");
                }

                // A null or non-convertible scalar adds 0 to the total.
                result += DataUtility.ConvertToInt32(owner, executionOptions, affectedCount)
                                   .GetValueOrDefault();
            }
            catch (Exception e)
            {
                ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, e, sqlQueryBldr.ToString(), pramlst)).Throw();
                throw new NotSupportedException();
            }
        }

        return result;
    }

    public override (ActionResultStatus, InsertResponse?) Insert(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep,
                                                                 EntityFieldCollection entityFields, ParameterList? parameterValues,
                                                                 string? partitionCode, object? identifiedBy, object? attachTo)
    {
        // These precondition failures are thrown outside the try, so they carry no table or
        // parameter context.
        if (entityFields is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase122", "Missing fields.");
        }

        if (parameterValues is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase123", "Missing parameter values.");
        }

        if (!parameterValues.Any())
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase430", $"The list with parameter values is empty.");
        }

        string? fullQualifiedTableName = entityFields.FullQualifiedName;

        try
        {
            // When the provider is not open, no statement runs. The method writes a trace line and
            // returns Failed with InsertResponse.ACTION_FAILED.
            if (IsOpened)
            {
                try
                {
                    if (entityFields is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenase021", @"The list of fields to insert is missing.");
                    }

                    // The license check comes before any statement is executed.
                    if (!SoftLicenseValidation.AllowDraritixSqlInsert)
                    {
                        throw new DraritixLicenseException(owner, executionOptions, "itgenlic296",
                                                            Helpers.Translations.GetTranslationOfKey(owner,
                                                                executionOptions, "fenladex_cloud_lic296_user_message"),
                                                            Helpers.Translations.GetTranslationOfKey(owner,
                                                                executionOptions, "fenladex_cloud_lic296_hint"),
                                                            null, fullQualifiedTableName);
                    }

                    (ActionResultStatus actionResultStatus, InsertResponse? insertResponse) = InsertReturnAffectedCount(
                        owner, executionOptions, sqlExecutionStep,
                        entityFields, parameterValues, partitionCode, identifiedBy, attachTo);

                    // The key is looked up only after a successful insert of at least one row that
                    // did not already report a primary key.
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

                        // The table short key is upper-cased and passed as the only parameter of
                        // the GetLastId action. A null or empty key is passed unchanged.
                        string? sqlDialectShortKey = entityFields.TableShortKey;

                        if (!string.IsNullOrEmpty(sqlDialectShortKey))
                        {
                            sqlDialectShortKey = sqlDialectShortKey.ToUpper();
                        }

                        parameterList.Add(owner, executionOptions, new Parameter(owner, executionOptions, "1", "string", sqlDialectShortKey));

                        // The response is cloned so the object returned by
                        // InsertReturnAffectedCount is not modified.
                        InsertResponse result = insertResponse.Clone(owner, executionOptions);

                        object? primaryKey = Manager.ExecuteActionScalar<object>(owner, executionOptions, sqlExecutionStep, "GetLastId", parameterList);

                        result.PrimaryKey = primaryKey;

                        return (ActionResultStatus.Success, result);
                    }

                    throw new DraritixSystemException(owner, executionOptions, "itgenase012", @"Insert didn't succeed but didn't throw an exception either.");
                }
                catch (Exception e)
                {
                    ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, e)).Throw(); throw new NotSupportedException();
                }
            }
        }
        catch (Exception x)
        {
            // The table name and parameter values are added to any exception from the inner block
            // before rethrowing. parameterValues is known to be non-null at this point.
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-insert-table-name", fullQualifiedTableName);
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-insert-parameter-values", parameterValues.ToString()); // Not always available.

            throw;
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Insert not possible since provider not open.", "itgenase423");

        return (ActionResultStatus.Failed, InsertResponse.ACTION_FAILED);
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
        // This calls the base class Insert directly, so this class's license check and primary key
        // lookup are skipped.
        return base.Insert(owner, executionOptions, sqlExecutionStep, entityFields, parameterValues, partitionCode, identifiedBy, attachTo);
    }
}
