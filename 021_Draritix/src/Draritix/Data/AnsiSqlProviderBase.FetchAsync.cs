/*
 * Reads the rows of one entity from an ANSI SQL database. FetchInternalAsync checks the
 * slow-statement probe switch, the field list, the select licence and whether the provider is
 * open. It then either only counts rows for paging, delegates to FetchAsync, or falls back first
 * to the synchronous FetchInternal on a pooled connection and then to SQL built and run here.
 * BuildSqlStatements turns the entity fields and a QueryObject into one parameterised SELECT per
 * where clause, and sets the query's point in time on the data container when one is given.
 * ExecuteSqlStatements and ExecuteSqlStatementsAsync run those statements in order, append all
 * their rows to the first result set, and reset the point in time both after success and before a
 * failure leaves. The QueryObject is changed along the way: its select fields are rewritten and
 * deduplicated, and a single-row fetch without a row limit gets a limit of two.
 */
namespace Draritix.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Data;
    using System.Data.Common;
    using System.Data.Odbc;
    using System.Linq;
    using System.Runtime.ExceptionServices;
    using System.Text;
    using System.Threading.Tasks;


    using Draritix.Basics;


    using Npgsql;


    /// <summary>
    /// Generic class (not specific to a single logical data container) to work with databases using ANSI SQL as interface.
    ///
    /// <para>
    /// This abstract class is to be extended by specific database providers like MySQLProvider, MSSQLProvider, ODBCProvider.
    /// </para>
    /// </summary>
    /// <seealso cref="Draritix.Data.GenericConnectionDataProvider" />
    /// <seealso cref="Draritix.Data.Common.ISlowStatementProbes" />
    public abstract partial class AnsiSqlProviderBase
        : GenericConnectionDataProvider,
          ISlowStatementProbes
    {
        /// <summary>
        /// Returns a status, the result set and a row count, where -1 means no count was taken. An
        /// unopened provider yields Error, null and -1 without throwing. The paging path never
        /// fetches rows, and every other open path reports Successful with whatever rows the
        /// fallbacks produced.
        /// </summary>
        protected override async Task<(ActionResultStatus actionResultStatus, ResultSet mandatoryResultSet, long rowCount)> FetchInternalAsync(
            GlobalState                                                owner,
            ExecutionOptions                                           executionOptions,
            SqlExecutionStep?                                          sqlExecutionStep,
            EntityFieldCollection?                                     entityFields,
            QueryObject?                                               queryObject,
            ParameterList?                                             parameters,
            bool                                                       fetchSingle,
            bool                                                       fetchCountFirst,
            int                                                        pagingSteps,
            bool                                                       fetchCount)
        {
            // The slow-statement probe path is chosen before any other check, so the missing-field
            // and licence checks below run only when probes are inactive.
            if(IsSlowStatementActive(owner, executionOptions, sqlExecutionStep, entityFields))
            {
                return FetchInternalWithSlowStatementProbes(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    entityFields,
                    queryObject,
                    parameters,
                    fetchSingle,
                    fetchCountFirst,
                    pagingSteps,
                    fetchCount);
            }
          
            // The field list supplies the qualified name used for the licence check and the later
            // SQL, so nothing can continue without it.
            if (entityFields == null)
            {
                throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenase555",
                        "The list of fields to retrieve is missing.");
            }

            // This qualified name is reused for the licence check and for the error message when a
            // single fetch returns several rows.
            string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

            // The licence exception is thrown only when both conditions hold: the select module is
            // unlicensed and this particular object needs a licence. A licensed module, or an
            // object that needs none, passes straight through.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect") &&
                LicenseUtility.DoesSelectRequireLicense(
                    owner,
                    executionOptions,
                    fullQualifiedName))
            {
                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlid009",
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_lic306_user_message"),
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_lic306_hint"),
                    null,
                    null,
                    fullQualifiedName);
            }

            // Every fetch path below needs an open provider. When the provider is closed, the
            // method falls through to the trace and the Error return at the end.
            if (IsOpened)
            {
                // A missing query object is replaced by a default one local to this call, so the
                // limit set below has something to write to. A caller that passed null does not
                // see the new object.
                queryObject ??= new ();

                // A single fetch asks for two rows, not one, so that a second match can be
                // detected later. Two returned rows then raise the "expected exactly one row"
                // error. A caller-set limit other than zero is left untouched.
                if (fetchSingle && queryObject.NumberOfRows == 0)
                {
                    queryObject.NumberOfRows = 2;
                }
                
                // The non-short-circuit operator evaluates both operands, which only read values
                // here. Paging is used when a step count is given or the count is wanted first.
                // For example, pagingSteps 0 with fetchCountFirst true still counts as paging.
                bool usePaging = pagingSteps > 0 | fetchCountFirst;

                ResultSet resultSet;
                long rowCount;

                // In paging mode no rows are read here; only the optional count runs. With
                // pagingSteps 5 and both count flags false, rowCount stays -1 and resultSet is
                // null.
                if(usePaging)
                {
                    // The count query runs if either count flag is set. Otherwise -1 tells the
                    // caller that no count is known.
                    rowCount = fetchCount | fetchCountFirst ? FetchCountQuery(owner, executionOptions, entityFields, queryObject, sqlExecutionStep) : -1;
                    resultSet = null;
                }
                else
                {
                    (ActionResultStatus actionResultStatus, resultSet, rowCount) = await FetchAsync(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        entityFields,
                        queryObject,
                        parameters,
                        fetchSingle,
                        fetchCountFirst,
                        pagingSteps,
                        fetchCount).ConfigureAwait(false);

                    // FetchAsync is tried first. Any status that is not a success state starts the
                    // fallback chain: a synchronous fetch on a pooled connection, then SQL built
                    // in this file.
                    if (!actionResultStatus.IsSuccessState())
                    {
                        // The connection starts as null so that the finally block releases only a
                        // connection that was actually acquired. If AcquirePooledConnection
                        // throws, nothing is released.
                        Connection connection = null;

                        ActionResultStatus innerActionResultStatus;

                        try
                        {
                            // The context passes the user's logon code, the container alias and
                            // this method's name along with the pool request.
                            connection =
                                AcquirePooledConnection(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    new
                                        ConnectionContext(
                                            GetUserLogOnCode(
                                                owner,
                                                executionOptions),
                                            DataContainerAlias,
                                            nameof(
                                                FetchInternalAsync),
                                            10072));

                            // The synchronous fetch receives the same arguments plus the pooled
                            // connection, and it fills resultSet and rowCount through its out
                            // parameters.
                            innerActionResultStatus = FetchInternal(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                connection,
                                entityFields,
                                queryObject,
                                parameters,
                                fetchSingle,
                                fetchCountFirst,
                                pagingSteps,
                                fetchCount,
                                out resultSet,
                                out rowCount);
                        }
                        finally
                        {
                            // The release sits in finally, so the connection goes back to the pool
                            // even when FetchInternal throws.
                            if (connection != null)
                            {
                                // The release gets the same owner, options and step as the
                                // acquire, so the pool sees a matching pair.
                                ReleasePooledConnection(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    connection);
                            }
                        }

                        // Unlike the check after FetchAsync, only an exact Successful status is
                        // accepted here. Any other status makes this method build the SQL itself,
                        // with the primary key added to the selected columns, and run it
                        // asynchronously.
                        if(innerActionResultStatus != ActionResultStatus.Successful)
                        {
                            (string dataContainerObjectName, string fullQualifiedTableName, (string sqlStatement, ParameterList? sqlParameters)[] sqlStatements, queryObject) = BuildSqlStatements(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                entityFields,
                                queryObject,
                                fetchSingle,
                                true);

                            // The async executor sets the point in time itself and resets it both
                            // on success and on failure. A null result comes back only when the
                            // statement array is empty.
                            resultSet = await ExecuteSqlStatementsAsync(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                queryObject,
                                dataContainerObjectName,
                                fullQualifiedTableName,
                                sqlStatements).ConfigureAwait(false);

                            // A null result set cannot be counted, so that case drops to the else
                            // branch and reports -1.
                            if (resultSet != null)
                            {
                                // Because the limit was raised to two, a result with two rows
                                // shows that more than one record matched. For example, a single
                                // fetch from a table with three matching rows reads two, and this
                                // branch reports the count 2.
                                if (fetchSingle && resultSet.Data.Count > 1)
                                {
                                    // HandleException receives the statements so that the
                                    // exception it returns can carry the SQL that produced too
                                    // many rows. The exception is thrown from here rather than
                                    // returned.
                                    Exception exception =
                                        HandleException(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            null,
                                            new
                                                DraritixSystemException(
                                                    owner,
                                                    executionOptions,
                                                    "itgenase553",
                                                    $"Expected exactly one row from '{fullQualifiedName}', but retrieved {resultSet.Data.Count} rows."),
                                            sqlStatements);

                                    // The row count is also stored as a string in the exception's
                                    // data, so handlers can read it without parsing the message.
                                    exception.Data.AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-provider-ansi-fetch-single-count",
                                        resultSet.Data.Count.ToString(),
                                        false);

                                    // Capturing and rethrowing keeps the stack trace of the
                                    // exception that HandleException returned.
                                    ExceptionDispatchInfo.Capture(exception)
                                                         .Throw();
                                    // The language cannot tell that Throw never returns, so this
                                    // throw ends the branch for flow analysis.
                                    throw new
                                        NeverOccurringException(
                                            owner,
                                            executionOptions,
                                            "itgenase613",
                                            "An error that should never occur was raised.");
                                }

                                // A single fetch that got here returned at most one row and
                                // reports 1. Zero rows also report 1.
                                if (fetchSingle)
                                {
                                    rowCount = 1;
                                }
                                else if (fetchCount
                                         &&
                                         (queryObject.NumberOfRows > 0 ||
                                          queryObject.StartIndex > 0))
                                {
                                    // With a row limit or an offset, the fetched rows are only one
                                    // page, so a separate count query gives the total. For
                                    // example, a limit of 10 on a 250-row table counts 250 rather
                                    // than 10.
                                    rowCount =
                                        FetchCountQuery(owner, executionOptions, entityFields, queryObject,
                                                       sqlExecutionStep);
                                }
                                else
                                {
                                    // Without a limit or an offset, every row was fetched, so the
                                    // number of fetched rows is the total.
                                    rowCount = resultSet.Data.Count;
                                }
                            }
                            else
                            {
                                rowCount = -1;
                            }
                        }
                    }
                }

                // Every path through the open provider ends here with Successful, including the
                // paging path with a null result set and the fallback with a null result and -1.
                return (ActionResultStatus.Successful, resultSet, rowCount);
            }

            // A closed provider is reported to the trace, not thrown, and the caller learns of it
            // only through the Error status.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Fetch not possible since provider not open.",
                "itgenase602");

            return (ActionResultStatus.Error, null, -1);
        }

        /// <summary>
        /// This synchronous public entry builds and runs the statements in one step and discards
        /// the SQL that was executed.
        /// </summary>
        public ResultSet FetchQuery(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            bool                          fetchSingle,
            bool                          addPrimaryKeyField)
        {
            // The final argument discards the executed statements, which only
            // FetchWithSqlStatements' callers could use.
            return FetchWithSqlStatements(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                queryObject,
                fetchSingle,
                addPrimaryKeyField,
                out _);
        }

        /// <summary>
        /// Builds the SELECT statements and returns them with the object name, the qualified table
        /// name and the query object that was used. That query object is either the one passed in
        /// or a new default, and its SelectFields are replaced during the build. Callers must run
        /// the result through ExecuteSqlStatements or ExecuteSqlStatementsAsync, because only those
        /// reset the point in time set here.
        /// </summary>
        private (string dataContainerObjectName, string fullQualifiedTableName, (string sqlStatement, ParameterList? sqlParameters)[] sqlStatements,
            QueryObject updatedQueryObject) BuildSqlStatements(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            bool   fetchSingle,
            bool   addPrimaryKeyField)
        {
            if (entityFields == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenase105",
                    "Missing entity fields.");
            }

            // A null query object becomes a default one, and that new object is returned as the
            // updated query object.
            if (queryObject == null)
            {
                queryObject = new();
            }

            // This flag is passed as true to both where-clause builds below.
            bool allowExtraSqlClausesAvailable = true;

            string dataContainerObjectName = entityFields.GetFullQualifiedName(owner, executionOptions);

            // A point in time is sent to the data container as a single datetime parameter named
            // "1" before any SQL is built. The matching reset with null happens after execution in
            // ResetPointInTime.
            if (queryObject.PointInTime != null)
            {
                ParameterList pointInTimeParameterList = new(1);

                pointInTimeParameterList.Add(
                    owner,
                    executionOptions,
                    "1",
                    "datetime",
                    queryObject.PointInTime,
                    false);

                // Return not required; only fails at errors.
                Manager.ExecuteAction(
                    owner,
                    executionOptions,
                    sqlExecutionStep, 
                    "SetPointInTime",
                    pointInTimeParameterList,
                    dataContainerObjectName);
            }

            // Only the second item of the metadata tuple is used, and it must not be null.
            var metadata = GetObjectMetadata(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerObjectName,
                true);

            DataContainerColumnMetadata dataContainerMetadata = metadata.Item2;

            if (dataContainerMetadata == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenase108",
                    "Data container with column data could not be determined of table '" + dataContainerObjectName +
                    "'.");
            }

            // Only the first entry of the column metadata is used. Its definition supplies both
            // the escaped table name and the qualified table name.
            var kv = dataContainerMetadata.FirstOrDefault();

            ObjectDefinition objectDefinition = kv.Value;

            string escapedTableName =
                GetEscapedTableName(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryObject,
                    entityFields,
                    objectDefinition,
                    false);

            // This qualified name is what the synchronous executor passes to
            // PassthroughSqlActionTable with each statement.
            string fullQualifiedTableName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // When no explicit select fields are given, the fields in use are selected instead. If
            // neither is set, the SELECT later falls back to "*".
            if ((queryObject.SelectFields == null || queryObject.SelectFields.Count == 0) &&
                queryObject.FieldsInUse != null && queryObject.FieldsInUse.Count > 0)
            {
                queryObject.SelectFields = new DatabaseColumnList(queryObject.FieldsInUse);
            }

            EntityFieldCollection selectEntityFields;
            DatabaseColumnList selectDatabaseColumns;

            // With no select fields at all, empty lists are created, so that after the assignment
            // below SelectFields is never null.
            if (queryObject.SelectFields == null)
            {
                selectEntityFields = new DynamicEntityFieldCollection(0);
                selectDatabaseColumns = new DatabaseColumnList(0);
            }
            else
            {
                selectEntityFields = new DynamicEntityFieldCollection(queryObject.SelectFields.Count);
                selectDatabaseColumns = new DatabaseColumnList(queryObject.SelectFields.Count);

                // Duplicates are detected by name through the field collection. For example,
                // select fields Id, Name, Id become Id, Name, and the second Id is written to the
                // trace.
                foreach (DatabaseColumn databaseColumn in queryObject.SelectFields)
                {
                    if (!selectEntityFields.ContainsField(owner, executionOptions, databaseColumn.Name))
                    {
                        selectEntityFields.Add(owner, executionOptions, databaseColumn);
                        selectDatabaseColumns.Add(databaseColumn);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Removed field '{databaseColumn.Name}' from select fields since it is duplicate",
                            "itgenase245");
                    }
                }
            }

            // The deduplicated list replaces the caller's select fields on the query object
            // itself, not only for this build.
            queryObject.SelectFields = selectDatabaseColumns;

            // Adding the primary key means a subset of columns still lets each row be identified.
            // A select of "*" already includes the key, which is why empty lists count as having
            // the key.
            if (addPrimaryKeyField)
            {
                bool primaryKeyAlreadyPresent;

                if (queryObject.SelectFields == null || queryObject.SelectFields.Count == 0)
                {
                    // FetchAll and the no-defaults case leave an empty list with only a capacity,
                    // so the SELECT becomes "*" and the key is marked as present.
                    if (queryObject.FetchAll)
                    {
                        queryObject.SelectFields = new (entityFields.Count);

                        primaryKeyAlreadyPresent = true;
                    }
                    else if (entityFields.DefaultSelectFields != null)
                    {
                        // The default select fields are copied and then checked for the key, like
                        // a list the caller supplied.
                        queryObject.SelectFields = new DatabaseColumnList(entityFields.DefaultSelectFields);

                        primaryKeyAlreadyPresent = false;
                    }
                    else
                    {
                        queryObject.SelectFields = new (entityFields.Count);

                        primaryKeyAlreadyPresent = true;
                    }
                }
                else
                {
                    primaryKeyAlreadyPresent = false;
                }

                // This block runs only for a non-empty column list. An entity without a primary
                // key field is treated as satisfied, because there is no key to add.
                if (!primaryKeyAlreadyPresent && queryObject.SelectFields != null && queryObject.SelectFields.Count > 0)
                {
                    DatabaseColumn? primarykeyDatabaseColumn = entityFields.GetPrimaryKeyField(owner, executionOptions);

                    if (primarykeyDatabaseColumn == null)
                    {
                        primaryKeyAlreadyPresent = true;
                    }
                    else
                    {
                        foreach (DatabaseColumn field in queryObject.SelectFields)
                        {
                            // The key is matched with the shared column-name comparer, so whether
                            // "ID" matches "Id" depends on that comparer, not on plain string
                            // equality.
                            if (SqlUtility.ColumnNameComparer.Equals(field.Name, primarykeyDatabaseColumn.Name))
                            {
                                primaryKeyAlreadyPresent = true;

                                break;
                            }
                        }
                    }

                    if (primaryKeyAlreadyPresent == false && primarykeyDatabaseColumn != null)
                    {
                        // A missing key is appended to the end of the select list, so it becomes
                        // the last selected column.
                        queryObject.SelectFields.Add(primarykeyDatabaseColumn);

                        primaryKeyAlreadyPresent = true;
                    }

                    if (!primaryKeyAlreadyPresent)
                    {
                        if (primarykeyDatabaseColumn == null)
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenase074",
                                $"Not all fields are selected from '" + dataContainerObjectName +
                                "'. The primary key field could not be added to the statement since the name is not defined.");
                        }

                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenase008",
                            $"Not all fields are selected from '{dataContainerObjectName}'. The primary key field '{primarykeyDatabaseColumn}' could not be added to the statement.");
                    }
                }
            }

            // A row limit or an offset needs either the single-row form or the paging builder.
            // Because FetchInternalAsync raises a single fetch's limit to two, single fetches from
            // there always enter this branch.
            if (queryObject.NumberOfRows > 0 || queryObject.StartIndex > 0)
            {
                string? sortClause;

                // Multi-row pages need a stable order, or offsets could skip or repeat rows
                // between pages. When the query has no sort, ordering falls back to the escaped
                // primary key. A single fetch gets no sort clause at all.
                if (!fetchSingle)
                {
                    sortClause = GetSortClause(owner, executionOptions, queryObject);

                    DatabaseColumn primarykeyDatabaseColumn;
                    primarykeyDatabaseColumn = entityFields.GetPrimaryKeyField(owner, executionOptions);

                    if (string.IsNullOrEmpty(sortClause) && primarykeyDatabaseColumn != null)
                    {
                        sortClause = "order by " + GetEscapedIdentifier(
                                                       owner,
                                                       executionOptions,
                                                       sqlExecutionStep,
                                                       primarykeyDatabaseColumn.Name);
                    }
                }
                else
                {
                    sortClause = null;
                }

                bool firstSelectField = true;

                StringBuilder sqlStatementBuilder;

                // With a row limit, each column is prefixed with "e.", the alias given to the
                // table in the FROM clause. An offset without a limit leaves the columns
                // unprefixed.
                bool queryObjectHasNumberOfRows = queryObject.NumberOfRows != 0;

                if (queryObject.SelectFields == null || queryObject.SelectFields.Count == 0)
                {
                    // The capacity of three fits the longest possible text here, "e.*".
                    sqlStatementBuilder = new StringBuilder(3);

                    if (queryObjectHasNumberOfRows)
                    {
                        sqlStatementBuilder.Append("e.");
                    }

                    sqlStatementBuilder.Append('*');
                }
                else
                {
                    // The capacity of 24 characters per column is only a starting size, and the
                    // builder grows past it when needed.
                    sqlStatementBuilder =
                        new (
                            queryObject.SelectFields.Count *
                            24);

                    foreach (DatabaseColumn databaseColumn in queryObject.SelectFields)
                    {
                        if (!firstSelectField)
                        {
                            sqlStatementBuilder.Append(", ");
                        }
                        else
                        {
                            firstSelectField = false;
                        }

                        if (queryObjectHasNumberOfRows)
                        {
                            sqlStatementBuilder.Append("e.");
                        }

                        sqlStatementBuilder.Append(
                            GetEscapedIdentifier(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                databaseColumn.Name));
                    }
                }

                // Single-row fetches are built directly here. Every other limited or offset case
                // goes to BuildSqlStatementWithPaging, which writes the offset and the row count.
                if (fetchSingle)
                {
                    // SELECT clause
                    StringBuilder sqlStatementBuilderNoPaging = new
                                                                (512);

                    // The hint, when there is one, goes straight after the select prefix and
                    // before the column list. The result has the shape: prefix, hint, columns,
                    // FROM, table, e.
                    string postSelectKeywordHint =
                        GetPostSelectKeywordHint(
                            owner,
                            executionOptions,
                            entityFields,
                            queryObject,
                            fetchSingle);

                    sqlStatementBuilderNoPaging.Append(
                        GetSqlPrefixSelect(
                            owner,
                            executionOptions,
                            queryObject));

                    if (!string.IsNullOrEmpty(postSelectKeywordHint))
                    {
                        sqlStatementBuilderNoPaging.Append(' ');
                        sqlStatementBuilderNoPaging.Append(postSelectKeywordHint);
                    }

                    sqlStatementBuilderNoPaging.Append(' ');

                    sqlStatementBuilderNoPaging.Append(sqlStatementBuilder);

                    sqlStatementBuilderNoPaging.Append(' ');
                    sqlStatementBuilderNoPaging.Append(SQL_KEYWORD_FROM);
                    sqlStatementBuilderNoPaging.Append(' ');
                    sqlStatementBuilderNoPaging.Append(escapedTableName);
                    sqlStatementBuilderNoPaging.Append(" e");

                    // WHERE Clause; Add primary key information only when in WHERE statement.
                    (string whereClause, QueryObject updatedQueryObject)[] whereClausesAndUpdatedQueryObject = GetQueryObjectSqlWhereClauses(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryObject,
                        true,
                        allowExtraSqlClausesAvailable);

                    // Each where clause produces its own statement, with parameters from its own
                    // updated query object. The executors later run them in order and merge the
                    // rows, so several clauses behave like a union of their results.
                    if (whereClausesAndUpdatedQueryObject != null)
                    {
                        string sqlStatementBuilderIntermediateResult = sqlStatementBuilderNoPaging.ToString();

                        // One builder is reused for all clauses. ToArray runs the projection at
                        // once, and each item calls ToString before the builder is cleared for the
                        // next, so the statements do not share text.
                        StringBuilder sb = new(sqlStatementBuilderIntermediateResult.Length + 300);

                        var sqlWithParameters = whereClausesAndUpdatedQueryObject
                                                .Select(
                                                    c =>
                                                    {
                                                        sb.Clear();

                                                        sb.Append(sqlStatementBuilderIntermediateResult);
                                                        sb.Append(' ');
                                                        sb.Append(c.whereClause);

                                                        // For single fetches the sort clause is null here,
                                                        // so nothing is appended. The check is kept because
                                                        // the same lambda shape serves both branches.
                                                        if (!string.IsNullOrEmpty(sortClause))
                                                        {
                                                            sb.Append(' ');
                                                            sb.Append(sortClause);
                                                        }

                                                        ParameterList lsqlParameters = GetQueryObjectSqlParameters(
                                                            owner,
                                                            executionOptions,
                                                            c.updatedQueryObject);

                                                        return (sqlStatementResult: sb.ToString(), lsqlParameters);
                                                    })
                                                .ToArray();

                        // The returned query object is the one this method changed, not the
                        // per-clause updated copies, which are used only for parameters.
                        return
                        (
                            dataContainerObjectName,
                            fullQualifiedTableName,
                            sqlWithParameters,
                            queryObject);
                    }

                    // Without separate where clauses there is one statement, and its parameters
                    // come from the query object as a whole.
                    if (!string.IsNullOrEmpty(sortClause))
                    {
                        sqlStatementBuilderNoPaging.Append(' ');
                        sqlStatementBuilderNoPaging.Append(sortClause);
                    }

                    ParameterList sqlParameters = GetQueryObjectSqlParameters(
                        owner,
                        executionOptions,
                        queryObject);

                    return
                    (
                        dataContainerObjectName,
                        fullQualifiedTableName,
                        new[] { (sqlStatementResult: sqlStatementBuilderNoPaging.ToString(), sqlParameters) },
                        queryObject);
                }

                (string sqlStatement, ParameterList? sqlParameters)[]
                    lsqlStatementsWithParameters =
                        BuildSqlStatementWithPaging(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            queryObject,
                            escapedTableName,
                            sortClause,
                            sqlStatementBuilder.ToString(),
                            fetchSingle);

                // The paging builder returns the statements ready to run, with their parameters,
                // and they are passed on unchanged.
                return (dataContainerObjectName, fullQualifiedTableName, lsqlStatementsWithParameters, queryObject);
            }

            {
                // This block covers the case with no row limit and no offset. The columns carry no
                // "e." prefix, although the table is still aliased e.
                bool firstSelectField = true;

                StringBuilder selectFieldsBuilder;

                if (queryObject.SelectFields == null || queryObject.SelectFields.Count == 0)
                {
                    selectFieldsBuilder = new
                                                   StringBuilder(1);
                    selectFieldsBuilder.Append('*');
                }
                else
                {
                    // The flag is already true at this point, so this assignment changes nothing.
                    firstSelectField = true;

                    // Rough estimate to prevent reallocating additional memory 
                    selectFieldsBuilder =
                        new
                            (queryObject.SelectFields.Count *
                             24);

                    foreach (DatabaseColumn databaseColumn in queryObject.SelectFields)
                    {
                        if (!firstSelectField)
                        {
                            selectFieldsBuilder.Append(", ");
                        }
                        else
                        {
                            firstSelectField = false;
                        }

                        selectFieldsBuilder.Append(
                            GetEscapedIdentifier(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                databaseColumn.Name));
                    }
                }

                // The statement has the shape: select prefix, columns, FROM, escaped table, alias
                // e. Unlike the single-row form, it adds no post-select hint.
                StringBuilder sqlStatementBuilder =
                    new
                        (512);

                sqlStatementBuilder.Append(
                    GetSqlPrefixSelect(
                        owner,
                        executionOptions,
                        queryObject));
                sqlStatementBuilder.Append(' ');
                sqlStatementBuilder.Append(selectFieldsBuilder);
                sqlStatementBuilder.Append(' ');
                sqlStatementBuilder.Append(SQL_KEYWORD_FROM);
                sqlStatementBuilder.Append(' ');
                sqlStatementBuilder.Append(escapedTableName);
                sqlStatementBuilder.Append(" e");

                // WHERE Clause; Add primary key information only when in WHERE statement.
                (string whereClause, QueryObject updatedQueryObject)[] whereClausesAndUpdatedQueryObject =
                    GetQueryObjectSqlWhereClauses(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryObject,
                        true,
                        allowExtraSqlClausesAvailable);

                // Here the sort clause comes only from the query object. There is no primary-key
                // fallback, because without paging the full result is read and the row order does
                // not affect which rows come back.
                string sortClause =
                    GetSortClause(
                        owner,
                        executionOptions,
                        queryObject);

                // The statements are built per where clause, as in the single-row branch, and the
                // same shared builder reuse applies.
                if (whereClausesAndUpdatedQueryObject != null)
                {
                    string sqlStatementBuilderIntermediateResult = sqlStatementBuilder.ToString();

                    StringBuilder sb = new
                        (sqlStatementBuilderIntermediateResult.Length + 300);

                    var sqlWithParameters = whereClausesAndUpdatedQueryObject
                                            .Select(
                                                c =>
                                                {
                                                    sb.Clear();

                                                    sb.Append(
                                                        sqlStatementBuilderIntermediateResult);
                                                    sb.Append(' ');
                                                    sb.Append(c.whereClause);

                                                    if (!string.IsNullOrEmpty(sortClause))
                                                    {
                                                        sb.Append(' ');
                                                        sb.Append(sortClause);
                                                    }

                                                    ParameterList lsqlParameters = GetQueryObjectSqlParameters(
                                                        owner,
                                                        executionOptions,
                                                        c.updatedQueryObject);

                                                    return (sqlStatementResult: sb.ToString(), lsqlParameters);
                                                })
                                            .ToArray();

                    return (dataContainerObjectName, fullQualifiedTableName, sqlWithParameters, queryObject);
                }

                // A single statement gets the sort clause only when the query defines one.
                if (!string.IsNullOrEmpty(sortClause))
                {
                    sqlStatementBuilder.Append(' ');
                    sqlStatementBuilder.Append(sortClause);
                }

                // The parameters are taken after the where clauses have been built from the same
                // query object.
                ParameterList sqlParameters = GetQueryObjectSqlParameters(
                    owner,
                    executionOptions,
                    queryObject);

                return
                (
                    dataContainerObjectName,
                    fullQualifiedTableName,
                    new[] { (sqlStatementResult: sqlStatementBuilder.ToString(), sqlParameters) },
                    queryObject);
            }
        }

        /// <summary>
        /// Builds the statements and runs them synchronously, exposing the SQL through the out
        /// parameter. The query object from the build replaces the argument, so the point-in-time
        /// reset sees the object that was actually used.
        /// </summary>
        private ResultSet FetchWithSqlStatements(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            bool                          fetchSingle,
            bool                          addPrimaryKeyField,
            out (string fullQualifiedStatement, ParameterList? statementParameters)[] sqlStatements)
        {
            (string dataContainerObjectName,
                string fullQualifiedTableName,
                sqlStatements,
                queryObject) = BuildSqlStatements(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                queryObject,
                fetchSingle,
                addPrimaryKeyField);

            return ExecuteSqlStatements(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryObject,
                dataContainerObjectName,
                fullQualifiedTableName,
                sqlStatements);
        }

        /// <summary>
        /// Runs each statement in order through PassthroughSqlActionTable. The first result
        /// supplies the fields and audit information, and later results add only their rows. An
        /// empty statement array returns null after the reset.
        /// </summary>
        private ResultSet ExecuteSqlStatements(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            QueryObject queryObject,
            string dataContainerObjectName,
            string fullQualifiedTableName,
            (string sqlStatement, ParameterList? sqlParameters)[] sqlStatements)
        {
            ResultSet result = null;
            string fullStatement;

            foreach ((string sqlStatement, ParameterList? sqlParameters) in sqlStatements)
            {
                fullStatement = sqlStatement;

                try
                {
                    (ActionResultStatus actionResultStatus, ResultSet l_rs) = PassthroughSqlActionTable(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fullStatement,
                        sqlParameters,
                        fullQualifiedTableName);

                    // A non-success status or a null table is turned into an exception, so that it
                    // goes through the same reset and HandleException path as a thrown error.
                    if (!actionResultStatus.IsSuccessState() || l_rs == null)
                    {
                        throw new
                            DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenase013",
                                "Executing a SQL action wasn't successful and didn't throw an exception either.");
                    }

                    // Combine result sets.
                    if (result == null)
                    {
                        // The new result set reuses the first result's data list, so the rows
                        // added from later statements go into that same list.
                        result = new (
                            owner,
                            executionOptions,
                            Manager,
                            "itgenase487",
                            QueryTreeType.ConjunctiveQuery,
                            l_rs.Fields,
                            l_rs.Data,
                            l_rs.AuditInformation);
                    }
                    else
                    {
                        // Rows from later statements are appended without checking their columns,
                        // so all statements must select the same columns in the same order.
                        result.Data.AddRange(l_rs.Data);
                    }
                }
                catch (Exception Ex)
                {
                    // The point in time is reset before the error leaves this method.
                    ResetPointInTime(owner, executionOptions, sqlExecutionStep, queryObject, dataContainerObjectName);

                    // HandleException gets the failing statement and its parameters. The exception
                    // it returns is rethrown with its stack trace preserved, and the statements
                    // after the failing one never run.
                    ExceptionDispatchInfo.Capture(
                                              HandleException(
                                                  owner,
                                                  executionOptions,
                                                  sqlExecutionStep,
                                                  null,
                                                  Ex,
                                                  fullStatement,
                                                  sqlParameters))
                                         .Throw();

                    // This throw only satisfies flow analysis, because Throw does not return.
                    throw new
                        NeverOccurringException(
                            owner,
                            executionOptions,
                            "itgenase505",
                            "An error that should never occur was raised.");
                }
            }

            // After every statement has succeeded, the point in time is cleared once, so it stays
            // in effect for all of them.
            ResetPointInTime(owner, executionOptions, sqlExecutionStep, queryObject, dataContainerObjectName);

            return result;
        }

        /// <summary>
        /// The async counterpart of ExecuteSqlStatements. Each statement is streamed, its table is
        /// awaited and merged, and then the stream's after-event callback is called with the table.
        /// On failure, the callback is called with null where the stream is abandoned.
        /// </summary>
        private async Task<ResultSet> ExecuteSqlStatementsAsync(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            QueryObject queryObject,
            string dataContainerObjectName,
            string fullQualifiedTableName,
            (string sqlStatement, ParameterList? sqlParameters)[] sqlStatements)
        {
            ResultSet result = null;
            string fullStatement;

            foreach ((string sqlStatement, ParameterList? sqlParameters) in sqlStatements)
            {
                fullStatement = sqlStatement;

                try
                {
                    // The stream result carries a table task and a callback that must be called
                    // exactly once per statement, to finish the stream.
                    var sqlActionTableStreamResult = await PassthroughSqlActionTableStreamAsync(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fullStatement,
                        sqlParameters,
                        fetch: true);

                    ResultSet tableResult;

                    try
                    {
                        // If the table task fails, the callback still gets null before the error
                        // reaches the outer catch. The outer catch then resets the point in time
                        // without calling the callback a second time.
                        tableResult = await sqlActionTableStreamResult.tableAsync;
                    }
                    catch
                    {
                        sqlActionTableStreamResult.afterEvent(null);
                        throw;
                    }

                    // A null table means the statement produced nothing, and it is treated as a
                    // failure after the stream has been closed.
                    if (tableResult == null)
                    {
                        // Need to close even when a result is not to be expected.
                        sqlActionTableStreamResult.afterEvent(null);
                        
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenase513",
                            "Executing a SQL action wasn't successful and didn't throw an exception either.");
                    }

                    // Combine result sets.
                    if (result == null)
                    {
                        // As in the synchronous version, the first table supplies the fields and
                        // audit information, and its data list collects the rows of all later
                        // statements.
                        result = new ResultSet(
                            owner,
                            executionOptions,
                            Manager,
                            "itgenase488",
                            QueryTreeType.ConjunctiveQuery,
                            tableResult.Fields,
                            tableResult.Data,
                            tableResult.AuditInformation);
                    }
                    else
                    {
                        result.Data.AddRange(tableResult.Data);
                    }

                    // The callback is called only after the rows have been merged, so it receives
                    // the table this statement produced.
                    sqlActionTableStreamResult.afterEvent(tableResult);
                }
                catch (Exception ex)
                {
                    // The point in time is reset before the error leaves this method.
                    ResetPointInTime(owner, executionOptions, sqlExecutionStep, queryObject, dataContainerObjectName);

                    // Failures are passed through HandleException with the failing statement and
                    // parameters, and they end the loop.
                    ExceptionDispatchInfo.Capture(
                            HandleException(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                null,
                                ex,
                                fullStatement,
                                sqlParameters))
                        .Throw();

                    // This throw only satisfies flow analysis, because Throw does not return.
                    throw new NeverOccurringException(
                        owner,
                        executionOptions,
                        "itgenase628",
                        "An error that should never occur was raised.");
                }
            }

            // This reset runs once, after all statements, including when the array was empty and
            // the result is null.
            ResetPointInTime(owner, executionOptions, sqlExecutionStep, queryObject, dataContainerObjectName);

            return result;
        }

        /// <summary>
        /// Resets the point in time of a query object that has one, by passing null.
        /// </summary>
        private void ResetPointInTime(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            QueryObject queryObject,
            string callSafeNameOverrule = null)
        {
            // Nothing is sent when the query has no point in time, which matches the setup step in
            // BuildSqlStatements that is skipped in the same case.
            if (queryObject.PointInTime != null)
            {
                // The reset sends the same parameter name and type as the setup step but with a
                // null value.
                ParameterList pointInTimeParameterList = new(1);

                pointInTimeParameterList.Add(
                    owner,
                    executionOptions,
                    "1",
                    "datetime",
                    null,
                    false);

                // Return not required; only fails at errors.
                Manager.ExecuteAction(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "SetPointInTime",
                    pointInTimeParameterList,
                    callSafeNameOverrule);
            }
        }
    }
}
