using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Logical grouping for Exact Online.
/// </summary>
public partial class ExactOnlineProvider
    : IConnectionDataProvider
#if !NO_REMOTE
    , IDocumentManagement
    , IPreemptiveLoadSource
    , IFileManagementProvider
    , IFileManagementWebAddressProvider
#endif
{
    #region IDmlProvider

    /// <summary>
    /// Inserts an object instance.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Entity fields.</param>
    /// <param name="parameterList">Parameter values for providing values to the INSERT.</param>
    /// <param name="partitionCode">Partition to which update belongs.</param>
    /// <param name="identifiedBy">Optional object defining fields to identify instance with.</param>
    /// <param name="attachTo">Optional object defining fields to attach parameters from parameterList.Values to.</param>
    /// <returns>Result of action (success or warning).</returns>
    public (ActionResultStatus actionResultStatus, InsertResponse insertResponse) Insert(
        GlobalState                               owner,
        ExecutionOptions                          executionOptions,
        SqlExecutionStep                          sqlExecutionStep,
        EntityFieldCollection                     entityFields,
        Data.ParameterList                        parameterList,
        string                                    partitionCode,
        object?                                   identifiedBy,
        object?                                   attachTo
    )
    {
        // Specific checks.
        //
        if (entityFields == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor679",
                "Missing fields."
            );
        }

        if (parameterList == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor680",
                "Missing parameter values."
            );
        }

        if (!parameterList.Any())
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor681",
                "The list with parameter values is empty."
            );
        }

        if (IsOpened)
        {
            if (!LicenseUtility.IsModuleLicensed(owner,
                    executionOptions,
                    "DraritixSqlInsert"
                ))
            {
                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic297",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_lic297_user_message"
                    ),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_lic297_hint"
                    )
                );
            }

            var objectMetadata = GetObjectMetadataForCall(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                out var restrictedEntityFields
            );

            return SelectProviderFor(
                    owner,
                    executionOptions,
                    objectMetadata
                )
                .Insert(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    restrictedEntityFields,
                    parameterList,
                    partitionCode,
                    identifiedBy,
                    attachTo
                );
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Insert not possible since provider not open.",
            "itgeneor650",
            partitionCode: partitionCode
        );

        return
            (ActionResultStatus.Error, // Severe error
                InsertResponse.ACTION_FAILED
            );
    }

    /// <summary>
    /// Inserts an object and returns the affected count.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Entity fields.</param>
    /// <param name="parameterList">Parameter values for providing values to the INSERT.</param>
    /// <param name="partitionCode">Partition to which insert belongs.</param>
    /// <param name="identifiedBy">Optional object defining fields to identify instance with.</param>
    /// <param name="attachTo">Optional object defining fields to attach parameters from parameterList.Values to.</param>
    /// <returns>Result of action (success or warning) and affected rows.</returns>
    public (ActionResultStatus actionResultStatus, InsertResponse insertResponse)
        InsertReturnAffectedCount(
            GlobalState                               owner,
            ExecutionOptions                          executionOptions,
            SqlExecutionStep                          sqlExecutionStep,
            EntityFieldCollection                     entityFields,
            Data.ParameterList                        parameterList,
            string                                    partitionCode,
            object?                                   identifiedBy,
            object?                                   attachTo
        )
    {
        // Specific checks.
        //
        if (entityFields == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor682",
                "The list with entity fields is null."
            );
        }

        if (parameterList == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor683",
                "The list with parameter values is null."
            );
        }

        if (!parameterList.Any())
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor684",
                "The list with parameter values is empty."
            );
        }

        if (IsOpened)
        {
            var objectMetadata = GetObjectMetadataForCall(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                out var restrictedEntityFields
            );

            return SelectProviderFor(
                    owner,
                    executionOptions,
                    objectMetadata
                )
                .InsertReturnAffectedCount(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    restrictedEntityFields,
                    parameterList,
                    partitionCode,
                    identifiedBy,
                    attachTo
                );
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Insert return count not possible since provider not open.",
            "itgeneor651",
            partitionCode: partitionCode
        );

        return
        (
            ActionResultStatus.Error, // Severe error
            InsertResponse.ACTION_FAILED
        );
    }

    /// <summary>
    /// Inserts an object bulk from a result set.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="fields">Fields of the input resultset.</param>
    /// <param name="inputResultSet">Input ResultSet to bulk insert.</param>
    /// <param name="maxBatchSizeRows">Maximum number of rows per batch. Null is unlimited.</param>
    /// <param name="partitionCode">Partition to which update belongs.</param>
    /// <param name="maxBatchRetryCount">Maximum number of batch retries.</param>
    /// <param name="retryBatchIntervalMs">Interval in milliseconds between batch retries.</param>
    /// <returns>Result of action (success or warning).</returns>
    public (ActionResultStatus ResultStatus, InsertResponse InsertResponse)
        InsertBulk(
            GlobalState                               owner,
            ExecutionOptions                          executionOptions,
            SqlExecutionStep                          sqlExecutionStep,
            EntityFieldCollection                     fields,
            ResultSet                                 inputResultSet,
            long?                                     maxBatchSizeRows,
            string                                    partitionCode,
            int                                       maxBatchRetryCount,
            int                                       retryBatchIntervalMs,
            long                                      retryMaxBatchAcceptableFailedRows
    )
    {
        // Specific checks.
        //
        if (IsOpened)
        {
            if (fields == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenerr130",
                    "Fields missing."
                );
            }

            if (inputResultSet == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenerr131",
                    "Result set missing."
                );
            }

            if (inputResultSet.Data == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenerr132",
                    "Input result set data missing."
                );
            }

            if (inputResultSet.Fields == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenerr133",
                    "Input result set fields missing."
                );
            }

            if (inputResultSet.Data.Count == 0)
            {
                return
                    (ActionResultStatus.Successful,
                        new InsertResponse(null, 0, null)
                    );
            }

            var objectMetadata = GetObjectMetadataForCall(
                owner,
                executionOptions,
                sqlExecutionStep,
                fields,
                out var restrictedFields
            );

            return SelectProviderFor(
                    owner,
                    executionOptions,
                    objectMetadata
                )
                .InsertBulk(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    restrictedFields,
                    inputResultSet,
                    maxBatchSizeRows,
                    partitionCode,
                    maxBatchRetryCount,
                    retryBatchIntervalMs,
                    retryMaxBatchAcceptableFailedRows
                );
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Insert bulk not possible since provider not open.",
            "itgeneor652",
            partitionCode: partitionCode
        );

        return
        (
            ActionResultStatus.Error, // Severe error
            InsertResponse.ACTION_FAILED
        );
    }

    /// <summary>
    /// Updates objects with specified parameters.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Entity fields.</param>
    /// <param name="queryObject">Update definition.</param>
    /// <param name="parameterList">Parameter values for providing values to the UPDATE.</param>
    /// <param name="sourceContext">Optional context in a FROM.</param>
    /// <returns>Result of action (success or warning) and affected rows.</returns>
    public (ActionResultStatus ResultStatus, long RowCount) Update(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep          sqlExecutionStep,
        EntityFieldCollection     entityFields,
        QueryObject               queryObject,
        Data.ParameterList        parameterList,
        ResultSet?                sourceContext
    )
    {
        if (IsOpened)
        {
            var objectMetadata = GetObjectMetadataForCall(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                out var restrictedEntityFields
            );

            return SelectProviderFor(
                    owner,
                    executionOptions,
                    objectMetadata
                )
                .Update(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    restrictedEntityFields,
                    queryObject,
                    parameterList,
                    sourceContext
                );
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Update not possible since provider not open.",
            "itgeneor653"
        );

        return
            (ActionResultStatus.Error, // Severe error
                -1
            );
    }

    /// <summary>
    /// Deletes objects with specified parameters.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Entity fields.</param>
    /// <param name="whereQueryObject">Delete definition.</param>
    /// <returns>Result of action (success or warning) and affected rows.</returns>
    public (ActionResultStatus ResultStatus, long RowCount) Delete(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep          sqlExecutionStep,
        EntityFieldCollection     entityFields,
        QueryObject               whereQueryObject
    )
    {
        if (IsOpened)
        {
            var objectMetadata = GetObjectMetadataForCall(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                out var restrictedEntityFields
            );

            return SelectProviderFor(
                    owner,
                    executionOptions,
                    objectMetadata
                )
                .Delete(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    restrictedEntityFields,
                    whereQueryObject
                );
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Delete not possible since provider not open.",
            "itgeneor654"
        );

        return
            (ActionResultStatus.Error, // Severe error
                -1
            );
    }

    /// <summary>
    /// Fetch aggregate of first column without grouping.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Entity fields.</param>
    /// <param name="queryObject">Aggregate definition.</param>
    /// <param name="parameters">Parameter values definition.</param>
    /// <param name="aggregateFunction">Requested aggregate function.</param>
    /// <returns>Result of action (success or warning) and aggregate value.</returns>
    public (ActionResultStatus ResultStatus, object? Result) FetchAggregate(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep          sqlExecutionStep,
        EntityFieldCollection     entityFields,
        QueryObject               queryObject,
        Data.ParameterList        parameters,
        AggregateFunction         aggregateFunction
    )
    {
        if (IsOpened)
        {
            var objectMetadata = GetObjectMetadataForCall(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                out var restrictedEntityFields
            );

            return SelectProviderFor(
                    owner,
                    executionOptions,
                    objectMetadata
                )
                .FetchAggregate(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    restrictedEntityFields,
                    queryObject,
                    parameters,
                    aggregateFunction
                );
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Fetch aggregate not possible since provider not open.",
            "itgeneor655"
        );

        return
            (ActionResultStatus.Error, // Severe error
                -1L
            );
    }

    /// <summary>
    /// Simultaneously fetch aggregates of first column without grouping.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Entity fields.</param>
    /// <param name="queryObject">Aggregate definition.</param>
    /// <param name="parameters">Parameter values definition.</param>
    /// <param name="aggregateRequests">Requested aggregates.</param>
    /// <returns>Result of action (success or warning) and aggregate values.</returns>
    public (ActionResultStatus ResultStatus, object[] Result) FetchAggregates(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep          sqlExecutionStep,
        EntityFieldCollection     entityFields,
        QueryObject               queryObject,
        Data.ParameterList        parameters,
        AggregateRequest[]        aggregateRequests)
    {
        if (IsOpened)
        {
            var objectMetadata = GetObjectMetadataForCall(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                out var restrictedEntityFields
            );

            return SelectProviderFor(
                    owner,
                    executionOptions,
                    objectMetadata
                )
                .FetchAggregates(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    restrictedEntityFields,
                    queryObject,
                    parameters,
                    aggregateRequests
                );
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Fetch aggregates not possible since provider not open.",
            "itgeneor896"
        );

        return
            (ActionResultStatus.Error, // Severe error
                null
            );
    }

    /// <summary>
    /// Simultaneously fetch (grouped) aggregates of first column.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Entity fields.</param>
    /// <param name="queryObject">Aggregate definition.</param>
    /// <param name="parameters">Parameter values definition.</param>
    /// <param name="aggregateRequests">Requested aggregates.</param>
    /// <returns>Result of action (success or warning) and aggregate values.</returns>
    public (ActionResultStatus ResultStatus, IReadOnlyList<object[]>? Result) FetchGroupedAggregates(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep          sqlExecutionStep,
        EntityFieldCollection     entityFields,
        QueryObject               queryObject,
        Data.ParameterList        parameters,
        DatabaseColumn[]?         groupingColumns,
        AggregateRequest[]        aggregateRequests)
    {
        if (IsOpened)
        {
            var objectMetadata = GetObjectMetadataForCall(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                out var restrictedEntityFields
            );

            return SelectProviderFor(
                    owner,
                    executionOptions,
                    objectMetadata
                )
                .FetchGroupedAggregates(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    restrictedEntityFields,
                    queryObject,
                    parameters,
                    groupingColumns,
                    aggregateRequests
                );
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Fetch grouped aggregates not possible since provider not open.",
            "itgeneor897"
        );

        return
            (ActionResultStatus.Error, // Severe error
                null
            );
    }

    #endregion

#if !NO_REMOTE

    /// <summary>
    /// Returns sub-providers to pass-through SQL to.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sql">Pass-through SQL; an "XML:" prefix is removed.</param>
    /// <returns>Sub-providers to pass-through SQL to.</returns>
    private IEnumerable<IConnectionDataProvider> SelectProviders(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ref string sql)
    {
        if (sql.StartsWith("use"))
        {
            return EnumerateEnabledProviders(owner, executionOptions);
        }

        if (!string.IsNullOrEmpty(sql) && sql.StartsWith("XML:"))
        {
            sql = sql.Substring(4);
            return new[] { XmlProvider };
        }

        return new[] { RestProvider };
    }

    #region Pass-through

    /// <summary>
    /// Execute pass-through SQL provider action.
    /// The action is passed to the applicable sub-providers.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="actionSql">Pass-through action (like INSERT, UPDATE, DELETE).</param>
    /// <returns>Affected rows or error.</returns>
    public (ActionResultStatus resultStatus, long lastRowCount)
        PassthroughSqlAction(
            GlobalState                               owner,
            ExecutionOptions                          executionOptions,
            SqlExecutionStep                          sqlExecutionStep,
            string                                    actionSql,
            Data.ParameterList                        parameters,
            string?                                   callSafeNameOverrule
        )
    {
        if (IsOpened)
        {
            long affectedCount = -1;
            ActionResultStatus actionResultStatus = ActionResultStatus.Incapable;
            var subProviderResults = new List<SubProviderResult>();

            foreach (var subProvider in SelectProviders(owner, executionOptions, ref actionSql))
            {
                Exception? lastException = null;

                try
                {
                    (actionResultStatus, affectedCount) =
                        subProvider.PassthroughSqlAction(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            actionSql,
                            parameters,
                            callSafeNameOverrule
                        );
                }
                catch (Exception ex)
                {
                    lastException = ErrorConstants.SimplifyException(
                        owner,
                        executionOptions,
                        ex
                    );
                }
                finally
                {
                    subProviderResults.Add(
                        new SubProviderResult(
                            subProvider.Name,
                            actionResultStatus,
                            null,
                            lastException
                        )
                    );
                }
            }

            actionResultStatus = AggregateSubProviderStatus(owner, executionOptions, subProviderResults);
            return (actionResultStatus, affectedCount);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Pass-through SQL action not possible since provider not open.",
            "itgeneor656"
        );

        return
            (ActionResultStatus.Error, // Severe error
                -1
            );
    }

    /// <summary>
    /// Execute pass-through SQL provider action asynchronously.
    /// The action is passed to the applicable sub-providers.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="actionSql">Pass-through action (like INSERT, UPDATE, DELETE).</param>
    /// <returns>Affected rows or error.</returns>
    public async
        Task<(ActionResultStatus resultStatus, long lastRowCount)>
        PassthroughSqlActionAsync(
            GlobalState                               owner,
            ExecutionOptions                          executionOptions,
            SqlExecutionStep                          sqlExecutionStep,
            string                                    actionSql,
            Data.ParameterList                        parameters,
            string?                                   callSafeNameOverrule
        )
    {
        if (IsOpened)
        {
            long affectedCount = -1;
            ActionResultStatus actionResultStatus = ActionResultStatus.Incapable;
            var subProviderResults = new List<SubProviderResult>();

            foreach (var subProvider in SelectProviders(owner, executionOptions, ref actionSql))
            {
                Exception? lastException = null;

                try
                {
                    (actionResultStatus, affectedCount) =
                        await subProvider.PassthroughSqlActionAsync(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            actionSql,
                            parameters,
                            callSafeNameOverrule
                        ).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    lastException = ErrorConstants.SimplifyException(
                        owner,
                        executionOptions,
                        ex
                    );
                }
                finally
                {
                    subProviderResults.Add(
                        new SubProviderResult(
                            subProvider.Name,
                            actionResultStatus,
                            null,
                            lastException
                        )
                    );
                }
            }

            actionResultStatus = AggregateSubProviderStatus(owner, executionOptions, subProviderResults);

            return (actionResultStatus, affectedCount);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Pass-through SQL action not possible since provider not open.",
            "itgeneor898"
        );

        return
            (ActionResultStatus.Error, // Severe error
                -1
            );
    }

    /// <summary>
    /// Execute pass-through scalar SQL provider action.
    ///
    /// Should be a SELECT returning one row and one column.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="actionSql">Pass-through action (like SELECT).</param>
    /// <returns>Scalar value or not found.</returns>
    public (ActionResultStatus resultStatus, object? lastResult)
        PassthroughSqlActionScalar(
            GlobalState                               owner,
            ExecutionOptions                          executionOptions,
            SqlExecutionStep                          sqlExecutionStep,
            string                                    actionSql,
            Data.ParameterList                        parameters,
            string?                                   callSafeNameOverrule = null
    )
    {
        if (IsOpened)
        {
            object? result = null;
            ActionResultStatus actionResultStatus = ActionResultStatus.Incapable;
            var subProviderResults = new List<SubProviderResult>();

            foreach (var subProvider in SelectProviders(
                         owner,
                         executionOptions,
                         ref actionSql
                     ))
            {
                Exception? lastException = null;

                try
                {
                    (actionResultStatus, result) =
                        subProvider.PassthroughSqlActionScalar(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            actionSql,
                            parameters,
                            callSafeNameOverrule
                        );
                }
                catch (Exception ex)
                {
                    lastException = ErrorConstants.SimplifyException(
                        owner,
                        executionOptions,
                        ex
                    );
                }
                finally
                {
                    subProviderResults.Add(
                        new SubProviderResult(
                            subProvider.Name,
                            actionResultStatus,
                            null,
                            lastException
                        )
                    );
                }
            }

            actionResultStatus = AggregateSubProviderStatus(owner, executionOptions, subProviderResults);
            return (actionResultStatus, result);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Pass-through scalar SQL action not possible since provider not open.",
            "itgeneor657"
        );

        return (
            ActionResultStatus.Error, // Severe error
            null
        );
    }

    /// <summary>
    /// Execute pass-through scalar SQL provider action asynchronously.
    ///
    /// Should be a SELECT returning one row and one column.
    /// </summary>
    /// <param name="owner">Global state of the invoking session.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="actionSql">Pass-through action (like SELECT).</param>
    /// <returns>Scalar value or not found.</returns>
    public async Task<(ActionResultStatus resultStatus, object? lastResult)>
        PassthroughSqlActionScalarAsync(
            GlobalState                               owner,
            ExecutionOptions                          executionOptions,
            SqlExecutionStep                          sqlExecutionStep,
            string                                    actionSql,
            Data.ParameterList                        parameters,
            string?                                   callSafeNameOverrule = null
    )
    {
        if (IsOpened)
        {
            object? result = null;
            ActionResultStatus actionResultStatus = ActionResultStatus.Incapable;
            var subProviderResults = new List<SubProviderResult>();

            foreach (var subProvider in SelectProviders(
                         owner,
                         executionOptions,
                         ref actionSql
                     ))
            {
                Exception? lastException = null;

                try
                {
                    (actionResultStatus, result) =
                        await subProvider.PassthroughSqlActionScalarAsync(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                actionSql,
                                parameters,
                                callSafeNameOverrule
                            )
                            .ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    lastException = ErrorConstants.SimplifyException(
                        owner,
                        executionOptions,
                        ex
                    );
                }
                finally
                {
                    subProviderResults.Add(
                        new SubProviderResult(
                            subProvider.Name,
                            actionResultStatus,
                            null,
                            lastException
                        )
                    );
                }
            }

            actionResultStatus = AggregateSubProviderStatus(owner, executionOptions, subProviderResults);
            return (actionResultStatus, result);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Pass-through scalar SQL action not possible since provider not open.",
            "itgeneor899"
        );

        return (
            ActionResultStatus.Error, // Severe error
            null
        );
    }

    #endregion
#endif
}
