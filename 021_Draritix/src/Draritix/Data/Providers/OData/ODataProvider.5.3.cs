/*
 * Reads OData XML feed entries into result rows and carries out single and bulk inserts for an
 * HTTP-based OData provider. Row extraction turns each entry into row/node pairs, fills pseudo
 * columns on each pair and appends the row to the caller's list, either in a bounded parallel loop
 * or one entry at a time. Single inserts check their input, look up and validate the target
 * object's metadata, and then either register a postponed insert or send the insert directly. When
 * the provider is not open, single inserts fall back to the base provider. Bulk insert splits the
 * input rows by partition and hands each partition's rows to a bounded parallel loop. Each insert
 * path adds table and input details to any exception before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.OData;

#nullable enable

/// <summary>
/// Provider for OData.
/// </summary>
public abstract partial class ODataProvider : HttpBasedProvider
{
    #region Data extraction

    /// <summary>
    /// Converts the XML entries of one response into rows appended to the caller's rows list and
    /// returns a count kept while doing so. Each entry goes through ExtractRowFromXmlData, which
    /// can yield several row/node pairs. For each pair, FillInPseudoColumnsDuringProcessXml fills
    /// the row from its node before the row is added. The caller owns the rows list and may already
    /// hold rows in it, so this method only appends to it.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private long ExtractRowsFromXmlData(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        ObjectDefinition       objectDefinition,
        QueryObject            queryObject,
        ParameterList          parameters,
        List<NamedArray>       rows,
        string                 basePath,
        List<JsonWalkInfo>     allFieldTypes,
        XmlNodeList            entries,
        XmlNamespaceManager    nsmgr,
        JsonDatabaseColumnDefinitionCollection
                               fields,
        AdditionalResultInformation
                               additionalInfo,
        string?                partitionCode,
        HashSet<string>        selectFields,
        string                 url
    )
    {
        try
        {
            long retrievedRows = 0;

            // The configured parallelism decides the branch: a value of 1 or less runs the
            // sequential loop, so for example 4 allows up to four pseudo-column fills at once.
            int maxParallelFillPseudoColumns = GetMaxParallelFillPseudoColumns(owner, executionOptions);

            if (maxParallelFillPseudoColumns > 1)
            {
                var lockObject                     = new object();
                // SelectMany is lazy, so entries are only turned into row/node pairs when the
                // parallel loop enumerates this sequence.
                var queries                        = entries.Cast<XmlNode>().SelectMany(entry => ExtractRowFromXmlData(owner, executionOptions, objectDefinition, queryObject, parameters, basePath, allFieldTypes, entry, nsmgr, partitionCode, url));

                var paralleLoopOptions             = new ParallelOptions
                                                     {
                                                         MaxDegreeOfParallelism = maxParallelFillPseudoColumns
                                                     };

                // Runs once per row/node pair, possibly on several threads at once; the
                // pseudo-column fill happens outside the lock so that fills can overlap.
                void LoopAction(ValueTuple<NamedArray, XmlNode> item, ParallelLoopState pls, long mid)
                {
                    FillInPseudoColumnsDuringProcessXml(owner, executionOptions, objectDefinition, item.Item2, item.Item1, fields, additionalInfo, selectFields);

                    // The rows list and the counter are shared by all loop iterations and are not
                    // thread-safe, so both are updated under one lock.
                    lock (lockObject)
                    {
                        rows.Add(item.Item1);

                        retrievedRows++;
                    }
                }

                try
                {
                    owner.ForEachWithAggregatedExceptions(
                        executionOptions,
                        queries,
                        paralleLoopOptions,
                        LoopAction,
                        false,
                        true,
                        true
                    );
                }
                catch (AggregateException e)
                {
                    // Collapses the aggregated loop failures into the exception returned by
                    // SimplifyAggregateException, so callers see a simpler error instead of the
                    // raw AggregateException.
                    throw e.SimplifyAggregateException(owner, executionOptions);
                }
            }
            else
            {
                // Sequential path: rows are appended in the same order as the entries and the rows
                // each entry yields.
                foreach (XmlNode xmlEntry in entries)
                {
                    foreach (ValueTuple<NamedArray, XmlNode> row in ExtractRowFromXmlData(owner, executionOptions, objectDefinition, queryObject, parameters, basePath, allFieldTypes, xmlEntry, nsmgr, partitionCode, url))
                    {
                        FillInPseudoColumnsDuringProcessXml(owner, executionOptions, objectDefinition, row.Item2, row.Item1, fields, additionalInfo, selectFields);

                        rows.Add(row.Item1);
                    }

                    retrievedRows++;
                }
            }

            return retrievedRows;
        }
        catch (Exception e)
        {
            // Attaches the base path to the exception as context; the bare throw then rethrows the
            // original exception with its stack trace intact.
            e.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-rows-from-data-base-path", basePath ?? null);

            throw;
        }
    }

    /// <summary>
    /// Overridable function to extract the partition code from the parameters.
    /// </summary>
    protected virtual string? GetPartitionFromParameters(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, ParameterList parameters)
    {
        // Default hook: no partition code is derived from parameters unless a subclass overrides
        // this.
        return null;
    }
    
    /// <summary>
    /// Overridable function to extract the partition code from the query.
    /// </summary>
    protected virtual string[]? GetPartitionsFromQueryObject(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject)
    {
        // Default hook: returns null, meaning the query names no partitions, unless a subclass
        // overrides this.
        return null;
    }

    #endregion

    #region Action (insert, update and delete)

    /// <summary>
    /// Single-row insert that subclasses cannot override. Null or empty input is rejected before
    /// the license check, and the license check runs before the open check, so an unlicensed call
    /// fails even when the provider is closed.
    /// </summary>
    public sealed override ValueTuple<ActionResultStatus, InsertResponse> Insert(
                   GlobalState      owner,
                   ExecutionOptions executionOptions,
                   SqlExecutionStep sqlExecutionStep,
                   EntityFieldCollection
                                    entityFields,
                   ParameterList    values,
                   string?          partitionCode,
                   object?          identifiedBy,
                   object?          attachTo
    )
    {
        // These checks run before anything else, so bad input never reaches the metadata lookup or
        // the base provider.
        if (entityFields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda083", "The list of fields to insert is missing.");
        }

        if (values == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda741", "Missing parameter values.");
        }

        if (!values.Any())
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda742", "The list with parameter values is empty.");
        }

        // Inserting requires the insert license flag; the exception carries translated user and
        // hint texts plus the table name.
        if (!SoftLicenseValidation.AllowDraritixSqlInsert)
        {
            throw new DraritixLicenseException(owner, executionOptions, "itgenlic285", owner.GetTranslationOfKey(executionOptions, "fenladex_sql_lic285_user_message"), owner.GetTranslationOfKey(executionOptions, "fenladex_sql_lic285_hint"), null, entityFields.FullQualifiedName);
        }

        ActionResultStatus     resultStatus;
        InsertResponse         response;

        if (IsOpened)
        {
            // The full qualified name of the field collection is the key used to find the object
            // definition in the container metadata.
            string tableName = entityFields.FullQualifiedName;

            ObjectDefinition? objectMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName);

            if (objectMetadata == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda199", $"Can't find object information for '{tableName}'.");
            }

            // Validation runs before the insert is either registered or sent, so both paths only
            // act on objects that pass ValidateObjectUse.
            ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectMetadata);

            // When the insert can be postponed it is only registered here, and success is reported
            // with an empty response because nothing has been sent yet.
            if (RegisterPostponedInsertAction(owner, executionOptions, sqlExecutionStep, entityFields, values, partitionCode, identifiedBy, attachTo))
            {
                resultStatus = ActionResultStatus.Succeeded;
                response     = new InsertResponse();
            }
            else
            {
                (resultStatus, response) = InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, false, values, identifiedBy, attachTo);
            }
        }
        else
        {
            // A closed provider skips the metadata lookup and validation and leaves the insert
            // wholly to the base implementation.
            return base.Insert(owner, executionOptions, sqlExecutionStep, entityFields, values, partitionCode, identifiedBy, attachTo);
        }

        return new(resultStatus, response);
    }

    /// <summary>
    /// Inserts one row with the values specified and returns the number of rows inserted.
    /// </summary>
    /// <param name="owner">Optional owner of this call.</param>
    /// <param name="executionOptions">Optional options how to execute this call.</param>
    /// <param name="sqlExecutionStep">The step in SQL execution process to log when this method is called; use null for default step logging.</param>
    /// <param name="entityFields">Fields to insert.</param>
    /// <param name="parameterList">Values to insert.</param>
    /// <param name="partitionCode">Optional code of the partition to use for this operation.</param>
    /// <param name="identifiedBy">Object with identification information for this action.</param>
    /// <param name="attachTo">Object to attach process to. Supported: HTML element for HTML element and HTRML element with a settimer method.</param>
    /// <returns>Number of rows inserted.</returns>
    public override ValueTuple<ActionResultStatus, InsertResponse> InsertReturnAffectedCount(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep     sqlExecutionStep,
        EntityFieldCollection
                             entityFields,
        ParameterList        parameterList,
        string?              partitionCode,
        object?              identifiedBy,
        object?              attachTo
    )
    {
        // Same input checks as Insert, but with separate error codes, so a failure shows which
        // entry point rejected it.
        if (entityFields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda743", "The list with entity fields is null.");
        }

        if (parameterList == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda744", "The list with parameter values is null.");
        }

        if (!parameterList.Any())
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda745", "The list with parameter values is empty.");
        }

        ActionResultStatus     resultStatus;
        InsertResponse         response;

        if (IsOpened)
        {
            string tableName = entityFields.FullQualifiedName;

            // Every failure inside this block, including a missing object definition, gets the
            // table name, fields and parameters attached before it is rethrown.
            try
            {
                ObjectDefinition? objectMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName);

                if (objectMetadata == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda200", $"Can't find object information for '{tableName}'.");
                }

                ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectMetadata);

                (resultStatus, response) = base.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo);

                // A successful base result is kept as is.
                if (resultStatus.IsSuccessState())
                {
                }
                else if (RegisterPostponedInsertAction(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo))
                {
                    // A registered postponed insert is reported as one inserted row, because this
                    // method must return an affected count.
                    response           = new InsertResponse();
                    response.RowsInserted = 1;

                    resultStatus = ActionResultStatus.Succeeded;
                }
                else
                {
                    (resultStatus, response) = InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, false, parameterList, identifiedBy, attachTo);

                    if (!resultStatus.IsSuccessState())
                    {
                        return base.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo);
                    }
                }
            }
            catch (Exception e)
            {
                e.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-return-table-name", $"{tableName}");
                e.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-return-fields", entityFields?.ToString());
                e.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-return-parameters", parameterList?.ToString());

                throw;
            }
        }
        else
        {
            // When closed, the base implementation handles the call with no metadata lookup or
            // extra exception context.
            return base.InsertReturnAffectedCount(
                                 owner,
                                 executionOptions,
                                 sqlExecutionStep,
                                 entityFields,
                                 parameterList,
                                 partitionCode,
                                 identifiedBy,
                                 attachTo
                   );
        }

        return new (resultStatus, response);
    }

    /// <summary>
    /// Inserts a set of rows to be added to the database.
    /// </summary>
    public override ValueTuple<ActionResultStatus, InsertResponse> InsertBulk(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        EntityFieldCollection
                         fields,
        ResultSet        inputResultSet,
        long?            maxBatchSizeRows,
        string?          partitionCode
    )
    {
        // Unlike the single-row methods, a closed provider makes bulk insert report Failed with an
        // empty response and a trace line rather than throw.
        if (!IsOpened)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Insert bulk not possible since provider not open.", "itgenoda728");

            return new ValueTuple<ActionResultStatus,InsertResponse>(ActionResultStatus.Failed, new InsertResponse());
        }

        string? tableName = fields.FullQualifiedName;
        ObjectDefinition?
                objectDefinition = null;

        ActionResultStatus     resultStatus;
        InsertResponse         insertResponse;

        // This lookup sits outside the try block, so its exceptions are not enriched with the
        // insert-bulk context.
        objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName);

        try
        {
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda277", $"Can't find object information for '{tableName}'.");
            }

            if (inputResultSet == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda306", $"Missing input result set for '{tableName}'.");
            }

            if (inputResultSet.Data == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda307", $"Missing input result set data for '{tableName}'.");
            }

            if (inputResultSet.Fields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda308", $"Missing input result set columns for '{tableName}'.");
            }

            ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition);

            // Only OData objects with a non-empty insert service URL are handled; any other object
            // gets NotSupported further down.
            if (objectDefinition is ODataObjectDefinition odataObjectDefinition && !string.IsNullOrEmpty(odataObjectDefinition.ServiceUrlForInsert))
            {
                string serviceUrlForInsert = odataObjectDefinition.ServiceUrlForInsert;

                // Batch inserting needs both the provider setting and the object's support;
                // otherwise the base bulk insert runs.
                if (UseBatchInsert && odataObjectDefinition.SupportsBatchInsert)
                {
                    string[]? partitionsToQuery =
                        null;

                    // Partitions come from the first source that applies: the execution options,
                    // then distinct values of the partition column in the input, then
                    // GetPartitionsToQuery.
                    if (executionOptions?.Partitions != null && executionOptions.Partitions.Length != 0)
                    {
                        partitionsToQuery = executionOptions.Partitions;
                    }
                    else if (!string.IsNullOrEmpty(PartitionCodeColumnName))
                    {
                        // If a partition column was defined then derive
                        // the partitions from the data.

                        DatabaseColumn? columnDefinition = inputResultSet.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName, true);
                        
                        if (columnDefinition != null)
                        {
                            int columnIndex = columnDefinition.Position;

                            // Takes distinct string values of the partition column and drops null,
                            // empty and non-string values; for example column values "A", "B",
                            // "A", "" give ["A", "B"].
                            partitionsToQuery = inputResultSet.Data.Select(sparseArray => sparseArray[columnIndex] as string).Distinct().WhereNotNullOrEmpty().ToArray();
                        }
                        else
                        {
                            partitionsToQuery = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition);
                        }
                    }
                    else
                    {
                        partitionsToQuery = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition);
                    }

                    // An empty input may have no partitions, but non-empty input with no
                    // partitions is a validation error.
                    bool outputIsEmpty = !inputResultSet.Data.Any();

                    if ((partitionsToQuery == null) || (partitionsToQuery.Length < 1))
                    {
                        if (!outputIsEmpty)
                        {
                            throw new ValidationException(owner, executionOptions, "itgenoda278", owner.GetTranslationOfKey(executionOptions, "fenladex_sql_oda278_user_message_par1").FormatSafe(tableName), owner.GetTranslationOfKey(executionOptions, "fenladex_sql_oda278_hint"));
                        }
                    }

                    // Empty input succeeds with an empty response and no request.
                    if (outputIsEmpty)
                    {
                        insertResponse = new InsertResponse();
                    }
                    else
                    {
                        // On this branch the input is non-empty, so the check above guarantees at
                        // least one partition.
                        if (partitionsToQuery != null)
                        {
                            // A null or empty partition code can still come from the execution
                            // options or GetPartitionsToQuery, and it is rejected before any data
                            // is split.
                            if (partitionsToQuery.Any(string.IsNullOrEmpty))
                            {
                                throw new ValidationException(owner, executionOptions, "itgenoda182", owner.GetTranslationOfKey(executionOptions, "fenladex_sql_oda182_user_message"));
                            }
                        }

                        JsonDatabaseColumnDefinitionCollection columns                    = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, tableName);

                        // Maps each known column of the object to its .NET type, using the SQL
                        // column name comparer so that name lookups follow the usual column-name
                        // matching.
                        Dictionary<string, Type>               columnNamesWithExpectedTypes = new Dictionary<string, Type>(columns.Count, SqlUtility.ColumnNameComparer);

                        foreach (JsonDatabaseColumnDefinition jsonDatabaseColumnDefinition in columns.Fields)
                        {
                            columnNamesWithExpectedTypes.AddSafe(owner, executionOptions, jsonDatabaseColumnDefinition.Name, TypeUtility.GetType(owner, executionOptions, jsonDatabaseColumnDefinition.DotnetDataTypeChecked, true));
                        }

                        Dictionary<string, List<ISparseArray>> dataPerPartition;

                        if (!string.IsNullOrEmpty(PartitionCodeColumnName))
                        {
                            // If a partition column was defined then use that to split the data.

                            DatabaseColumn? partitionColumnDefinition = inputResultSet.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName, true);

                            // Without the partition column in the input, the rows cannot be told
                            // apart by partition, so this only works when there is exactly one
                            // partition; with ["A", "B"] it fails with itgenoda149.
                            if (partitionColumnDefinition == null)
                            {
                                if (partitionsToQuery.Length > 1)
                                {
                                    throw new ValidationException(owner, executionOptions, "itgenoda149", owner.GetTranslationOfKey(executionOptions, "fenladex_sql_oda149_user_message"), owner.GetTranslationOfKey(executionOptions, "fenladex_sql_oda149_hint_par1").FormatSafe(PartitionCodeColumnName));
                                }

                                string partitionCodeOnly = partitionsToQuery[0];

                                // With a single partition, all input rows go to that partition as
                                // one group.
                                dataPerPartition = new Dictionary<string, List<ISparseArray>>(1)
                                                   {
                                                       { partitionCodeOnly, inputResultSet.Data }
                                                   };
                            }
                            else
                            {
                                int columnIndex = partitionColumnDefinition.Position;

                                // Groups rows by their partition column value, with the key read
                                // as a string.
                                dataPerPartition = inputResultSet.Data.GroupBy(sparseArray => sparseArray[columnIndex]).ToDictionarySafe(owner, executionOptions, valuesGroup => valuesGroup.Key as string, valuesGroup => valuesGroup.ToList());

                                // A partition value found in the data but missing from the
                                // partition list stops the insert; for example, partitions ["A"]
                                // with data values "A" and "C" report "C".
                                string[] partitionsInDataNotInDefinition = dataPerPartition.Keys.Except(partitionsToQuery).ToArray();

                                if (partitionsInDataNotInDefinition.Length != 0)
                                {
                                    string partitionCodesConcatenated = StringifyFormat.JoinNull(", ", partitionsInDataNotInDefinition);

                                    throw new ValidationException(owner, executionOptions, "itgenoda150", owner.GetTranslationOfKey(executionOptions, "fenladex_sql_oda150_user_message_par1").FormatSafe(PartitionCodeColumnName), owner.GetTranslationOfKey(executionOptions, "fenladex_sql_oda150_hint"), null, partitionCodesConcatenated);
                                }
                            }
                        }
                        else
                        {
                            // No partition column defined; do a cartesian product defining between all existing partitions in the input. 

                            dataPerPartition = new Dictionary<string, List<ISparseArray>>(partitionsToQuery.Length);

                            foreach (string partitionToQuery in partitionsToQuery)
                            {
                                // Every partition gets the same list instance with all input rows,
                                // so 2 partitions and 10 rows send 10 rows to each partition, 20
                                // in total.
                                dataPerPartition[partitionToQuery] = inputResultSet.Data;
                            }
                        }

                        insertResponse = new InsertResponse();

                        try
                        {
                            // Do not use number of partitions for parallelization since nested parallelization is not smart.
                            (int maxParallelInsertWorkers, int maxPeekDegreeOfParallelism) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                            // The inserted-row count starts at zero before the partition loop
                            // runs.
                            insertResponse.RowsInserted = 0;

                            // Each dictionary entry, a partition code with its rows, is one item
                            // of the parallel loop, and RecordsToInsert handles each item.
                            owner.ForEachWithAggregatedExceptions(
                            executionOptions,
                            dataPerPartition,
                            new ParallelOptions
                            {
                                MaxDegreeOfParallelism = maxParallelInsertWorkers
                            },
                            RecordsToInsert,
                            ShufflePartitions,
                            true,
                            true
                            );
                        }
                        catch (AggregateException ae)
                        {
                            // Unwraps the aggregated per-partition failures into one simplified
                            // exception before the outer handler adds context.
                            throw ae.SimplifyAggregateException(owner, executionOptions);
                        }
                    }

                    // Success is reported for the batch path once the loop finishes without an
                    // exception, and also for empty input.
                    resultStatus = ActionResultStatus.Succeeded;
                }
                else
                {
                    (resultStatus, insertResponse) = base.InsertBulk(owner, executionOptions, sqlExecutionStep, fields, inputResultSet, maxBatchSizeRows, partitionCode);
                }
            }
            else
            {
                // Objects without an insert service URL cannot be bulk inserted here and get an
                // empty response.
                resultStatus = ActionResultStatus.NotSupported;

                insertResponse = new InsertResponse();
            }
        }
        catch (Exception e)
        {
            // Adds the table name, fields, input result set and batch size as context to any
            // failure in the try block, then rethrows the original exception.
            e.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-table-name", $"{tableName}");
            e.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-fields", fields?.ToString());
            e.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-result-set", inputResultSet?.ToString());
            e.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-batch-size-rows", maxBatchSizeRows);

            throw;
        }

        return new ValueTuple<ActionResultStatus,InsertResponse>(resultStatus, insertResponse);
    }

    #endregion Action (insert, update and delete)
}
