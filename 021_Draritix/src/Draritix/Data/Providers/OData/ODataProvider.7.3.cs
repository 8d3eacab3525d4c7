/*
 * Runs a SQL UPDATE against an OData service by turning the statement's WHERE clause into one
 * filter per row, grouped by partition, and sending one request per row. Update checks its inputs
 * and the license, picks the partitions, and calls TryGetPrimaryKeyFiltersFromQueryObject to build
 * the per-row filters. That method reads a primary key equality or IN filter directly, or else
 * fetches the matching rows and collects their key values. UpdatePartition then works through each
 * partition's filters one at a time, calling UpdateReturningMessage for each. That method either
 * builds a JSON body and sends it through UpdateDataOnePartition, or hands the row to the
 * overridable hook for added application tables.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Provides an OData HTTP(S) based provider for Draritix SQL.
    /// </summary>
    public abstract partial class ODataProvider : HttpBasedProvider
    {
        /// <inheritdoc />
        public override (ActionResultStatus status, long rowsUpdated) Update(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep  sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject       queryObject,
            ParameterList     values,
            ResultSet         sourceContext
        )
        {
            // This check runs before the license check because the license exception reads
            // entityFields.FullQualifiedName, which would fail on a null collection.
            if (entityFields == null)
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenoda084"
                    , "The list of fields to update is missing."
                );
            }

            // A missing filter is rejected outright, so every update reaching the provider carries
            // a WHERE clause from which row keys can be derived.
            if (queryObject == null)
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenoda734"
                    , "Updating without filters is not supported."
                );
            }

            // The license gate runs before any metadata lookup or HTTP traffic, so an unlicensed
            // update fails without touching the service.
            if (!SoftLicenseValidation.AllowDraritixSqlUpdate)
            {
                throw new DraritixLicenseException(
                    owner,
                    executionOptions,
                    "itgenlic288",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic288_user_message"),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic288_hint"),
                    null,
                    entityFields.FullQualifiedName);
            }

            // These defaults are what gets returned when none of the branches below sets another
            // outcome.
            long   recordsUpdated = 0L;
            ActionResultStatus updateStatus = ActionResultStatus.Success;
            // Only an opened provider handles the update itself; otherwise the call falls through
            // to the base implementation at the end of the method.
            if (IsOpened)
            {
                // The name is read before the try block so the catch handler can attach it to any
                // exception raised inside.
                string requestedObjectDefinitionFQN = entityFields.FullQualifiedName;

                try
                {
                    // The definition is resolved by the fully qualified name the user wrote,
                    // through the container metadata for this execution step.
                    ObjectDefinition objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, requestedObjectDefinitionFQN);
                    if (objectDefinition == null)
                    {
                        throw new DraritixSystemException(
                            owner
                            , executionOptions
                            , "itgenoda301"
                            , $@"Can't find object information for '{requestedObjectDefinitionFQN}'."
                        );
                    }

                    // A definition that exists but is not an OData definition gets its own error
                    // code, itgenoda302, though its message matches the not-found case.
                    if (!(objectDefinition is ODataObjectDefinition odatodo))
                    {
                        throw new DraritixSystemException(
                            owner
                            , executionOptions
                            , "itgenoda302"
                            , $@"Can't find object information for '{requestedObjectDefinitionFQN}'."
                        );
                    }

                    // Object-level validation runs before any partition work, so a forbidden
                    // object fails before partitions are resolved.
                    ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

                    // Partitions named in the WHERE clause are read first; they take precedence
                    // over any partition carried by the parameters.
                    string[] partitions
                        = GetPartitionsFromQueryObject(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

                    // The partition supplied through the parameters is used only when the query
                    // object names none.
                    string partitionFromParameters
                        = GetPartitionFromParameters(owner, executionOptions, objectDefinition, values);

                    string[] partitionsToHandle;
                    // Precedence example: a filter naming partitions 1 and 2 gives ["1","2"]; with
                    // no such filter but a parameter partition "3" it gives ["3"]; with neither,
                    // every partition that can be queried is used.
                    if (partitions       != null && partitions.Length > 0)
                    {
                        partitionsToHandle = partitions;
                    }
                    else
                    if (!string.IsNullOrEmpty(partitionFromParameters))
                    {
                        partitionsToHandle = new [] { partitionFromParameters };
                    }
                    else
                    {
                        partitionsToHandle = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition);
                    }

                    // Reaching here with no partition at all is a user error, reported with the
                    // table name filled into the translated message.
                    if (partitionsToHandle == null || partitionsToHandle.Length < 1)
                    {
                        throw new ValidationException(
                            owner
                            , executionOptions
                            , "itgenoda281"
                            , StringifyFormat.FormatSafe(
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda281_user_message_par1"),
                                requestedObjectDefinitionFQN
                            )
                        );
                    }

                    // A null entry would later become a dictionary key and a URL segment, so any
                    // null partition code is rejected as a whole.
                    if (partitionsToHandle.Where(t => t == null).Any())
                    {
                        throw new ValidationException(
                            owner
                            , executionOptions
                            , "itgenoda282"
                            , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda282_user_message")
                        );
                    }

                    // Output parameters are not supported for OData updates; the statement is
                    // reported as an input parser failure with zero rows and no request is sent.
                    if (values.Any(value => value.IsOutputParameter))
                    {
                        recordsUpdated = 0L;
                        updateStatus   = ActionResultStatus.InputParser;
                    }
                    else
                    if (!TryGetPrimaryKeyFiltersFromQueryObject(
                        owner,
                        executionOptions,
                        queryObject,
                        objectDefinition,
                        entityFields,
                        requestedObjectDefinitionFQN,
                        partitionsToHandle,
                        out Dictionary<string, List<QueryObject>> pkQueryObjects,
                        sqlExecutionStep
                    ))
                    {
                        // False means no per-row key filters could be built, so the update is
                        // refused as an input parser failure without any request.
                        recordsUpdated = 0L;
                        updateStatus   = ActionResultStatus.InputParser;
                    }
                    else
                    if (pkQueryObjects == null)
                    {
                        // A true result with a null dictionary means the filter cannot match
                        // anything, for example a partition outside the allowed list, so this
                        // counts as success with zero rows.
                        recordsUpdated = 0L;
                        updateStatus   = ActionResultStatus.Success;
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $@"Update for {pkQueryObjects.Count:N0} partition groups across {partitionsToHandle.Length:N0} available partitions.",
                            "itgenoda406"
                        );

                        // Zero groups is success with no rows; exactly one group runs on the
                        // calling thread, and only two or more groups use the parallel path below.
                        if (pkQueryObjects.Count == 0)
                        {
                            recordsUpdated = 0L;
                            updateStatus   = ActionResultStatus.Success;
                        }
                        else
                        if (pkQueryObjects.Count == 1)
                        {
                            (updateStatus, recordsUpdated) = UpdatePartition(owner, executionOptions, entityFields, pkQueryObjects.First(), values, sqlExecutionStep);
                        }
                        else
                        {
                            (int largestPartitionWorker, int maximumNumberPartitionNativeCalls) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                            // The worker limit comes from GetMaximumNumberPartitionWorkers and
                            // caps MaxDegreeOfParallelism below; the native call limit is only
                            // reported in the trace here.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $@"Update OData data with at most {largestPartitionWorker:N0} partition workers and {maximumNumberPartitionNativeCalls:N0} active native call requests..",
                                "itgenoda407"
                            );

                            try
                            {
                                // The totals are reset before the workers start, since each worker
                                // adds to them.
                                recordsUpdated = 0L;
                                updateStatus   = ActionResultStatus.Success;
                                // Each dictionary entry is one partition group handed to
                                // UpdatePartition; ShufflePartitions is passed on to control the
                                // order in which groups are taken.
                                ParallelUtility.ForEachWithAggregatedExceptions(
                                    owner,
                                    executionOptions,
                                    pkQueryObjects,
                                    new ParallelOptions
                                    {
                                        MaxDegreeOfParallelism = largestPartitionWorker
                                    },
                                    (rowsPerPartition, _, _) => {

                                        (ActionResultStatus status, long rows) = UpdatePartition(
                                            owner,
                                            executionOptions,
                                            entityFields,
                                            rowsPerPartition,
                                            values,
                                            sqlExecutionStep);

                                        // Workers run concurrently, so the row count is summed
                                        // with an atomic add; for example, groups returning 2 and
                                        // 3 rows give a total of 5.
                                        Interlocked.Add(ref recordsUpdated, rows);

                                        // A failing group overwrites the shared status, so any
                                        // failure makes the whole update non-successful, and the
                                        // last failing group to write decides which status is
                                        // reported.
                                        if (!status.IsSuccessState())
                                        {
                                            updateStatus = status;
                                        }
                                    },
                                    ShufflePartitions,
                                    true,
                                    true);
                            }
                            catch (AggregateException e)
                            {
                                // https://learn.microsoft.com/en-us/dotnet/standard/parallel-programming/exception-handling-task-parallel-library
                                throw ErrorConstants.SimplifyAggregateException(owner, executionOptions, e);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Context about the statement is attached to the exception's Data before
                    // rethrowing, so the failure can be traced back to its table, fields, filter
                    // and values.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-table-name", requestedObjectDefinitionFQN);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-fields", entityFields?.ToString());
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-query-object", queryObject?.ToString());
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-values", values?.ToString());
                    throw;
                }
            }
            else
            {
                // A provider that is not opened hands the whole update to the base class and
                // returns its result unchanged, skipping the trace below.
                return base.Update(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, values, sourceContext);
            }

            // The trace reports the accumulated total, including the zero-row outcomes of the
            // early branches above.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $@"Updated {recordsUpdated:N0} rows.",
                "itgenoda408"
            );

            return (updateStatus, recordsUpdated);
        }
        
        /// <summary>
        /// Get natural keys from query object for at most one partition.
        /// </summary>
        /// <param name="owner">Owner of the information request.</param>
        /// <param name="executionOptions">Options for the execution.</param>
        /// <param name="whereQueryObject">Query object to analyze.</param>
        /// <param name="objectDefinition">The object for which things must be updated or deleted.</param>
        /// <param name="entityFields">Fields used in the requested update.</param>
        /// <param name="requestedObjectDefinitionFQN">Name as requested by user.</param>
        /// <param name="partitions">Partitions to use.</param>
        /// <param name="pkQueryObjects">Natural key filters per partition or <c>null</c> when unavailable.</param>
        /// <param name="sqlExecutionStep">SQL execution step for an optional error.</param>
        /// <returns><c>false</c> when no natural key could be determined or <c>true</c> when it is clear no rows must be updated.</returns>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        protected bool TryGetPrimaryKeyFiltersFromQueryObject(
            GlobalState             owner,
            ExecutionOptions executionOptions,
            QueryObject             whereQueryObject,
            ObjectDefinition objectDefinition,
            EntityFieldCollection entityFields,
            string requestedObjectDefinitionFQN,
            string[] partitions,
            out Dictionary<string, List<QueryObject>> pkQueryObjects,
            SqlExecutionStep sqlExecutionStep
        )
        {
            // Without a WHERE clause no key can be derived, so the caller reports an input parser
            // failure.
            if (whereQueryObject == null)
            {
                pkQueryObjects = null;

                return false;
            }

            // With no partitions there is nowhere to update, so true with a null dictionary tells
            // the caller zero rows.
            if (partitions == null || partitions.Length == 0)
            {
                pkQueryObjects = null;

                return true;
            }

            // The partition column name comes from the provider, while the primary key name comes
            // from the object definition.
            string pkName          = objectDefinition.PrimaryKeyField;
            string partitionColumn = PartitionCodeColumnName;

            // Keys are matched on a single primary key field, so an object without one cannot be
            // updated row by row.
            if (string.IsNullOrEmpty(pkName))
            { 
                pkQueryObjects = null;

                return false;
            }

            // Both slots are filled by the scan below; when several filters name the same column,
            // the last one scanned wins.
            SimpleFilter pkSimpleFilter = null;
            SimpleFilter partitionSimpleFilter = null;
            SimpleFilter[] airwaybillSelectClauseSimpleFilters
                = whereQueryObject.GetAllFilters().ToArray();

            // Filters without a field are skipped; column names are compared with
            // SqlUtility.ColumnNameComparer, and a primary key match is checked before a partition
            // column match.
            foreach (SimpleFilter simpleFilter
                in airwaybillSelectClauseSimpleFilters)
            {
                if (simpleFilter.Field != null)
                {
                    if (SqlUtility.ColumnNameComparer.Equals(simpleFilter.Field.Name, pkName))
                    {
                        pkSimpleFilter = simpleFilter;
                    }
                    else
                    if (SqlUtility.ColumnNameComparer.Equals(simpleFilter.Field.Name, partitionColumn))
                    {
                        partitionSimpleFilter = simpleFilter;
                    }
                }
            }

            // A filter on the partition column narrows the candidate list to that single
            // partition, provided it is one of the allowed ones.
            if (partitionSimpleFilter != null)
            {
                string partitionCode =
                    DataUtility.ConvertToString(
                        owner,
                        executionOptions,
                        partitionSimpleFilter.Value);

                // An empty converted value leaves the partition list untouched, so every candidate
                // partition stays in play.
                if (!string.IsNullOrEmpty(partitionCode))
                {
                    // Example: with partitions ["1","2"] and a filter on partition 2, only ["2"]
                    // remains; a filter on partition 5 makes the update match nothing.
                    if (partitions.Contains(partitionCode))
                    {
                        partitions = new[]
                        {
                            partitionCode
                        };
                    }
                    else
                    {
                        // A partition outside the allowed list cannot hold matching rows, so this
                        // returns true with a null dictionary, which the caller reports as zero
                        // rows.
                        pkQueryObjects = null;

                        return true;
                    }
                }
        }

            // The grouped result maps a partition code to the per-row filters for that partition;
            // it is created here so both the shortcut and the fetch fallback can fill it.
            pkQueryObjects = new Dictionary<string, List<QueryObject>>(1);

            // The shortcut applies only when the partition is unambiguous and the primary key
            // itself is filtered; any other case falls through to fetching rows.
            if (partitions.Length == 1
                && pkSimpleFilter != null)
            {
                // Because && binds tighter than ||, this means a lone key filter, or exactly two
                // filters where the second is the partition filter; for example, "id = 1 AND name
                // = 'x'" falls through to the fetch fallback.
                if (airwaybillSelectClauseSimpleFilters.Length == 1
                    || airwaybillSelectClauseSimpleFilters.Length == 2
                    && partitionSimpleFilter != null)
                {
                    // With a single equality on the key, the original WHERE clause already
                    // identifies one row and is reused as is.
                    if (pkSimpleFilter.CompareOperator == CompareOperator.Equal)
                    {
                        pkQueryObjects.AddSafe(
                            owner,
                            executionOptions,
                            partitions[0],
                            new List<QueryObject>
                            {
                                whereQueryObject
                            }
                        );

                        return true;
                    }
                    // For IN, each listed value becomes its own equality filter: "id IN (1,2,3)"
                    // gives three query objects, and so three requests in UpdatePartition.
                    if (pkSimpleFilter.CompareOperator == CompareOperator.In)
                    {
                        // An IN filter whose value cannot be enumerated yields no filters, and the
                        // code falls to the false return below.
                        if (pkSimpleFilter.Value is IEnumerable children)
                        {
                            var pkDatabaseColumn = pkSimpleFilter.Field;

                            List<QueryObject> queryObjects = new List<QueryObject>();
                            {
                                // Each new query object holds only the key filter, so any
                                // partition filter of the original clause is not copied into the
                                // per-row filters.
                                foreach (object child in children)
                                {
                                    var queryObject = new QueryObject();
                                    queryObject.AddFilter(owner, executionOptions, pkDatabaseColumn, CompareOperator.Equal, child);
                                    queryObjects.Add(queryObject);
                                }
                            
                                pkQueryObjects.AddSafe(
                                    owner,
                                    executionOptions,
                                    partitions[0],
                                    queryObjects);
                                
                                return true;
                            }
                        }
                    }

                    // A key filter with any other operator, such as a range, is refused here
                    // rather than resolved by fetching rows.
                    return false;
                }
            }

            // Resort to response parsing. Efficiency questionable; alternative: throw error.
            {
                // Take first available. Doesn't matter since only natural key is used for update/delete.
                var firstAvailableColumn =
                    objectDefinition
                        .GetFields(owner, executionOptions, sqlExecutionStep)
                        .FirstOrDefault(databaseColumn => !string.IsNullOrEmpty(databaseColumn.NativeColumnName));

                var unfilteredQueryObject = whereQueryObject == null
                    ? new QueryObject()
                    : whereQueryObject.Clone(owner, executionOptions);

                if (firstAvailableColumn != null)
                {
                    unfilteredQueryObject.SelectFields = new DatabaseColumnList(firstAvailableColumn);
                }

                (ActionResultStatus status, YieldedResultSet yieldedResultSet) = FetchYieldUnfiltered(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    entityFields,
                    whereQueryObject,
                    null,
                    false,
                    false
                );

                // The fallback runs the WHERE clause as a read; only a successful result with a
                // result set can yield keys.
                if (status.IsSuccessState()
                    && yieldedResultSet != null)
                {
                    var pkDatabaseColumn = 
                        yieldedResultSet.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                            owner,
                            executionOptions,
                            pkName,
                            true);

                    // The fetched rows must carry the primary key column, since each row's key
                    // value becomes its update filter.
                    if (pkDatabaseColumn == null)
                    {
                        throw new DraritixSystemException(
                            owner
                            , executionOptions
                            , "itgenoda303"
                            , $@"Can't find primary key in result set before updating '{requestedObjectDefinitionFQN}'.");
                    }

                    // The column's position indexes into each row's sparse array.
                    int pkColumnNumber = pkDatabaseColumn.Position;

                    DatabaseColumn partitionDatabaseColumn;
                    {
                        // Without a configured partition column name no lookup is attempted, and
                        // every row is later assigned the first candidate partition.
                        if (!string.IsNullOrEmpty(PartitionCodeColumnName))
                        {
                            partitionDatabaseColumn = yieldedResultSet.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(
                                owner,
                                executionOptions,
                                PartitionCodeColumnName,
                                true);
                        }
                        else
                        {
                            partitionDatabaseColumn = null;
                        }
                    }

                    // A null position here selects the fallback to partitions[0] in the row loop.
                    int?            partitionColumnNumber         = partitionDatabaseColumn?.Position;

                    // Data from partitions that failed to load is discarded, so only rows from
                    // partitions read successfully produce update filters.
                    yieldedResultSet.Data
                        = yieldedResultSet.Data
                                  .Where(
                                      partitionData
                                          => partitionData
                                             .ResultSetStatus
                                             .IsSuccessState())
                                  .ToArray();

                    // Rows are read through SelectManyParallel across the partitions, honouring
                    // ShufflePartitions.
                    foreach (ISparseArray row
                        in yieldedResultSet
                           .SelectManyParallel(
                               owner,
                               executionOptions,
                               sqlExecutionStep,
                               ShufflePartitions))
                    {

                        // Every fetched row becomes a separate equality filter on its key value,
                        // so the number of requests equals the number of matching rows.
                        var natQueryObject = new QueryObject();
                        natQueryObject.AddFilter(owner, executionOptions, pkDatabaseColumn, CompareOperator.Equal, row[pkColumnNumber]);

                        string partition;
                        // When the result carries a partition column, each row is grouped under
                        // the partition it came from.
                        if (partitionColumnNumber.HasValue)
                        {
                            partition = DataUtility.ConvertToString(
                                owner,
                                executionOptions,
                                row[partitionColumnNumber.Value]);
                        }
                        else
                        {
                            // Just take first provided partition code.
                            // Not really important for update/delete since natural key is used.
                            // Only used for determining the URL.
                            partition = partitions[0];
                        }

                        // Rows are grouped by partition code; the first row for a partition
                        // creates its list.
                        if (!string.IsNullOrEmpty(partition))
                        {
                            if (!pkQueryObjects.TryGetValue(partition, out List<QueryObject> queryObjects))
                            {
                                queryObjects = new List<QueryObject>();
                                pkQueryObjects[partition] = queryObjects;
                            }

                            queryObjects.Add(natQueryObject);
                        }
                        else
                        {
                            // A row without a partition code cannot be routed, so everything
                            // collected so far is dropped and the whole update is refused.
                            pkQueryObjects = null;

                            return false;
                        }
                    }

                    // True here may still come with an empty dictionary when no rows matched,
                    // which the caller reports as success with zero rows.
                    return true;
                }

                // A failed or empty fetch gives no keys, and the caller reports an input parser
                // failure.
                pkQueryObjects = null;

                return false;
            }
        }

        /// <summary>
        /// Sends one update per filter in the group, one after another on the current thread, and
        /// sums the rows of the calls that succeed.
        /// </summary>
        private (ActionResultStatus status, long rowsUpdated) UpdatePartition(
            GlobalState             owner,
            ExecutionOptions  executionOptions,
            EntityFieldCollection entityFields,
            KeyValuePair<string, List<QueryObject>> rowsPerPartition,
            ParameterList           values,
            SqlExecutionStep  sqlExecutionStep
        )
        {
            string partition = rowsPerPartition.Key;

            long rowsUpdated = 0L;
            ActionResultStatus status = ActionResultStatus.Success;

            // Filters run in list order; an exception from any call stops the loop and propagates
            // without a partial total.
            foreach (QueryObject rowFilter in rowsPerPartition.Value)
            {
                (ActionResultStatus rowStatus, long rows) = UpdateReturningMessage(
                    owner,
                    executionOptions,
                    entityFields,
                    rowFilter,
                    values,
                    sqlExecutionStep,
                    partition);

                // Rows count only for successful calls, so a failing call adds nothing to the
                // total.
                if (rowStatus.IsSuccessState())
                {
                    rowsUpdated += rows;
                }
                else
                {
                    // A failing status is kept while later filters still run, so the last failure
                    // seen is reported, together with the rows of the successes.
                    status = rowStatus;
                }
            }

            return (status, rowsUpdated);
        }
        
        /// <summary>
        /// Performs the update for one row filter in one partition and returns one row on success;
        /// derived providers can override it.
        /// </summary>
        protected virtual (ActionResultStatus status, long rowsUpdated) UpdateReturningMessage(
            GlobalState             owner,
            ExecutionOptions  executionOptions,
            EntityFieldCollection entityFields,
            QueryObject             queryObject,
            ParameterList           parameters,
            SqlExecutionStep  sqlExecutionStep,
            string partition
        )
        {
            string requestedObjectDefinitionFQN = entityFields.FullQualifiedName;

            // The definition is looked up again by name, since this method receives only the
            // entity fields and not the caller's resolved definition.
            ObjectDefinition objectDefinition =
                GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                    .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, requestedObjectDefinitionFQN);

            // This check sits outside the try block, so the handler below can read
            // objectDefinition.PrimaryKeyField without meeting a null.
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenoda304"
                    , $@"Can't find object information for '{requestedObjectDefinitionFQN}'."
                );
            }

            try
            {
                // All field definitions are loaded so the JSON body can be built from them further
                // down.
                JsonDatabaseColumnDefinitionCollection
                    allFields = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, requestedObjectDefinitionFQN);

                // The partition code is normalised to a non-null value before it is validated and
                // put into the URL.
                string partitionCode = GetPartitionCodeNotNull(partition, objectDefinition);

                ActionResultStatus status;
                long rowsUpdated;
                // A dedicated update URL on the OData definition selects the direct HTTP path;
                // otherwise the row goes to the overridable hook for added application tables.
                if (objectDefinition is ODataObjectDefinition odataObjectDefinition 
                    && !string.IsNullOrEmpty(odataObjectDefinition.ServiceUrlForUpdate))
                {
                    string serviceUrlForUpdate = odataObjectDefinition.ServiceUrlForUpdate;

                    if (objectDefinition == null) 
                    {
                        throw new DraritixSystemException(
                            owner
                            , executionOptions
                            , $@"itgenoda283"
                            , $@"Can't find object information for '{requestedObjectDefinitionFQN}'."
                        );
                    }

                    (string url, string naturalKey) = GetUpdateUrlFromFilter(owner, executionOptions, objectDefinition, queryObject, serviceUrlForUpdate);

                    // May throw exception when not allowed.
                    ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, parameters, true);

                    // The JSON body is built from the SET parameters together with the object's
                    // field definitions.
                    string postJson =
                        ParametersToPostJson(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            requestedObjectDefinitionFQN,
                            entityFields,
                            parameters,
                            allFields);

                    try
                    {
                        // Connection-loss retries are allowed for this single-row request.
                        bool allowRetryOnConnectionLoss = true;
                        // The response text is discarded; success is decided only by the call
                        // returning without an exception.
                        _ = UpdateDataOnePartition(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            url,
                            objectDefinition,
                            queryObject,
                            allowRetryOnConnectionLoss,
                            partitionCode,
                            postJson,
                            null,
                            parameters,
                            "application/json; charset=utf-8");
                    }
                    catch (Exception e)
                    {
                        // The natural key derived from the filter is attached so a failing request
                        // can be tied to the row it targeted.
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", naturalKey);
                        
                        throw;
                    }

                    // A request that returns normally counts as exactly one updated row.
                    status      = ActionResultStatus.Success;
                    rowsUpdated = 1;
                }
                else
                {
                    // May throw exception when not allowed.
                    ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, parameters, true);

                    // The partition validation above runs for both paths, so a disallowed
                    // partition fails before the hook is tried.
                    if (UpdateDataForAddedApplicationTables(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        allFields,
                        partition,
                        queryObject,
                        parameters))
                    {
                        status      = ActionResultStatus.Success;
                        rowsUpdated = 1;
                    }
                    else
                    {
                        // Without an override the hook returns false, so an object with no update
                        // URL ends here as an input parser failure with zero rows.
                        status      = ActionResultStatus.InputParser;
                        rowsUpdated = 0;
                    }
                }

                return (status, rowsUpdated);
            }
            catch (Exception e)
            {
                // Partition details are added first, then the table, key field and statement
                // context, before the exception is rethrown unchanged.
                AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partition, objectDefinition, queryObject, parameters);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-table-name", requestedObjectDefinitionFQN);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-table-pk", objectDefinition.PrimaryKeyField);
                if (entityFields != null)             { e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-partition", entityFields.ToString());  }
                if (queryObject  != null)             { e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-query-object", queryObject.ToString()); }
                if (parameters   != null)             { e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", parameters.ToString()); }
                
                throw;
            }
        }

        /// <summary>
        /// Attempt to update virtual application tables.
        /// </summary>
        /// <param name="owner">Owner of the information request.</param>
        /// <param name="executionOptions">Options for the execution.</param>
        /// <param name="sqlExecutionStep">SQL Execution step</param>
        /// <param name="objectDefinition">Row must belong to this object.</param>
        /// <param name="partitionCode">Partition where to update (optional).</param>
        /// <param name="allFields">All field specifications for the object.</param>
        /// <param name="queryObject">Specifics of the filter for the object in the partition.</param>
        /// <param name="values">Values to store in the object for the provided row.</param>
        /// <returns><c>true</c> when active.</returns>
        protected virtual bool UpdateDataForAddedApplicationTables(
            GlobalState             owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep  sqlExecutionStep,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection allFields,
            string partitionCode,
            QueryObject queryObject,
            ParameterList values
        )
        {
            // The default implementation handles no tables; overrides return true when they have
            // updated the row.
            return false;
        }

        /// <summary>
        /// Update the data using the provided URL.
        /// </summary>
        protected string UpdateDataOnePartition(
            GlobalState             owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep  sqlExecutionStep,
            string serviceUrl,
            ObjectDefinition objectDefinition,
            QueryObject             queryObject,
            bool allowRetryOnConnectionLoss,
            string partitionCode,
            string updateBody,
            string callSafeNameOverrule,
            ParameterList parameters,
            string contentType
        )
        {
            string url;

            // The partition placeholder is substituted only when both the URL and the placeholder
            // are non-empty; for example, placeholder P in "base/P/items" with partition 7 becomes
            // "base/7/items".
            if (!string.IsNullOrEmpty(serviceUrl) && !string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
            {
                url = serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode);
            }
            else
            {
                url = serviceUrl;
            }

            // The body is encoded as UTF-8, matching the charset named in the content type passed
            // in by UpdateReturningMessage.
            byte[]     bytesPosted      = Encoding.UTF8.GetBytes(updateBody);
            string     cookie           = null;
            Dictionary<string, string> headers          = null;
            // Caching is disabled for HTTP or HTTPS on this call, so the update is not answered
            // from a cached response.
            CacheSettings cacheSettings
                = PredefinedCacheSettings.AllDisabledSettings
                    .ClonePredefinedAndMerge(
                        executionOptions,
                        CacheType.HttpOrHttps);

            // No headers or cookie are passed; the call carries the verb "PUT", a JSON accept type
            // and the given content type, and returns the response as a string.
            return Post(
                owner,
                executionOptions,
                sqlExecutionStep,
                url,
                headers,
                bytesPosted,
                cookie,
                cacheSettings,
                objectDefinition,
                queryObject,
                allowRetryOnConnectionLoss,
                parameters,
                out _,
                out _,
                "application/json",
                contentType,
                true,
                false,
                partitionCode,
                "PUT",
                callSafeNameOverrule,
                true,
                null,
                null
                );
        }
    }
}
