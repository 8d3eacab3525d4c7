/*
 * Streams the rows of an AccountView table, reading each partition through its own Foxpro
 * provider. FetchYieldUnfilteredInternal checks the license and resolves the table and its
 * columns. It first tries the base fetch, and if that gives no usable data it builds one
 * PartitionData per selected partition, or a single "DEFAULT" entry for tables not bound to a
 * partition. Each entry wraps a lazy GetDataSinglePartition iterator. That iterator fetches the
 * raw Foxpro rows, moves values to the requested positions by column name, converts them, fills
 * computed columns and yields pooled sparse arrays. GetPartitionProvider keeps one provider per
 * partition code, created on first request and shared by all later calls.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Foxpro;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;

namespace Draritix.Data.Providers.AccountView
{
    /// <summary>
    /// Implements a provider for AccountView Foxpro.
    /// </summary>
    public partial class AccountViewProvider
        : GenericConnectionDataProvider
    {
        /// <summary>
        /// Returns the rows for a single partition.
        /// </summary>
        /// <param name="owner">Owner (connection or statement) for this request.</param>
        /// <param name="executionOptions">Execution options for this request.</param>
        /// <param name="requestedObjectDefinition">Requested object definition.</param>
        /// <param name="requestedColumns">The database columns to request, i.e. SELECT clause.</param>
        /// <param name="partitionCode">Code of the partition.</param>
        /// <param name="foxProProvider">Pointer to the fox pro provider.</param>
        /// <param name="queryObject">Original query object.</param>
        /// <param name="parameters">Original query parameters.</param>
        /// <param name="sqlExecutionStep">SQL step for tracing.</param>
        /// <returns>The rows of the partition.</returns>
        private IEnumerable<ISparseArray> GetDataSinglePartition(
            GlobalState owner
            , ExecutionOptions executionOptions
            , ObjectDefinition requestedObjectDefinition
            , DatabaseColumnDefinitionCollection requestedColumns
            , string partitionCode
            , FoxproProvider foxProProvider
            , QueryObject queryObject
            , ParameterList parameters
            , SqlExecutionStep sqlExecutionStep
        )
        {
            // Because this method is an iterator, this span starts only on the first MoveNext, not
            // when the method is called. The outer finally ends it when enumeration finishes,
            // fails or the enumerator is disposed early.
            var spanStartInformation = executionOptions.StartActivityLocked(owner, "Partition " + partitionCode, "request", "http", null, "itgenave044");

            try
            {
                // Like every other check here, this runs lazily, so a missing definition surfaces
                // while the caller enumerates rows rather than when PartitionData is constructed.
                if (requestedObjectDefinition == null)
                {
                    throw new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgenacw033"
                        , "Missing requested object definition."
                        , partitionCode: partitionCode
                    );
                }

                if (foxProProvider == null)
                {
                    throw new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgenacw037"
                        , "Missing Foxpro backing provider."
                        , partitionCode: partitionCode
                    );
                }

                // The same table name is used for the Foxpro metadata lookup, the trace messages,
                // the session IO scope and the size estimate of the query.
                var tableName = requestedObjectDefinition
                    .TableName
                    ;

                Partition partition;

                // Only partition-specific tables validate the partition and get a Partition
                // object. For other tables partition stays null, so PARTITION_CODE, PARTITION_NAME
                // and the partition in the acw026 message all become null.
                if (requestedObjectDefinition.IsPartitionSpecific)
                {
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $"Retrieve data of '{tableName}' for partition '{partitionCode}'."
                        , "itgenave005"
                        , LoggingLevel.Debug
                        , partition: partitionCode
                    );

                    partition = ValidatePartitionUse(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , partitionCode
                        , requestedObjectDefinition
                        , queryObject
                        , parameters
                        , true
                    );
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $"Retrieve data of '{tableName}', not bound to a specific partition."
                        , "itgenave006"
                        , LoggingLevel.Debug
                        , partition: partitionCode
                    );

                    partition = null;
                }

                // Maps each requested column name to its output position and a converter for the
                // column's .NET type. For example, a requested column "amount" at position 3
                // becomes the entry "amount" → (3, converter for its type). Later, source fields
                // are matched to these entries by name only, so a source field at any position
                // lands at the requested position.
                var targetFieldIndexes = requestedColumns
                    .ToDictionarySafe(
                        owner
                        , executionOptions
                        , i => i.Name
                        , i => (i.Position, Converter: TypeUtility.GetTypeConverter(
                            owner
                            , executionOptions
                            , null
                            , DotnetDataType
                                .GetType(
                                    owner
                                    , executionOptions
                                    , i
                                        .DotnetDataTypeChecked
                                , false)
                            , null, null)
                        )
                    );

                // An empty field collection for just the table name is what Fetch receives as its
                // entity fields. No column list is passed, so the Foxpro side returns whatever
                // fields it has, and the mapping below selects among them.
                var additionalInfo =
                    new DynamicEntityFieldCollection(
                        owner
                        , executionOptions
                        , tableName
                    )
                    ;

                // The scope records this READ against the session, and its StartedUtc is the base
                // for the duration measured in the finally block. The using statement disposes it
                // after Complete has been called.
                using (var scope = BeginSessionIO(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , "READ"
                    , tableName
                    , partitionCode
                    , requestedObjectDefinition
                    , null
                    , parameters
                    )
                )
                {
                    // Both stay null unless the fetch throws. Complete then receives success as
                    // string.IsNullOrEmpty(allMessages), so only a caught exception marks the IO
                    // as failed.
                    string allMessages = null;
                    string messageCode = null;

                    (ActionResultStatus status, ResultSet data, long rowsRead) result =
                        (
                            ActionResultStatus.Incapable
                            , null
                            , 0
                        );

                    // The tuple starts as Incapable with no data and zero rows, so the finally
                    // block has defined values to report even when the metadata lookup or Fetch
                    // throws before assigning it.
                    try
                    {
                        // The table is looked up in this partition's own container metadata. When
                        // the partition has no such table, an empty successful result set is used,
                        // so that partition adds zero rows instead of failing the whole query.
                        var fpdbcMetaData = foxProProvider.GetDataContainerMetadata(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                        );

                        var foundObjectDefinition = fpdbcMetaData.GetObjectDefinitionByName(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , tableName
                        );

                        if (foundObjectDefinition == null)
                        {
                            result =
                                (
                                    ActionResultStatus.Successful
                                    , new ResultSet(
                                        owner
                                        , executionOptions
                                        , Manager
                                        , "itgenacw065"
                                        , QueryTreeType.ObjectModel0
                                        , requestedColumns
                                        , new ISparseArray[] { }
                                    )
                                    , 0
                                )
                            ;
                        }
                        else
                        {
                            // Every query and paging option is left off here: no query object, no
                            // parameters, no single-row, no counting, zero paging steps. The full
                            // table is read, and filtering is left to whatever consumes the
                            // yielded rows.
                            result = foxProProvider.Fetch(
                                owner
                                , executionOptions
                                , sqlExecutionStep
                                , additionalInfo
                                , null
                                , null
                                , false
                                , false
                                , 0
                                , false
                            );
                        }
                    }
                    catch (System.Exception e)
                    {
                        // Context about table, columns, partition, container and parameters is
                        // attached to the exception's Data before the bare throw rethrows it with
                        // its original stack trace.
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fetch-table-name", requestedObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fetch-columns", requestedColumns?.ToString());
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", partitionCode);
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-over-web-data-container-id", foxProProvider.DataContainerId);
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fetch-parameters", parameters?.ToString());

                        // The messages and code are captured here so that the finally block, which
                        // runs after this catch, can report the failure to the scope.
                        allMessages = e
                            .GetAllMessages(owner, executionOptions);

                        messageCode = e
                            .GetMessageCode(
                                owner
                                , executionOptions
                                , "itgenacw048"
                            );

                        throw;
                    }
                    finally
                    {
                        // Wall time runs from scope start to now and is split by the file CPU
                        // multiplier. For example, 200 ms with a multiplier of 0.25 gives 50 ms
                        // CPU and 150 ms not CPU. Queue time is always reported as zero.
                        var durationInMilliseconds = (DateTime.UtcNow - scope.StartedUtc).TotalMilliseconds;
                        var durationInMillisecondsCpu = durationInMilliseconds * BaseSystemHelper.DurationCpuMultiplierFile;
                        var durationInMillisecondsNotCpu = durationInMilliseconds - durationInMillisecondsCpu;
                        var durationInMillisecondsQueued = 0.0;
                        // This is the row count reported by the Foxpro fetch, not the number of
                        // rows later yielded to the consumer, which is counted separately in the
                        // loop.
                        var rowsAffected = result.rowsRead;
                        var estimatedResultSize = SizeUtility.GetEstimateSizeBytes(
                            owner
                            , executionOptions
                            , result
                        );
                        var estimatedQueryBytes = SizeUtility.GetEstimateSizeBytes(
                            owner
                            , executionOptions
                            , tableName
                        );

                        // Runs on success and on failure alike, after the catch has filled
                        // allMessages and messageCode. The IO record is therefore complete before
                        // any exception leaves this block.
                        scope.Complete(
                            owner
                            , executionOptions
                            , durationInMilliseconds
                            , durationInMillisecondsCpu
                            , durationInMillisecondsNotCpu
                            , durationInMillisecondsQueued
                            , string.IsNullOrEmpty(allMessages)
                            , null
                            , allMessages
                            , messageCode
                            , null
                            , estimatedResultSize
                            , estimatedQueryBytes
                            , 1
                            , rowsAffected
                        );
                    }

                    // Reached only when Fetch returned without throwing. A non-success status or a
                    // missing result set becomes a user-facing ValidationException, with the table
                    // name and partition code (null for non-partition tables) as its two format
                    // arguments.
                    if (!result.status
                            .IsSuccessState()
                        || result.data == null)
                    {
                        throw new ValidationException(
                            owner
                            , executionOptions
                            , "itgenacw026"
                            , ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                    owner
                                    , executionOptions
                                    ,"fenladex_sql_acw026_user_message_par2"
                                )
                                .FormatSafe(
                                    requestedObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                    , partition?.Code
                            )
                        );
                    }

                    // This collection carries the partition code and name into each GetValue
                    // delegate below, so computed columns can use the partition a row came from.
                    var additionalResultInformation = new AdditionalResultInformation();

                    additionalResultInformation.AddSafe(
                        owner
                        , executionOptions
                        , "PARTITION_CODE"
                        , partition?.Code
                    );

                    additionalResultInformation.AddSafe(
                        owner
                        , executionOptions
                        , "PARTITION_NAME"
                        , partition?.Name
                    );

                    // Maps each source field position to the output position of the requested
                    // column with the same name, or to (-1, null) when that name was not
                    // requested. For example, a source "amount" at position 7 requested at 3 gives
                    // 7 → (3, converter), and an unrequested "memo" gives (-1, null). A source
                    // field without a name stops the whole read.
                    var sourceToTargetFieldIndexes = result
                        .data
                        .Fields
                        .ToDictionarySafe(
                            owner
                            , executionOptions
                            , i => i.Position
                            , i => {
                                if (i.Name == null)
                                {
                                    throw new DraritixSystemException(
                                        owner
                                        , executionOptions
                                        , "itgenacw068"
                                        , $"The name must be specified for the database column in position {i.Position:N0} of table '{tableName}'."
                                    );
                                }

                                // The converter travels with the target position, so each source
                                // value is converted once, on copy, to the type of the requested
                                // column.
                                return targetFieldIndexes.TryGetValue(i.Name, out var targetMapping)
                                    ? (TargetPosition: targetMapping.Position, targetMapping.Converter)
                                    : (-1, null);
                            }
                        );

                    // Computed columns are taken from all fields of the object definition that are
                    // AccountViewDatabaseColumn with a GetValue delegate, not only from the
                    // requested columns. They are written after the direct copy, so at the same
                    // position they overwrite the copied value.
                    var postProcessFields = requestedObjectDefinition
                        .GetFields(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                        )
                        .OfType<AccountViewDatabaseColumn>()
                        .Where(
                            i =>
                                i.GetValue != null
                        )
                        .ToArray()
                        ;

                    // Output arrays come from the pool of these execution options, one per row.
                    // Each yielded array is handed to the consumer.
                    var sparseArrayPool = executionOptions
                        .GetSparseArrayObjectPool();

                    long rowsRead = 0;

                    foreach (var row in result.data.Data)
                    {
                        // Sized to the source row's capacity, while values are written at target
                        // positions from the requested columns and computed fields.
                        ISparseArray sparseArray = SparseArray.CreateWithPooling(
                            owner
                            , executionOptions
                            , row.Capacity
                            , sparseArrayPool
                        );

                        // Only positions set in the source row are visited, and unmapped positions
                        // (-1) are skipped. Unset and unrequested fields therefore stay unset in
                        // the output.
                        foreach (var sourceFieldPosition in row.GetUsedPositions())
                        {
                            if (sourceToTargetFieldIndexes
                                    .TryGetValue(sourceFieldPosition, out var value)

                                && value.TargetPosition >= 0)
                            {
                                var useValue = row[sourceFieldPosition];

                                // Null source values are not written and are never passed to the
                                // converter, so the target position stays unset rather than
                                // holding null.
                                if (useValue != null)
                                {
                                    if (value.Converter != null)
                                    {
                                        useValue = value.Converter(useValue);
                                    }

                                    sparseArray[value.TargetPosition] = useValue;
                                }
                            }
                        }

                        // Each GetValue receives the raw source row and source field list, not the
                        // remapped output array. Computed values are therefore derived from Foxpro
                        // positions and names.
                        foreach (var field in postProcessFields)
                        {
                            try
                            {
                                if (field.GetValue != null)
                                {
                                    int fieldPosition = field.Position;
                                    string fieldName = field.Name;

                                    try
                                    {
                                        // The value is stored at the field's definition position,
                                        // keyed by the field name passed in along with the
                                        // per-partition additional information.
                                        sparseArray[fieldPosition] = field.GetValue(
                                            owner
                                            , executionOptions
                                            , requestedObjectDefinition
                                            , result.data.Fields
                                            , row
                                            , fieldName
                                            , additionalResultInformation
                                        );
                                    }
                                    catch (ValidationException e)
                                    {
                                        // In a validation case we have already enough information.
                                        throw new ValidationException(
                                                owner
                                                , executionOptions
                                                , e.MessageCode
                                                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                                        owner
                                                        , executionOptions
                                                        , "fenladex_sql_could_not_retrieve_value_par2"
                                                    )
                                                    .FormatSafe(
                                                        fieldName
                                                        , requestedObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                                    )
                                                , naturalKey: sparseArray.GetLabel(owner, executionOptions)
                                                    .CutOutWithEllipsis(256)
                                                , innerException: e
                                                , partitionCode: partitionCode
                                            )
                                            ;
                                    }
                                    catch (System.Exception e)
                                    {
                                        // Any other failure from GetValue is turned into an acw025
                                        // ValidationException with the same field, table and row
                                        // label details, so callers see a validation error for
                                        // every failing computed value.
                                        throw new ValidationException(
                                                owner
                                                , executionOptions
                                                , "itgenacw025"
                                                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                                        owner
                                                        , executionOptions
                                                        , "fenladex_sql_acw025_user_message_par2"
                                                    )
                                                    .FormatSafe(
                                                        fieldName
                                                        , requestedObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                                    )
                                                , naturalKey: sparseArray.GetLabel(owner, executionOptions)
                                                    .CutOutWithEllipsis(256)
                                                , innerException: e
                                                , partitionCode: partitionCode
                                            )
                                            ;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // The outer catch receives the ValidationException built by the
                                // inner catches. It adds the field's name, type and nullability
                                // and the fetch context to that exception before rethrowing it,
                                // which ends the partition's enumeration.
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fill-pseudo-columns-field-name", field.Name);
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fill-pseudo-columns-field-type", field.DotnetDataType);
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fill-pseudo-columns-field-nullable", field.Nullable);

                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fetch-cfield-table-name", requestedObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fetch-cfield-columns", requestedColumns?.ToString());
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fetch-cfield-partition", partitionCode);
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fetch-cfield-data-container-id", foxProProvider.DataContainerId);
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fetch-cfield-parameters", parameters?.ToString());

                                throw;
                            }
                        }

                        // Execution pauses here until the consumer asks for the next row. The
                        // counter and the cancellation check therefore run only when enumeration
                        // resumes, and each yielded row is counted before the next one is read.
                        yield return sparseArray;
                        
                        rowsRead++;

                        // Called with the running count after every row, so cancellation can
                        // interrupt a long partition between rows.
                        CheckCancellationOnRowsRead(owner, executionOptions, rowsRead);
                    }
                }
        }
        finally
        {
                // The span started at the top ends here, paired with it under the same owner.
                executionOptions.EndActivitySpanLocked(owner, spanStartInformation);
            }
        }

        /// <summary>
        /// Fetches data in a streaming way.
        /// </summary>
        /// <param name="owner">Owner (connection or statement) for this request.</param>
        /// <param name="executionOptions">Execution options for this request.</param>
        /// <param name="sqlExecutionStep">SQL information for scheduling.</param>
        /// <param name="entityFields">Entity definition.</param>
        /// <param name="queryObject">Query definition.</param>
        /// <param name="parameters">Runtime parameters for query execution.</param>
        /// <param name="fetchSingle">Fetch only a single record - for prefix '.'.</param>
        /// <param name="fetchCountFirst">Retrieve the number of records using the same queries - buffer the data.</param>
        /// <param name="pagingSteps">Steps of paginated results. Each paginated result contains PageSize records. If zero, then no paging is used.</param>
        /// <param name="fetchCount">Retrieve the number of records using separate queries.</param>
        /// <returns>Query result.</returns>
        override protected (ActionResultStatus status, YieldedResultSet result)
        FetchYieldUnfilteredInternal(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            ParameterList parameters,
            bool fetchSingle,
            bool fetchCountFirst,
            int pagingSteps,
            bool fetchCount
        )
        {
            // Every later step, including the license check and the table lookup, needs the
            // qualified table name from these fields.
            if (entityFields == null)
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenacw003"
                    , "The list of fields to retrieve is missing."
                );
            }

            // This qualified name drives the license check, the metadata lookup, the natural key
            // of the license error and the audit entry.
            var qualifiedTableName = entityFields.GetFullQualifiedName(owner, executionOptions);

            // Throws only when both hold: the DraritixSqlSelect module is not licensed and this
            // particular table requires that license. Tables that need no license can be read
            // without it.
            if (!LicenseUtility
                    .IsModuleLicensed(
                        owner
                        , executionOptions
                        , "DraritixSqlSelect"
                    )

                && LicenseUtility
                    .DoesSelectRequireLicense(
                        owner
                        , executionOptions
                        , qualifiedTableName
                    )
            )
            {
                throw new Basics.DraritixLicenceException(
                    owner
                    , executionOptions
                    , "itgenlic650"
                    , ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner
                            , executionOptions
                            , "fenladex_sql_lic650_user_message"
                        )
                    , ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_lic650_hint"
                        )
                    , naturalKey:qualifiedTableName
                );
            }

            // Declared outside the try so the catch can attach the table name. The lowercase name
            // is still null if the failure happens before it is set.
            ObjectDefinition requestedObjectDefinition = null;
            string requestedObjectDefinitionTableName = null;

            try
            {
                requestedObjectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                    .GetObjectDefinitionByName(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , qualifiedTableName
                    );

                // An unknown qualified table name is passed on to ThrowErrorForUnknownTable
                // together with the execution step.
                if (requestedObjectDefinition == null)
                {
                    ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, qualifiedTableName);
                }
                // This lowercase name is used only as context data in the catch below.
                requestedObjectDefinitionTableName = requestedObjectDefinition.TableName.ToLower();

                // The base fields of the table are the pool that requested columns are picked
                // from. A null result means the table's fields could not be determined, and
                // reading stops.
                var availableColumns = GetBaseObjectFields(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , requestedObjectDefinition.TableName
                );

                if (availableColumns == null)
                {
                    throw new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgenacw050"
                        , "Can't retrieve AccountView fields for table '" + requestedObjectDefinition.TableName + "'."
                    );
                }

                // The base implementation is tried first. Only a successful status with non-null
                // data is used as is; anything else leads to the per-partition fan-out below.
                var fetchResult = base
                    .FetchYieldUnfilteredInternal(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , entityFields
                        , queryObject
                        , parameters
                        , fetchSingle
                        , fetchCountFirst
                        , pagingSteps
                        , fetchCount
                    );

                var fetchStatus = fetchResult.status;
                var fetchData = fetchResult.result;

                // Without select fields the name list is null, and that null is what the column
                // lookup below receives.
                var selectColumnNames = queryObject?.SelectFields != null && queryObject.SelectFields.Count > 0
                    ? queryObject.SelectFields.Select(i => i.Name).ToArray()
                    : null
                    ;

                var requestedColumns = availableColumns
                    .GetDatabaseColumnDefinitionByColumnNames(
                        owner
                        , executionOptions
                        , selectColumnNames, false
                    );

                // An empty selection is treated as a system error. The message shows how many
                // columns were available and how many were asked for, and the latter is blank when
                // there was no select list.
                if (!requestedColumns.Any())
                {
                    throw new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgenave048"
                        , $"There are no columns selected to retrieve from the available {availableColumns.Count:N0} columns as specified by the {selectColumnNames?.Length:N0} columns to return."
                    );
                }

                PartitionData[] partitionData;

                // When the base fetch produced data, its partition data is returned directly, and
                // none of the per-partition iterators below are created.
                if (fetchStatus
                        .IsSuccessState()

                    && fetchData != null
                )
                {
                    availableColumns = fetchData.Fields;
                    partitionData = fetchData.Data;
                }
                else
                {
                    (string code, FoxproProvider provider)[] foxproProviderValues;

                    // Partition-specific tables get one provider per selected partition code, so
                    // codes {"A","B"} give two entries. When SelectedPartitionCodes is null the
                    // array is empty, and the result then holds no partitions and no rows.
                    if (requestedObjectDefinition.IsPartitionSpecific)
                    {
                        foxproProviderValues = SelectedPartitionCodes
                            ?.Select(i => (i, GetPartitionProvider(owner, executionOptions, i, sqlExecutionStep)))
                            .ToArray()
                            ?? Array.Empty<(string, FoxproProvider)>()
                            ;
                    }
                    else
                    {
                        // Tables not bound to a partition are read once, under the code "DEFAULT",
                        // through the data dictionary provider. When that provider is null, no
                        // partition is read at all.
                        foxproProviderValues = dataDictionaryProvider != null
                            ? new [] { ("DEFAULT", dataDictionaryProvider) }
                            : Array.Empty<(string, FoxproProvider)>()
                            ;
                    }

                    // The number of partitions about to be queried is traced and also passed as
                    // the rows count.
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $"Query the table '{requestedObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' in {foxproProviderValues.Length:N0} AccountView partitions."
                        , "itgenave007"
                        , LoggingLevel.Debug
                        , rows: foxproProviderValues.Length
                    );

                    // Evaluation inside of closure is lazy, so avoid it with the ToArray() on the projection.

                    partitionData = foxproProviderValues
                        .Select(
                            i =>
                            {
                                // Each partition gets its own cloned execution options, so its
                                // activity span, pool and cancellation state are kept apart from
                                // the other partitions. GetDataSinglePartition runs nothing here;
                                // it runs only when its async enumerable is consumed.
                                var localExecutionOptions = executionOptions.Clone(owner, executionOptions, nameof(FetchYieldUnfilteredInternal));
                                
                                return new PartitionData(
                                    owner
                                    , localExecutionOptions
                                    , DataContainerId
                                    , Abbreviation
                                    , i.code
                                    , this
                                    , GetDataSinglePartition(
                                            owner
                                            , localExecutionOptions
                                            , requestedObjectDefinition
                                            , requestedColumns
                                            , i.code
                                            , i.provider
                                            , queryObject
                                            , parameters
                                            , sqlExecutionStep
                                        )
                                        .ToAsyncEnumerable()
                                );
                            }
                        )
                        .ToArray();
                }

                // The status is set to Successful on both paths, including after a failed base
                // fetch, because the partition iterators now provide the data.
                fetchStatus = ActionResultStatus.Successful;

                (int numberOfPartitionsAtOnce, var _) = GetMaximumNumberPartitionWorkers(
                    owner
                    , executionOptions
                );

                // The result set combines the page size, the worker limit from
                // GetMaximumNumberPartitionWorkers and the partition data. Its Fields is always
                // the requested columns, even when the data came from the base fetch.
                fetchData = new YieldedResultSet(
                        owner
                        , executionOptions
                        , Manager
                        , PageSize
                        , numberOfPartitionsAtOnce
                    )
                {
                    Fields = new DatabaseColumnDefinitionCollection(
                        owner
                        , executionOptions
                        , requestedColumns
                    )
                    , Data = partitionData
                };

                // The audit is completed before any partition row has been read, since all row
                // reading is deferred until the result set is enumerated.
                Manager.CompleteAudit(
                    owner
                    , executionOptions
                    , fetchData
                    , this
                    , null
                    , qualifiedTableName
                    , "fetch"
                );

                return (fetchStatus, fetchData);
            }
            catch (System.Exception e)
            {
                // Only the lowercase table name is attached here, and only exceptions raised while
                // setting up the result reach this catch. Errors from reading rows happen later,
                // during enumeration.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-fetch-table-name", requestedObjectDefinitionTableName);

                throw;
            }
        }

        /// <summary>
        /// Gets the Foxpro provider of a partition, creating it on first use.
        /// </summary>
        /// <param name="owner">Owner (connection or statement) for this request.</param>
        /// <param name="executionOptions">Execution options for this request.</param>
        /// <param name="partitionCode">Code of the partition.</param>
        /// <param name="sqlExecutionStep">SQL step for tracing.</param>
        /// <returns>Foxpro provider of the partition.</returns>
        private FoxproProvider GetPartitionProvider(
            GlobalState owner
            , ExecutionOptions executionOptions
            , string partitionCode
            , SqlExecutionStep sqlExecutionStep
        )
        {
            // A null or empty code is rejected before it can become a key in the provider
            // dictionary.
            if (string.IsNullOrEmpty(partitionCode))
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenacw028"
                    , "Missing partition code."
                );
            }

            // The dictionary is created lazily with a double check. The second test, made under
            // providersLock, keeps two threads from each creating and assigning a separate
            // dictionary.
            if (partitionProviders == null)
            {
                lock (providersLock)
                {
                    if (partitionProviders == null)
                    {
                        partitionProviders = new ConcurrentDictionary<string, FoxproProvider>();
                    }
                }
            }

            // The provider is created only when no entry exists for the code, and every later call
            // with that code gets the stored instance. As with any ConcurrentDictionary.GetOrAdd,
            // concurrent first calls can each run the factory, but only one result is stored and
            // returned.
            return partitionProviders.GetOrAdd(
                partitionCode
                , code => CreatePartitionProvider(owner, executionOptions, code, sqlExecutionStep)
            );
        }
    }
}
