/*
 * Turns an unfiltered fetch request for one table or view of an OData-based provider into a
 * yielded result set. It first checks the license and that the provider is open. It then looks up
 * the object definition by the fields' full qualified name and branches on its kind. OData objects
 * get partition selection, field selection and a server-side filter check. View objects are served
 * in one of four ways: native scalar request rows, a predefined SQL query run through the
 * manager's SQL engine, a single-partition code-value table, or the same partition rules as OData
 * tables. Any other kind goes to the base provider, and every exception raised inside the try
 * block is tagged with the table name and fetch flags before it is rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using Newtonsoft.Json;
using Npgsql;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.OData
{
#region ODataProvider

    public abstract partial class ODataProvider : HttpBasedProvider
    {
        /// <summary>
        /// Returns Ok together with a result set on success, and Failure with a null set when the
        /// provider is not open. It throws for a missing field list, a missing license, missing
        /// metadata, a bad URL or a missing partition. fetchSingle, fetchCountFirst, pagingSteps
        /// and fetchCount are not used for OData or view objects; they are only forwarded to the
        /// base implementation and recorded on exceptions.
        /// </summary>
        protected override (ActionResultStatus ActionResultStatus, YieldedResultSet YieldedResultSet) FetchYieldUnfilteredInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
        {
            // This check sits outside the try block, so this exception is thrown without the
            // diagnostic Data entries that the catch block adds.
            if (entityFields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda082", "The list of fields to retrieve is missing.");
            }

            YieldedResultSet resultSet = null;

            try
            {
                // The global select permission short-circuits the check, so
                // DoesSelectRequireLicense is only asked about this specific table when that
                // permission is missing.
                if (!SoftLicenseValidation.AllowDraritixSqlSelect && SoftLicenseValidation.DoesSelectRequireLicense(owner, executionOptions, entityFields.FullQualifiedName))
                {
                    throw new DraritixLicenseException(owner, executionOptions, "itgenlic307", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic307_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic307_hint"), null, entityFields.FullQualifiedName);
                }
                else
                {
                    // A closed provider is not an error here: it is traced and reported as Failure
                    // with a null result set, so callers must check the status before using the
                    // set.
                    if (IsOpened)
                    {
                        // Manager is passed into every result set and into the SQL engine call
                        // below, so it must exist before any branch runs.
                        if (Manager == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenoda300", "The connection manager has not yet been initialized.");
                        }

                        string tableName = entityFields.FullQualifiedName;

                        // The definition may be null for an unknown name. GetFields is
                        // null-guarded, and a null definition matches neither type test below, so
                        // it ends up in the base implementation.
                        ObjectDefinition objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName);
                        // Only the native scalar request branch uses this full field list, as the
                        // column set for its rows.
                        DatabaseColumnDefinitionCollection allFieldsFromObject = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

                        if (objectDefinition is ODataObjectDefinition odataObjectDefinition)
                        {
                            // The result set is sized by the provider's PageSize and by the
                            // maximum number of partition workers. Its Fields and Data are filled
                            // in further down.
                            resultSet = new(owner, executionOptions, Manager, (long)PageSize, GetMaximumNumberPartitionWorkers(owner, executionOptions).MaxPartitionWorkers);

                            // The object's use is validated against the query before any partition
                            // or metadata work is done.
                            ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

                            // Holds the selected column names, or null when the query has no
                            // explicit select list. It is later used to narrow the result fields.
                            string[] fieldNames = queryObject != null && queryObject.SelectFields != null && queryObject.SelectFields.Count != 0 ? queryObject.SelectFields.Select(df => df.ColumnName)
                                     .ToArray()
                            : null;
                                    
                            // The partitions the caller asked for, either explicitly or through a
                            // filter. Null means no restriction, so every partition returned by
                            // GetPartitionsToQuery is used.
                            string[] definedPartitions;
                            // A code from 1 to 5 that records which rule chose the partitions. It
                            // is attached to the missing-partition exception, so the rule that
                            // fired can be seen when diagnosing a failure.
                            int partitionOrigin;

                            {
                                // Use from options?
                                if (executionOptions != null && (executionOptions.Partitions?.Length ?? 0) > 0)
                                {
                                    // Partitions in the execution options win over every other
                                    // source, even for table functions and partition-specific
                                    // filters.
                                    definedPartitions = executionOptions.Partitions;
                                    partitionOrigin = 1;
                                }
                                else
                                // Use from table function parameter?
                                if (objectDefinition.TableType == "tablefunction")
                                {
                                    // For table functions the partition comes only from the call
                                    // parameters. The query filter is never consulted for them,
                                    // even when none is given.
                                    string partition = GetPartitionFromParameters(owner, executionOptions, objectDefinition, parameters);

                                    if (!string.IsNullOrEmpty(partition))
                                    {
                                        definedPartitions = new[] { partition };
                                        partitionOrigin = 2;
                                    }
                                    else
                                    {
                                        // A table function without a partition parameter is left
                                        // unrestricted (origin 3) instead of falling through to
                                        // the filter rule.
                                        definedPartitions = null;
                                        partitionOrigin = 3;
                                    }
                                }
                                else
                                // Derived from query?
                                if (queryObject != null && queryObject.HasAnyFilter && objectDefinition.IsPartitionSpecific)
                                {
                                    // Only partition-specific objects with some filter derive
                                    // partitions from the query. Any other object falls to origin
                                    // 5, with no restriction.
                                    definedPartitions = GetPartitionsFromQueryObject(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);
                                    partitionOrigin = 4;
                                }
                                else
                                {
                                    definedPartitions = null;
                                    partitionOrigin = 5;
                                }
                            }

                            if (definedPartitions != null)
                            {
                                // Duplicates are removed, so the checks below and the
                                // PartitionData array treat each partition once; for example,
                                // options {"A","A","B"} become {"A","B"}.
                                definedPartitions = definedPartitions.Distinct().ToArray();
                            }

                            // With force-out-of-context mode and explicit partitions, those
                            // partitions are used as they are, without consulting
                            // GetPartitionsToQuery. Otherwise the list from GetPartitionsToQuery
                            // is narrowed to the defined ones; for example, defined {"A","C"}
                            // against a query list {"A","B"} gives {"A"}.
                            string[] availablePartitions = executionOptions?.ForcePartitionsOutOfContext == true && definedPartitions != null
                                ? definedPartitions
                                : GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition)?.Where(q => definedPartitions == null || definedPartitions.Contains(q)).ToArray();

                            {
                                // Customer specified partitions? Check if others in filter?
                                if (definedPartitions != null)
                                {
                                    // Requested partitions that did not survive the narrowing,
                                    // ignoring the literal "$DEFAULT". With the example above this
                                    // is {"C"}.
                                    string[] partitionsNotHavingData = definedPartitions.Except(availablePartitions)
                                                                                        .Where(m => m != "$DEFAULT")
                                                                                        .ToArray();

                                    if (partitionsNotHavingData.Length > 0)
                                    {
                                        string joinedMissingPartitions = StringifyFormat.JoinNull(", ", partitionsNotHavingData);

                                        // Unless force-out-of-context mode is on, a requested but
                                        // unavailable partition is an error rather than a silent
                                        // omission.
                                        if (!(executionOptions?.ForcePartitionsOutOfContext ?? false))
                                        {
                                            // The error code depends only on whether execution
                                            // options were supplied. The translated message is
                                            // formatted with the object's qualified name and the
                                            // missing list, and that list is also passed
                                            // separately.
                                            ValidationException validationException =
                                                new(owner, executionOptions,
                                                    executionOptions != null
                                                        ? "itgenoda093"
                                                        : "itgenoda471",
                                                    StringifyFormat
                                                       .FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_division_missing_in_filter_par2"), objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), joinedMissingPartitions),
                                                    null,
                                                    null,
                                                    joinedMissingPartitions
                                                );

                                            // The queried list, the selected list, the object
                                            // identity, its partition-specific flag and the origin
                                            // code are attached, so the exception can be diagnosed
                                            // without the request.
                                            validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-partitions-to-query", StringifyFormat.JoinNull(", ", availablePartitions), false);
                                            validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-partitions-selected", StringifyFormat.JoinNull(", ", definedPartitions), false);
                                            validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-object-name", odataObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), false);
                                            validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-object-partition-specific", odataObjectDefinition.IsPartitionSpecific, false);
                                            validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-partition-origin", partitionOrigin, false);

                                            // The throw happens inside the try block, so the catch
                                            // below also adds the table name and fetch flags
                                            // before rethrowing.
                                            throw validationException;
                                        }
                                        else
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring missing divisions in your filter since force partitions out of context mode is activated. Missing divisions: {joinedMissingPartitions}.", "itgenoda395");
                                        }
                                    }
                                }
                            }

                            HashSet<string> fieldsQueriedByClustering = queryObject?.SelectFields?.Count > 0
                                                                      ? queryObject.SelectFields.Select(df => df.ColumnName)
                                                                                   .ToHashSet(SqlUtility.ColumnNameComparer)
                                                                      : null;

                            // Fetches the complete column collection for the table. The result
                            // fields are then narrowed to the selected names, or to whatever the
                            // collection returns for a null name list.
                            DatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, tableName);
                            resultSet.Fields = fields.GetDatabaseColumnDefinitionByColumnNames(owner, executionOptions, fieldNames, false);

                            DatabaseColumnDefinitionCollection metadataFieldsQueried = GetVisibleFieldsForResult(owner, executionOptions, new DatabaseColumnDefinitionCollection(owner, executionOptions, fields.Fields), resultSet.Fields);

                            // OData objects can only be read through a select service URL; without
                            // one, the fetch fails with a system exception.
                            if (odataObjectDefinition.ServiceUrlForSelect is not null)
                            {
                                // Builds the server-side filters for the select URL. Here only the
                                // list of filter texts that were produced is inspected.
                                GetServerSideFilters(owner, executionOptions, sqlExecutionStep, tableName, tableName, odataObjectDefinition, fields, queryObject, parameters, odataObjectDefinition.ServiceUrlForSelect, out bool dynamicTable, out string[] serverSideFiltersUsed);

                                // Any generated filter text that contains the unsupported marker,
                                // matched case-insensitively, aborts the fetch. The first such
                                // text is attached to the exception.
                                string errorUnsupported = serverSideFiltersUsed.FirstOrDefault(q => q.IndexOf(BasicsConstants.errorUnsupportedText, StringComparison.OrdinalIgnoreCase) >= 0);
                                {
                                    if (!string.IsNullOrEmpty(errorUnsupported))
                                    {
                                        throw new DraritixSystemException(owner, executionOptions, "itgenoda481",
                                                                           "An invalid URL was generated.", null, null, errorUnsupported);
                                    }
                                }

                                // These two calls run before the partition data is built, and
                                // their return values are not used here.
                                GetJsonWalkInfoList(owner, executionOptions, fields);

                                GetPartitionInfo(owner, executionOptions, sqlExecutionStep);

                                // Builds one PartitionData per available partition, tagged with
                                // the provider abbreviation. The help link gets a divrestrict
                                // query for the partition only when the object is
                                // partition-specific.
                                resultSet.Data =
                                    availablePartitions
                                        .Select(partition => new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, partition, this, $"https://developer.example/tdoc/trails/latest/features/sql/tables/{Abbreviation}/{objectDefinition.Name}/{(objectDefinition.IsPartitionSpecific ? $"?divrestrict={partition}" : null)}"))
                                        .ToArray();

                                return (ActionResultStatus.Ok, resultSet);
                            }
                            else
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenoda753", $"Table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' has not service URL specified.");
                            }
                        }
                        else
                        if (objectDefinition is ViewObjectDefinition)
                        {
                            // The native scalar requests object is recognized by comparing its
                            // configured qualified name case-insensitively with the requested
                            // table name, and only when that name is set.
                            if (!string.IsNullOrEmpty(NativePlatformScalarRequestsFullQualifiedName) && string.Equals(tableName, NativePlatformScalarRequestsFullQualifiedName, StringComparison.OrdinalIgnoreCase))
                            {
                                if (SupportsNativeScalarRequests)
                                {
                                    // A concurrent bag holds the rows filled in by
                                    // AddNativePlatformRequestsRows. These rows are returned
                                    // directly with all of the object's fields, without partition
                                    // data.
                                    ConcurrentBag<ISparseArray> rows = new();

                                    AddNativePlatformRequestsRows(owner, executionOptions, Manager, rows);
                                    
                                    YieldedResultSet yieldedResultSet = new(owner, executionOptions, this, allFieldsFromObject, rows);

                                    return (ActionResultStatus.Ok, yieldedResultSet);
                                }
                                else
                                {
                                    throw new DraritixSystemException(owner, executionOptions, "itgenoda775", "Platform does not support native scalar requests.");
                                }
                            }
                            else
                            {
                                // The view catalogue may be null, in which case the lookup is
                                // skipped and the code-value tables are tried next.
                                PredefinedQueryDefinitions predefinedQueryDefinitions = GetViews(owner, executionOptions, sqlExecutionStep);
	
                                if (predefinedQueryDefinitions != null && predefinedQueryDefinitions.TryGetValue(tableName, out PredefinedQueryDefinition predefinedQueryDefinition))
                                {
                                    // Both predefined queries and code-value tables need the
                                    // database-views license, and each raises its own license
                                    // error code.
                                    if (SoftLicenseValidation.AllowDraritixSqlDatabaseViews)
                                    {

                                        // The options are cloned so that setting
                                        // CallingProviderAlias does not change the caller's
                                        // object. When no options were given, a fresh set is
                                        // created with this method's name.
                                        ExecutionOptions executionOptionsCloned = executionOptions?.Clone(owner, executionOptions) ?? new("FetchYieldUnfilteredInternal");
                                        executionOptionsCloned.CallingProviderAlias = DataContainerAlias;

                                        // The view's stored SQL is executed through the manager's
                                        // SQL engine, with the original query object and this
                                        // provider as context. The engine's result set is returned
                                        // unchanged.
                                        YieldedResultSet yieldedResultSet = Manager.ExecuteSqlStatementUsingSqlEngine(owner, executionOptionsCloned, sqlExecutionStep, predefinedQueryDefinition.Query, null, queryObject, this);

                                        return (ActionResultStatus.Ok, yieldedResultSet);
                                    }
                                    else
                                    {
                                        throw new DraritixLicenseException(owner, executionOptions, "itgenoda763", $"Can't query view '{tableName}' since views are not allowed within this license.");
                                    }
                                }
                                else
                                if (GetPredefinedCodeValueTables(owner, executionOptions).TryGetValue(objectDefinition.TableName, out PredefinedCodeValuesDefinition predefinedCodeValuesDefinition))
                                {
                                    // Code-value tables are looked up by the definition's
                                    // TableName rather than by the qualified name used for views.
                                    if (SoftLicenseValidation.AllowDraritixSqlDatabaseViews)
                                    {
                                        // Only the worker count is taken from the tuple; the
                                        // second value is discarded.
                                        var (maximumNumberPartitionWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);
                                        // A code-value table is exposed as one fixed "DEFAULT"
                                        // partition with the definition's help link. Fields are
                                        // the object's full list, not narrowed by the select list.
                                        resultSet = new(owner, executionOptions, Manager, (long)PageSize, maximumNumberPartitionWorkers)
                                                           {
                                                               Fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
                                                               Data   = new[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, predefinedCodeValuesDefinition.HelpUrl) },
                                                           };

                                        return (ActionResultStatus.Ok, resultSet);
                                    }
                                    else
                                    {
                                        throw new DraritixLicenseException(owner, executionOptions, "itgenoda773", $"Can't query view '{tableName}' since views are not allowed within this license.");
                                    }
                                }
                                else
                                {
                                    // All other view definitions go through the same partition
                                    // rules as OData tables. There is no service URL and there are
                                    // no server-side filters, and each partition entry carries
                                    // DraritixMetadataConstants.DivisionMetadata instead of the
                                    // abbreviation.
                                    resultSet = new(owner, executionOptions, Manager, (long)PageSize, GetMaximumNumberPartitionWorkers(owner, executionOptions).MaxPartitionWorkers);

                                    // From here on the same steps as the OData branch run:
                                    // validation, partition precedence, narrowing and the
                                    // missing-partition check, but with separate error codes.
                                    ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

                                    string[] fieldNames = queryObject != null && queryObject.SelectFields != null && queryObject.SelectFields.Count != 0 ? queryObject.SelectFields.Select(df => df.ColumnName)
                                                                                                                                                            .ToArray()
                                                              : null;

                                    string[] definedPartitions;
                                    int partitionOrigin;

                                    {
                                        // Use from options?
                                        if (executionOptions != null && (executionOptions.Partitions?.Length ?? 0) > 0)
                                        {
                                            definedPartitions = executionOptions.Partitions;
                                            partitionOrigin = 1;
                                        }
                                        else
                                        // Use from table function parameter?
                                        if (objectDefinition.TableType == "tablefunction")
                                        {
                                            string partition = GetPartitionFromParameters(owner, executionOptions, objectDefinition, parameters);

                                            if (!string.IsNullOrEmpty(partition))
                                            {
                                                // Same rule as for OData table functions: a
                                                // parameter partition becomes the only defined
                                                // partition.
                                                definedPartitions = [partition];
                                                partitionOrigin = 2;
                                            }
                                            else
                                            {
                                                definedPartitions = null;
                                                partitionOrigin = 3;
                                            }
                                        }
                                        else
                                        // Derived from query?
                                        if (queryObject != null && queryObject.HasAnyFilter && objectDefinition.IsPartitionSpecific)
                                        {
                                            // As in the OData branch, a filter yields partitions
                                            // only for partition-specific objects.
                                            definedPartitions = GetPartitionsFromQueryObject(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);
                                            partitionOrigin = 4;
                                        }
                                        else
                                        {
                                            definedPartitions = null;
                                            partitionOrigin = 5;
                                        }
                                    }

                                    if (definedPartitions != null)
                                    {
                                        // Removes duplicates so each requested partition appears
                                        // once in the checks and the output.
                                        definedPartitions = definedPartitions.Distinct().ToArray();
                                    }

                                    // The same narrowing rule as above: forced explicit partitions
                                    // are used as they are, otherwise the list from
                                    // GetPartitionsToQuery is kept only where it was requested.
                                    string[] availablePartitions =
                                        executionOptions?.ForcePartitionsOutOfContext == true && definedPartitions != null
                                            ? definedPartitions
                                            : GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition)?.Where(q => definedPartitions == null || definedPartitions.Contains(q)).ToArray();

                                    {
                                        // Customer specified partitions? Check if others in filter?
                                        if (definedPartitions != null)
                                        {
                                            // This branch drops only null entries, so a requested
                                            // "$DEFAULT" that is not available counts as missing
                                            // here.
                                            string[] partitionsNotHavingData = definedPartitions.Except(availablePartitions)
                                                                                                .Where(m => m != null)
                                                                                                .ToArray();

                                            if (partitionsNotHavingData.Length > 0)
                                            {
                                                string joinedMissingPartitions = StringifyFormat.JoinNull(", ", partitionsNotHavingData);

                                                if (!(executionOptions?.ForcePartitionsOutOfContext ?? false))
                                                {
                                                    // The same missing-partition error as for OData
                                                    // objects, with view-specific error codes chosen by
                                                    // whether execution options exist.
                                                    ValidationException validationException =
                                                        new(owner, executionOptions,
                                                            executionOptions != null
                                                                ? "itgenoda755"
                                                                : "itgenoda754",
                                                            StringifyFormat
                                                               .FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_division_missing_in_filter_par2"), objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), joinedMissingPartitions),
                                                            null,
                                                            null,
                                                            joinedMissingPartitions
                                                        );

                                                    // The same diagnostic keys as in the OData branch
                                                    // are used, so both paths can be read the same way.
                                                    validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-partitions-to-query", StringifyFormat.JoinNull(", ", availablePartitions), false);
                                                    validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-partitions-selected", StringifyFormat.JoinNull(", ", definedPartitions), false);
                                                    validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-object-name", objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), false);
                                                    validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-object-partition-specific", objectDefinition.IsPartitionSpecific, false);
                                                    validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-partition-origin", partitionOrigin, false);

                                                    throw validationException;
                                                }
                                                else
                                                {
                                                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring missing divisions in your filter since force partitions out of context mode is activated. Missing divisions: {joinedMissingPartitions}.", "itgenoda756");
                                                }
                                            }
                                        }
                                    }

                                    HashSet<string> fieldsQueriedByClustering = queryObject?.SelectFields?.Count > 0
                                        ? queryObject.SelectFields.Select(df => df.ColumnName)
                                                     .ToHashSet(SqlUtility.ColumnNameComparer)
                                        : null;

                                    {
                                        // The column lookup is kept in its own block because,
                                        // unlike the OData branch, no server-side filter step
                                        // needs the full collection afterwards.
                                        DatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, tableName);
                                        resultSet.Fields = fields.GetDatabaseColumnDefinitionByColumnNames(owner, executionOptions, fieldNames, false);
                                    }

                                    // string.Concat treats the null from a non-partition-specific
                                    // object as empty, so the link then ends with the object name
                                    // and a slash.
                                    resultSet.Data =
                                        availablePartitions
                                            .Select(partition => new PartitionData(owner, executionOptions, DataContainerId, DraritixMetadataConstants.DivisionMetadata, partition, this, string.Concat("https://developer.example/tdoc/trails/latest/features/sql/tables/", Abbreviation, "/", objectDefinition.Name, "/", objectDefinition.IsPartitionSpecific ? $"?divrestrict={partition}" : null)))
                                            .ToArray();

                                    return (ActionResultStatus.Ok, resultSet);
                                }
                            }                            
                        }
                        else
                        {
                            // Any definition that is neither OData nor a view, including a null
                            // lookup result, is handled by the HTTP base provider with all the
                            // fetch flags.
                            return base.FetchYieldUnfilteredInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
                        }
                    }
                    else
                    {
                        // A closed provider is reported through the trace and the Failure status
                        // rather than by throwing.
                        DraritixTrace.WriteLine(owner, executionOptions, "Fetch yield unfiltered not possible since provider not open.", "itgenoda727");
                        resultSet = null;

                        return (ActionResultStatus.Failure, resultSet);
                    }
                }
            }
            catch (Exception exception)
            {
                // Each exception from the try block, including validation and license errors, is
                // tagged with the table name, the parameter text and the fetch flags. The
                // null-conditional operators let this run even when those inputs are missing.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-table-name", entityFields?.FullQualifiedName, false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-parameters", parameters?.ToString(), false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-fetch-single", fetchSingle, false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-fetch-count-first", fetchCountFirst, false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-fetch-count", fetchCount, false);

                // A bare throw rethrows the same exception object with its stack trace intact, now
                // carrying the added Data entries.
                throw;
            }
        }
    }
}
#endregion
