using Draritix.Basics;
using Microsoft.OData.Edm;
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
                throw new DraritixSystemException(owner, executionOptions, "itgenase329", "Missing query object.");
            }

            var postSelectHint = GetPostSelectKeywordHint(owner, executionOptions, entityFields, queryObject, fetchSingle);
            var sqlPrefixSelect = GetSqlPrefixSelect(owner, executionOptions, queryObject);
            // The adjusted sort clause is always appended before the row limit, and the catch
            // records this value rather than the caller's.
            sortClause = GetPagingSortClause(owner, executionOptions, sqlExecutionStep, entityFields, sortClause);

            var queryObjectSqlWhereClauses = GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, false, true);

            sqlStatementBuilder = new StringBuilder(512);

            queryObjectSqlWhereClauses ??= [];

            // An empty clause array still yields one statement, because DefaultIfEmpty supplies a
            // (null, null) pair, so no where clause is appended and parameters come from the whole
            // query object. Each further clause produces its own statement. ToArray runs the
            // lambda inside the try, so errors get the data below, and the shared builder is read
            // by ToString before the next Clear.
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
                    // The table is always aliased as e in paging statements, while the count
                    // statement uses no alias.
                    sqlStatementBuilder.Append(" e");

                    if (!string.IsNullOrEmpty(c.Item1))
                    {
                        sqlStatementBuilder.Append(' ');
                        sqlStatementBuilder.Append(c.Item1);
                    }

                    sqlStatementBuilder.Append(' ');
                    sqlStatementBuilder.Append(sortClause);

                    // Each statement gets its own parameter list, built from its clause's query
                    // object or from the whole query object when the clause has none. The paging
                    // parameters are added to that list.
                    var pars = GetQueryObjectSqlParameters(owner, executionOptions, c.Item2 ?? queryObject) ?? new ParameterList();

                    // Every statement gets the same offset and row count, so with several clauses
                    // each one is paged on its own. With start 20 and 10 rows, each statement
                    // skips its own first 20 rows and returns up to 10.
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

            throw;
        }
    }

    /// <summary>
    /// Appends the row limit for page creation by indicating the first row and the maximum number of rows to retrieve.
    /// </summary>
    protected virtual void AppendPagingRowLimit(GlobalState owner, ExecutionOptions executionOptions, StringBuilder sqlStatementBuilder, ParameterList parameters, long startIndex, long numberOfRows)
    {
        // A start index of zero or less emits no offset. A row count of zero emits no fetch
        // clause, meaning no limit, while any other value, even a negative one, is emitted. Start
        // 20 with 10 rows appends " offset … rows fetch next … rows only" with int64 parameters 20
        // and 10.
        if (startIndex > 0)
        {
            sqlStatementBuilder.Append(" offset ");
            AppendPagingParameter(owner, executionOptions, sqlStatementBuilder, parameters, VIRT_COLUMN_START_INDEX, startIndex);
            sqlStatementBuilder.Append(" rows");
        }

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
        // The same prefixed name is used in the SQL text and in the parameter list.
        var parameterName = SqlPrefixParameter + name;

        sqlStatementBuilder.Append(parameterName);
        parameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, parameterName, "int64", value));
    }

    /// <inheritdoc/>
    public override string BuildPassthroughRowCountStatement(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement)
    {
        // The newline keeps a trailing line comment in the wrapped statement from hiding the
        // closing parenthesis. The derived table gets the alias v because several SQL dialects
        // demand one.
        return $"select count(*) from (" + $"{sqlStatement}" + Environment.NewLine + ") v";
    }

    /// <summary>
    /// This returns null by default, so no hint is written. Derived providers can return text that
    /// goes right after the select prefix.
    /// </summary>
    protected virtual string GetPostSelectKeywordHint(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, bool fetchSingle)
    {
        return null;
    }

    /// <inheritdoc/>
    public int FetchCountQuery(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, SqlExecutionStep sqlExecutionStep)
    {
        var fetchSingle = true;
        var entityName = entityFields.GetFullQualifiedName(owner, executionOptions);
        var containerColumnMetadata = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, entityName, true).Item2;

        if (containerColumnMetadata == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase110", $"Data container with column data could not be determined of table '{entityName}'.");
        }

        // Only the first metadata entry is used to escape the table name.
        var databaseObject = containerColumnMetadata.FirstOrDefault().Value;

        var escapedTableName = GetEscapedTableName(owner, executionOptions, sqlExecutionStep, queryObject, entityFields, databaseObject, false);

        var sqlStatementBuilder = new StringBuilder(1024);

        sqlStatementBuilder.Append(GetSqlPrefixSelect(owner, executionOptions, queryObject));
        sqlStatementBuilder.Append(' ');
        sqlStatementBuilder.Append("count(*)");
        sqlStatementBuilder.Append(' ');
        sqlStatementBuilder.Append(SQL_KEYWORD_FROM);
        sqlStatementBuilder.Append(' ');
        sqlStatementBuilder.Append(escapedTableName);


        (string, ParameterList)[] queriesWithParametersToCount;

        var queryObjectSqlWhereClauses = GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, true, fetchSingle);

        // A null clause array means one unsplit statement using the whole query object. A non-null
        // but empty array produces no statements, so the count is 0.
        if (queryObjectSqlWhereClauses != null)
        {
            var sqlStatementBuilderIntermediateResult = sqlStatementBuilder.ToString();

            var sb = new StringBuilder(sqlStatementBuilderIntermediateResult.Length + 300);

            // ToArray builds all statements now, so the shared builder is read before the next
            // Clear and a failing clause is recorded in the exception.
            queriesWithParametersToCount = queryObjectSqlWhereClauses.Select(
                c =>
            {
                try
                {
                    sb.Clear();
                    sb.Append(sqlStatementBuilderIntermediateResult);
                    sb.Append(' ');
                    sb.Append(c.Item1);

                    // Unlike the paging builder, there is no fallback to the whole query object
                    // when a clause has none.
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

        // Counts of all statements are summed, e.g. clauses matching 3 and 5 rows give 8. A null
        // scalar counts as 0, and the sum is an int in the default unchecked context.
        var countAccumulated = 0;

        foreach (var parameters in queriesWithParametersToCount)
        {
            var sql = parameters.Item1;
            var assembledParameters = parameters.Item2;

            try
            {
                var iter = PassthroughSqlActionScalar(owner, executionOptions, sqlExecutionStep, sql, assembledParameters);

                var actionResult = iter.ActionResult;
                var scalarResult = iter.ScalarResult;

                if (!actionResult.IsSuccessState())
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenase014", "Executing a SQL action wasn't successful and didn't throw an exception either.");
                }

                var count = DataUtility.ConvertToInt32(owner, executionOptions, scalarResult);

                countAccumulated += count.GetValueOrDefault();
            }
            catch (Exception exception)
            {
                // This rethrows whatever HandleException returns, keeping its captured stack. The
                // handler gets the statement without its where clause, together with this clause's
                // parameters.
                ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, null, exception, sqlStatementBuilder.ToString(), assembledParameters)).Throw();
                // Throw() never returns, but C# cannot see that, so this line only gives the block
                // an ending.
                throw new NeverOccurringException(owner, executionOptions, "itgenase507", "An error that should never occur was raised.");
            }
        }

        return countAccumulated;
    }

    /// <inheritdoc/>
    public override (ActionResultStatus, InsertResponse) Insert(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterValues, string partitionCode, object identifiedBy, object attachTo)
    {
        // These checks run outside the try, so their exceptions carry no table-name data.
        if (entityFields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase122", "Missing fields.");
        }

        if (parameterValues == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase123", "Missing parameter values.");
        }

        if (!parameterValues.Any())
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase430", "The list with parameter values is empty.");
        }

        var entityName = entityFields.GetFullQualifiedName(owner, executionOptions);

        try
        {
            // A closed provider does not throw; control falls through to the trace and a Failure
            // result.
            if (IsOpened)
            {
                try
                {
                    if (entityFields == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenase021", "The list of fields to insert is missing.");
                    }

                    // The licence is checked on every insert before any SQL runs, and its
                    // exception passes through HandleException like any other.
                    if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
                    {
                        throw new DraritixLicenceException(owner, executionOptions, "itgenlic296", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic296_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic296_hint"), productCode: entityName);
                    }

                    // This goes through the virtual method, so an override in a derived provider
                    // decides how the row is written.
                    var result = InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameterValues, partitionCode, identifiedBy, attachTo);
                    var info = result.Item2;

                    // The key lookup runs only after a successful insert of at least one row that
                    // came back without a key.
                    if (result.Item1.IsSuccessState() && info != null && info.RowsInserted > 0 && info.PrimaryKey == null)
                    {
                        var parametersForLastIdFieldValue = new ParameterList(1);

                        var shortReference = entityFields.TableShortKey;

                        if (!string.IsNullOrEmpty(shortReference))
                        {
                            shortReference = shortReference.ToUpper();
                        }

                        // The upper-cased short table key is the single argument, named "1", of
                        // the GetLastId action. A null or empty key is passed as is.
                        parametersForLastIdFieldValue.Add(owner, executionOptions, new Parameter(owner, executionOptions, "1", "string", shortReference));

                        // It is sad that this is done by using a query rather than IdentityColumn but this will be sufficient for most.
                        var resultPrimaryKeyValue = Manager.ExecuteActionScalar<object>(owner, executionOptions, sqlExecutionStep, "GetLastId", parametersForLastIdFieldValue, null);

                        var resultInfoWithKeyValue = info.Clone(owner, executionOptions);
                        resultInfoWithKeyValue.PrimaryKey = resultPrimaryKeyValue;

                        return new ValueTuple<ActionResultStatus, InsertResponse>(ActionResultStatus.Success, resultInfoWithKeyValue);
                    }

                    throw new DraritixSystemException(owner, executionOptions, "itgenase012", "Insert didn't succeed but didn't throw an exception either.");
                }
                catch (Exception exception)
                {
                    ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, null, exception, null, null)).Throw();
                    throw new NeverOccurringException(owner, executionOptions, "itgenase508", "An error that should never occur was raised.");
                }
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-insert-table-name", entityName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-insert-parameter-values", parameterValues?.ToString());

            throw;
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Insert not possible since provider not open.", "itgenase423");

        return new ValueTuple<ActionResultStatus, InsertResponse>(ActionResultStatus.Failure, InsertResponse.ACTION_FAILED);
    }

    protected (ActionResultStatus, InsertResponse) BaseInsert(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, ParameterList parameterValues, string partitionCode, object identifiedBy, object attachTo, SqlExecutionStep sqlExecutionStep)
    {
        // This lets derived classes reach the inherited insert and skip this override. The step
        // parameter comes last in this method's signature.
        return base.Insert(owner, executionOptions, sqlExecutionStep, entityFields, parameterValues, partitionCode, identifiedBy, attachTo);
    }

    /// <summary>
    /// Checks the column value in the insert statement for allowed values.
    /// </summary>
    [return: NotNullIfNotNull(nameof(val))]
    protected virtual object CheckAllowedColumnValue(GlobalState owner, ExecutionOptions executionOptions, object val, long rowNumber, int columnNumber, DatabaseColumn databaseColumn, string fullQualifiedTableName)
    {
        // By default the value passes through unchanged and only a missing column is rejected.
        // Overrides may replace the value, which the caller stores back.
        if (databaseColumn == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase083", "Missing database column");
        }

        return val;
    }

    /// <inheritdoc/>
    public override (ActionResultStatus, InsertResponse) InsertReturnAffectedCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterValues, string partitionCode, object identifiedBy, object attachTo)
    {
        if (entityFields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase124", "Missing fields.");
        }

        if (parameterValues == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase125", "Missing parameter values.");
        }

        if (!parameterValues.Any())
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase429", "The list with parameter values is empty.");
        }

        var tableName = entityFields.GetFullQualifiedName(owner, executionOptions);
        string sb = null;

        try
        {
            if (IsOpened)
            {
                if (entityFields == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenase037", "The list of fields to retrieve is missing.");
                }

                if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
                {
                    throw new DraritixLicenceException(owner, executionOptions, "itgenlic431", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic431_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic431_hint"), productCode: tableName);
                }

                // The inherited insert is tried first, and the statement below is only built when
                // that does not report success.
                var result = base.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameterValues, partitionCode, identifiedBy, attachTo);
                var actionResult = result.Item1;

                if (!actionResult.IsSuccessState())
                {
                    try
                    {
                        parameterValues ??= new ParameterList(0);

                        var pars = new ParameterList(parameterValues.Count);

                        if (parameterValues.Count == 0)
                        {
                            var databaseColumn = entityFields.GetPrimaryKeyField(owner, executionOptions);

                            if (databaseColumn != null)
                            {
                                parameterValues.Add(owner, executionOptions, databaseColumn.Name, "string", null, null, false, false);
                            }
                            else if (entityFields.Count > 0)
                            {
                                parameterValues.Add(owner, executionOptions, entityFields.Values.First().Name, "string", null, null, false, false);
                            }
                        }

                        var containerColumnMetadata = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, tableName, true).Item2;

                        if (containerColumnMetadata == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenase111", $"Data container with column data could not be determined of table '{tableName}'.");
                        }

                        var databaseObject = containerColumnMetadata.FirstOrDefault().Value;

                        var tableNameEscaped = GetEscapedTableName(owner, executionOptions, sqlExecutionStep, null, entityFields, databaseObject, false);

                        // From here on tableName may carry a schema prefix, and that is what the
                        // catch below records.
                        tableName = databaseObject.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep); // Possibly schema prefix assigned.

                        var sqlStatementBuilder = new StringBuilder(512);

                        sqlStatementBuilder.Append(GetSqlPrefixInsert(owner, executionOptions, null));

                        sqlStatementBuilder.Append(' ');
                        sqlStatementBuilder.Append(tableNameEscaped);
                        sqlStatementBuilder.Append(" (");

                        var numberOfPars = 0;

                        // Column names and value placeholders are written in the same order, so
                        // placeholder i in the values list belongs to column i.
                        var valueNames = new string[parameterValues.Count];

                        foreach (var par in parameterValues)
                        {
                            DatabaseColumn databaseColumn;
                            var parName = par.Name;

                            try
                            {
                                databaseColumn = entityFields[parName];
                            }
                            catch (Exception exception)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenase017", $"The column with name '{parName}' can not be determined in '{tableName}'.", null, null, null, exception);
                            }

                            var idn = databaseColumn.Name;

                            if (numberOfPars > 0)
                            {
                                sqlStatementBuilder.Append(", ");
                            }

                            var idnEscaped = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, idn, false, false);

                            sqlStatementBuilder.Append(idnEscaped);

                            // A parameter with an empty name gets "i" as its base.
                            // GetSqlParameterName also receives the position.
                            var valueName = string.IsNullOrEmpty(par.Name) ? "i" : par.Name;
                            var valueName2 = GetSqlParameterName(owner, executionOptions, valueName, numberOfPars);

                            valueNames[numberOfPars] = valueName2;

                            // The checked value is written back into the caller's parameter, so
                            // the caller's list is changed.
                            par.Value = CheckAllowedColumnValue(owner, executionOptions, par.Value, 0, numberOfPars, databaseColumn, entityFields.GetFullQualifiedName(owner, executionOptions));

                            var parentValue = databaseColumn.DotnetDataType;

                            // A column without a .NET type is an error when the licence check
                            // calls for it. Otherwise the parameter's own type is used when the
                            // column type is null.
                            if (string.IsNullOrEmpty(parentValue))
                            {
                                if (LicenseUtility.IsCheckNeeded(owner, executionOptions, "itgenase033"))
                                {
                                    throw new DraritixSystemException(
                                        owner,
                                        executionOptions,
                                        "itgenase033",
                                        "The field '" + databaseColumn.Name + "' has no .NET data type.");
                                }
                                else
                                {
                                    parentValue ??= par.DotnetDataType;
                                }
                            }

                            var convertedValue = DataUtility.ConvertTo(owner, executionOptions, parentValue, par.Value);

                            pars.Add(owner, executionOptions, new Parameter(owner, executionOptions, valueName2, parentValue, convertedValue, par.ExcludeFromLogging, par.Tag, par.IsDefaultValue));

                            numberOfPars++;
                        }

                        sqlStatementBuilder.Append(") values (");

                        for (var i = 0; i < numberOfPars; i++)
                        {
                            if (i > 0)
                            {
                                sqlStatementBuilder.Append(", ");
                            }

                            sqlStatementBuilder.Append(valueNames[i]);
                        }

                        sqlStatementBuilder.Append(')');

                        sb = sqlStatementBuilder.ToString();

                        try
                        {
                            var iter = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sb, pars, tableName);

                            // The primary key is left null here, and Insert relies on that to run
                            // the GetLastId lookup afterwards.
                            var resultInfo = new InsertResponse(null, iter.NumberOfRowsAffectedOrMinusOne, null);

                            return new ValueTuple<ActionResultStatus, InsertResponse>(iter.ActionResult, resultInfo);
                        }
                        catch (Exception exception)
                        {
                            ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, null, exception, sb, pars)).Throw();
                            throw new NeverOccurringException(owner, executionOptions, "itgenase509", "An error that should never occur was raised.");
                        }
                    }
                    catch (Exception exception)
                    {
                        ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, null, exception, null, null)).Throw();
                        throw new NeverOccurringException(owner, executionOptions, "itgenase510", "An error that should never occur was raised.");
                    }
                }

                return new ValueTuple<ActionResultStatus, InsertResponse>(actionResult, result.Item2);
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-insert-return-table-name", tableName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-insert-return-parameter-values", parameterValues?.ToString());
            // sb stays null until the statement is fully built, so failures before that record no
            // SQL.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-insert-return-sql", sb);

            throw;
        }

        // This is reached only when the provider is not open.
        DraritixTrace.WriteLine(owner, executionOptions, "Insert return count not possible since provider not open.", "itgenase424");

        return new ValueTuple<ActionResultStatus, InsertResponse>(ActionResultStatus.Failure, InsertResponse.ACTION_FAILED);
    }
}
