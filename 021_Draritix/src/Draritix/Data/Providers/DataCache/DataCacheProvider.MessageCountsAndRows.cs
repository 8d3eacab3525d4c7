/*
 * Exposes the read side of a provider over its cache and backing database. Partition-version
 * lookups walk in-memory container dictionaries under a reader lock plus a fixed chain of monitor
 * locks. Row counts for two message tables come from full backing fetches. FetchInternal resolves
 * a table definition, sends its internal name to a loader that fills a concurrent bag of pooled
 * sparse arrays, wraps the bag in a result set, filters it client side when it can, and records an
 * audit. The loaders shown read through FetchRowsAndCount, which throws on any unsuccessful
 * backing fetch, and then copy each row into a fixed column order.
 */
using System.Collections.Concurrent;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Data provider for the outside system.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Gets the table partition versions of a table in a data container, optionally limited to a state.
    /// </summary>
    /// <param name="owner">Properties valid for the entire execution.</param>
    /// <param name="executionOptions">Execution configuration for create a memory table information.</param>
    public DcTablePartitionVersion[] GetTablePartitionVersions
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string dataContainerId,
        string fullQualifiedName,
        char? state
    )
    {
        // Opening the backing database comes before any lock is taken, so the open work runs
        // outside the cache read lock.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // The read lock lets several readers run this query together, while anything that takes
        // cacheLock for writing is kept out until ExitReadLock in the finally block.
        cacheLock.EnterReadLock();
        try
        {
            // The three monitors are always nested in the order containerLock, partitionLock2,
            // agjs. Any other code path that holds more than one of them has to use the same
            // order, or two threads can deadlock.
            lock (containerLock)
            lock (partitionLock2)
            lock (agjs)
            {
                // The chain is lazy, so ToArray must run inside the locks to enumerate the
                // collections while they are still guarded. Returning the bare query would
                // enumerate it later, after every lock has been released. The container is matched
                // on its Name against dataContainerId and the table on FullQualifiedName. A null
                // state keeps every version; otherwise the char is compared by its code, so state
                // 'A' selects versions whose State is 65. If nothing matches, the result is an
                // empty array.
                return
                    dataContainers
                    .Where(container => container.Value.Name == dataContainerId)
                    .SelectMany
                    (
                        container =>
                        container
                        .Value
                        .Tables
                        .Where(table => table.Value.FullQualifiedName == fullQualifiedName)
                        .SelectMany
                        (
                            table => table
                                .Value
                                .TablePartitions
                                .SelectMany
                                (
                                    partition =>
                                        partition
                                        .TablePartitionVersions
                                        .Where
                                            (
                                                version =>
                                                state == null || version.State == ((int)state)
                                            )
                                )
                        )
                    )
                    .ToArray();
            }
        }
        finally
        {
            // The finally block releases the read lock even when the query throws; a lock left
            // held would block every later writer.
            cacheLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Gets the total number of incoming messages in the DataCache database.
    /// </summary>
    /// <param name="owner">Properties valid for the entire execution.</param>
    /// <param name="executionOptions">Execution configuration for create a memory table information.</param>
    /// <returns>Descriptive numbers.</returns>
    public long GetNumberOfIncomingMessagesInDatabase
    (
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        // No SQL execution step is available here, so null is passed both to the open call and to
        // the fetch below.
        EnsureBackingDatabaseOpened(owner, executionOptions, null);

        // databaseLock serialises this fetch against the incoming-message loader below, which
        // takes the same lock around the same table.
        lock (databaseLock)
        {
            // Fetches every row of the incoming-messages table with no sort and no filter. The
            // rows are discarded and only the row count reported by the backing provider is kept.
            FetchRowsAndCount
            (
                owner,
                executionOptions,
                null,
                GetIncomingMessagesTableName(),
                null,
                null,
                out _,
                out var count
            );

            // The count is whatever the backing provider returned as its row count. It is not the
            // number of rows actually enumerated.
            return count;
        }
    }

    /// <summary>
    /// Gets the total number of my incoming messages in the DataCache database.
    /// </summary>
    /// <param name="owner">Properties valid for the entire execution.</param>
    /// <param name="executionOptions">Execution configuration for create a memory table information.</param>
    /// <returns>Descriptive numbers.</returns>
    public long GetNumberOfMyIncomingMessagesInDatabase
    (
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        // Same pattern as the incoming-message count, but applied to the "my incoming messages"
        // table and without taking databaseLock.
        EnsureBackingDatabaseOpened(owner, executionOptions, null);

        {
            // Only the row count is kept; the fetched rows are thrown away.
            FetchRowsAndCount
            (
                owner,
                executionOptions,
                null,
                GetMyIncomingMessagesTableName(),
                null,
                null,
                out _,
                out var count
            );

            return count;
        }
    }

    private static int NextRandomValue()
    {
        // Random.Shared is usable from any thread, and Next() returns a non-negative int below
        // int.MaxValue. The modulo arithmetic in GenerateRandomText therefore never sees a
        // negative value.
        return Random.Shared.Next();
    }

    /// <summary>
    /// Draws 5-character texts until one is not in existingTexts, giving up after maximumTries
    /// draws. Contains is a linear scan over the array on each try.
    /// </summary>
    private string GenerateUniqueRandomText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string[] existingTexts, int maximumTries = 100)
    {
        // The do-while always assigns text at least once, so this initial value is never returned.
        var text = "";

        var tries = 0;

        // The loop stops on the first draw that is not already in existingTexts, or when the try
        // count reaches maximumTries.
        do
        {
            text = GenerateRandomText(owner, executionOptions, sqlExecutionStep, 5);
            tries++;
        }
        while (existingTexts.Contains(text) && tries < maximumTries);

        // The check looks only at the try count. With the default of 100, reaching a 100th draw
        // raises itgendch321 whatever that draw produced.
        if (tries >= maximumTries)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch321", $"Could not generate a new random text within {maximumTries:N0} tries.");
        }

        return text;
    }

    /// <summary>
    /// Generate a new 5 letter random text startign with an alphabetical character and followed by at most 4
    /// alphanumeric characters.
    /// </summary>
    /// <param name="owner">Properties valid for the entire execution.</param>
    /// <param name="executionOptions">Execution configuration for create a memory table information.</param>
    /// <param name="maximumLength">Maximum length.</param>
    /// <returns>Random text.</returns>
    public string GenerateRandomText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int maximumLength = 5)
    {
        // The array length fixes the output at exactly maximumLength characters. A maximumLength
        // of 0 fails on the first assignment because index 0 does not exist.
        var characters = new char[maximumLength];

        // Startign character must be non-numeric.
        characters[0] = (char)(NextRandomValue() % 26 + 'a');

        // The first character is always one of 'a' to 'z'. For example, a draw of 57 gives 57 % 26
        // = 5, which is 'f'. It must also appear in allowedTextCharacters, or itgendch229 is
        // thrown.
        if (!allowedTextCharacters.Contains(characters[0]))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch229", $"The character '{characters[0]}' is not allowed in a random text.");
        }

        // Other characters can be alphanumeric.
        for (var index = 1; index < characters.Length; index++)
        {
            // A draw modulo 36 picks one of 10 digits or 26 letters with roughly equal weight.
            var value = NextRandomValue() % 36;

            // Values 0 to 9 map to '0' to '9'. Values 10 to 35 map to 'a' to 'z'; for example, 12
            // gives 12 + 'a' - 10 = 'c'.
            if (value < 10)
            {
                // digit
                characters[index] = (char)(value + '0');
            }
            else
            {
                // regular lowercase alphabet 
                characters[index] = (char)((value) + 'a' - 10);
            }

            // Every later character is also checked against allowedTextCharacters, and the first
            // one not listed raises itgendch230.
            if (!allowedTextCharacters.Contains(characters[index]))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch230", $"The character '{characters[index]}' is not allowed in a random text.");
            }
        }

        // Builds the string from the whole array, so no slot is left unassigned.
        return new(characters);
    }

    /// <summary>
    /// Fetches the requested table and query.
    /// </summary>
    /// <param name="owner">Properties valid for the entire execution.</param>
    /// <param name="executionOptions">Execution configuration for create a memory table information.</param>
    /// <param name="entityFields">List of entities to return.</param>
    /// <param name="queryObject">Query properties.</param>
    /// <param name="parameters">List of parameters to pass. Or null.</param>
    /// <param name="fetchSingle">Request from the calling environment to fetch only a single record. Allows for e.g. efficiency improvements 
    /// in the data provider.</param>
    /// <param name="fetchCountFirst">Request from the calling environment to fetch the total number of records only. Allows for e.g. efficiency improvements 
    /// in the data provider.</param>
    /// <param name="pagingSteps">When fetchCountFirst is specified: the requested number of pages to load. When 0, the target environment is 
    /// expected to determine the number of pages. Allows for e.g. efficiency improvements in the data provider.</param>
    /// <param name="fetchCount">Request from the calling environment to fetch the total number of records. Allows for e.g. efficiency improvements 
    /// in the data provider.</param>
    /// <returns>Data retrieved.</returns>
    protected override (ActionResultStatus, ResultSet?, long) FetchInternal
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        EntityFieldCollection entityFields,
        QueryObject? queryObject,
        ParameterList? parameters,
        bool fetchSingle,
        bool fetchCountFirst,
        int pagingSteps,
        bool fetchCount
    )
    {
        // A missing field list raises itgendch035 before any metadata or database access.
        if (entityFields is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch035", "The list of fields to retrieve is missing.");
        }

        // The full qualified name is used only for the metadata lookup. Loader dispatch further
        // down uses the definition's internal TableName.
        var tableName = entityFields.GetFullQualifiedName(owner, executionOptions);

        // Table definition.
        var metadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

        // Looks the table up in this data container's metadata. A null result means the name is
        // unknown here.
        var objectDefinition = metadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName);

        if (objectDefinition is null)
        {
            metadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, Manager, tableName);
        }

        // The null-forgiving operator passes parameters through as given, even when the caller
        // supplied null.
        CheckRequiredTableParameter(owner, executionOptions, objectDefinition, parameters!);

        // Retrieval.
        ActionResultStatus status;
        ResultSet? resultSet;
        long rowCount = 0L;
        // The internal name is the key for both the agks membership test and the switch below. A
        // table has to be in both places to be served.
        var internalTableName = objectDefinition.TableName;

        // Tables missing from agks are not fetched at all; the method returns Incapable with a
        // null result set and a row count of 0.
        if (agks.Contains(internalTableName))
        {
            // For dc_repository_contents both flags are false, and for every other internal table
            // both are true.
            EnsureBackingDatabaseOpened
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                !(internalTableName == "dc_repository_contents"),
                !(internalTableName == "dc_repository_contents")
            );

            // Rows are rented from this pool so each sparse array created by a loader can be
            // pooled.
            var sparseArrayPool = executionOptions!.GetSparseArrayObjectPool();

            // The bag is unordered, so no row order should be relied on.
            var rows = new ConcurrentBag<ISparseArray>();

            // Each case delegates to one loader that appends rows for that table to the bag. The
            // column order each loader produces has to match the field list from
            // objectDefinition.GetFields used below.
            switch (internalTableName)
            {
                case "dc_data_containers":
                    AddDataContainerRows(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_incoming_messages":
                    AddIncomingMessageRows(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_ime_statistics":
                    LoadObjectActions(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_my_incoming_messages":
                    LoadReceivedMessages(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_partitions":
                    LoadDataContainers(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_event_log":
                    LoadProcessLogs(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_settings":
                    LoadEnvironments(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_repository_contents":
                    ExportTablesAsJson(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_tables":
                    LoadDataCacheRegistrations(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_sessions":
                    LoadSessions(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_table_partition_versions":
                    ReadCacheEntries(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_table_partitions":
                    ReadViewCacheEntries(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_warnings":
                    BuildMessageRows(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_warning_statistics":
                    BuildCountRows(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_fact_size_statistics":
                    BuildTableSizeRows(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_physical_statistics":
                    BuildTableSpaceRows(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                case "dc_versions":
                    ReadModelVersionRows(owner, executionOptions, sqlExecutionStep,Manager, sparseArrayPool, rows);
                    break;

                case "dc_tpn_states":
                    BuildEntryRows(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, rows);
                    break;

                default:
                    // Raised when agks lists a name that has no case here, so the two lists must
                    // be kept in step.
                    throw new DraritixSystemException(owner, executionOptions, "itgendch645", "Table not included in list of defined tables.");
            }

            // Wraps the bag and the definition's field list into a result set tagged as
            // data-provider rows.
            resultSet = new
            (
                owner,
                executionOptions,
                Manager,
                "itgendci364",
                QueryTreeType.DataProviderRow,
                objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
                rows,
                null
            );

            // The count is taken before client-side filtering, so it reports all loaded rows. For
            // example, 40 loaded rows that filter down to 3 still give a row count of 40.
            rowCount = rows.Count;
            status = ActionResultStatus.Successful;
        }
        else
        {
            // Incapable tells the caller that this provider does not serve the table.
            resultSet = null;
            status = ActionResultStatus.Incapable;
        }

        // Client-side filtering is applied only when every filter is AND-combined. Any other query
        // returns the loaded rows unfiltered.
        if
        (
            resultSet is not null
            &&
            queryObject is not null
            &&
            queryObject.AreAllFiltersAnd
        )
        {
            // Replaces the result set's data with the filtered rows; the fields stay unchanged.
            resultSet.Data =
                SqlUtility
                    .ClientSideFilterResultSet(owner, executionOptions, Manager, resultSet, queryObject);
        }

        // The audit runs for served and Incapable tables alike, and is passed a null result set in
        // the Incapable case.
        Manager.CompleteAudit
        (
            owner,
            executionOptions,
            resultSet,
            this,
            null,
            objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
            "fetch"
        );

        // The row count is 0 for Incapable and the unfiltered loaded count otherwise.
        return
        (
            status,
            resultSet,
            rowCount
        );
    }

    /// <summary>
    /// Fetches the requested table and query (without filtering).
    /// </summary>
    /// <param name="owner">Properties valid for the entire execution.</param>
    /// <param name="executionOptions">Execution configuration for create a memory table information.</param>
    /// <param name="entityFields">Pointer to the table to fetch .</param>
    /// <param name="queryObject">Requested tablview items.</param>
    /// <param name="fetchSingle">Request from the calling environment to fetch only a single record. Allows for e.g. efficiency improvements 
    /// in the data provider.</param>
    /// <param name="fetchCountFirst">Request from the calling environment to fetch the total number of records only. Allows for e.g. efficiency improvements 
    /// in the data provider.</param>
    /// <param name="pagingSteps">When fetchCountFirst is specified: the requested number of pages to load. When 0, the target environment is 
    /// expected to determine the number of pages. Allows for e.g. efficiency improvements in the data provider.</param>
    /// <param name="fetchCount">Request from the calling environment to fetch the total number of records. Allows for e.g. efficiency improvements 
    /// in the data provider.</param>
    /// <returns>Fetched records per partition.</returns>
    protected override (ActionResultStatus, YieldedResultSet?) FetchYieldUnfilteredInternal
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        EntityFieldCollection entityFields,
        QueryObject? queryObject,
        ParameterList? parameters,
        bool fetchSingle,
        bool fetchCountFirst,
        int pagingSteps,
        bool fetchCount
    )
    {
        // Delegates to Fetch with the same arguments and discards the row count; any filtering
        // comes from that path.
        var (status, resultSet, _) = Fetch
        (
            owner,
            executionOptions,
            sqlExecutionStep,
            entityFields,
            queryObject,
            parameters,
            fetchSingle,
            fetchCountFirst,
            pagingSteps,
            fetchCount
        );

        // Only the first element of the returned tuple is used, as the worker limit for the
        // yielded set.
        var (maximumPartitionWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

        YieldedResultSet? results;

        // A null result set, as for an Incapable table, leads to a null yielded result with the
        // status passed through.
        if (resultSet is not null)
        {
            // All rows go into a single partition named "DEFAULT" for this container, streamed as
            // an async sequence. Paging uses PageSize and the worker limit found above.
            results =
                new
                (
                    owner,
                    executionOptions,
                    Manager,
                    PageSize,
                    maximumPartitionWorkers
                )
                {
                    AuditInformation = resultSet.AuditInformation,
                    Fields = resultSet.Fields,
                    Data =
                    [
                        new
                        PartitionData
                    (
                        owner,
                        executionOptions,
                        DataContainerId,
                        Abbreviation,
                        "DEFAULT",
                        this,
                        resultSet.Data.ToAsyncEnumerable()
                    )
                    ]
                };
        }
        else
        {
            // The status from Fetch is still returned, so callers can tell an Incapable table from
            // a failure.
            results = null;
        }

        return
        (
            status,
            results
        );
    }

    /// <summary>
    /// Runs one backing-provider fetch of a whole table, with an optional sort and filter. It
    /// throws unless the fetch succeeds, so on return fetched is never null. count is passed as
    /// pagingSteps; with the default 0, the backing provider chooses the number of pages.
    /// </summary>
    private void FetchRowsAndCount(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string tableName,
    SortExpression? sortExpression,
    FilterGroup? filterGroup,
    out ResultSet? fetched,
    out long recordsAffected,
    int count = 0)
    {
        // The field list covers the table's columns as the backing provider knows them, and it
        // also names the table in the error message.
        var fieldList = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, tableName);

        // A fresh query object starts with no sort and no filter. Passing null for both arguments
        // fetches the whole table in the backing provider's own order.
        var queryObject = new QueryObject();

        if (sortExpression is not null)
        {
            queryObject.AddSort(owner, executionOptions, sortExpression);
        }

        if (filterGroup is not null)
        {
            queryObject.AddFilterGroup(filterGroup);
        }

        // The call uses no parameters and requests neither a single row nor a count-only fetch.
        var (status, resultSet, rowCount) =
            RequireBackingProvider(owner, executionOptions, sqlExecutionStep)
            .Fetch(owner, executionOptions, sqlExecutionStep, fieldList, queryObject, null, false, false, count, false);

        // recordsAffected is set before the status check, but it only reaches a caller when the
        // fetch succeeds.
        recordsAffected = rowCount;

        // The statistic is raised once per backing fetch, before the status check, so failed
        // fetches are counted too.
        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-backing-fetch-table", 1L);

        // A failed status or a missing result set raises itgendch037, naming the table and the
        // status received.
        if (!status.IsSuccessState() || resultSet is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch037", $"Result status for table '{fieldList.GetFullQualifiedName(owner, executionOptions)}' must be successful, but it was '{status}'.");
        }

        // Assigned only on the success path; the throw above leaves the method without returning.
        fetched = resultSet;
    }

    /// <summary>
    /// Builds rows for dc_data_containers from the backing data-containers table. Each output row
    /// holds the primary key, name, description, table_code and the twelve columns named by the
    /// Get*ColumnName helpers, in a fixed order.
    /// </summary>
    private void AddDataContainerRows(
    GlobalState clientState,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    SparseArrayPool sparseArrayPool,
    ConcurrentBag<ISparseArray> results)
    {
        // No databaseLock is taken around this fetch.
        FetchRowsAndCount
        (clientState, executionOptions, sqlExecutionStep,
        GetDataContainersTableName(),
        null,
        null,
        out var resultSet,
        out var recordsAffected);

        // Column positions are resolved once, before the loop, and reused for every row.
        var bookmark = resultSet.Fields.
            GetPositionByColumnNameSafe(clientState, executionOptions, CC_METADATA_PRIMARY_KEY_FIELD_NAME);

        var name = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "name");
        var description = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "description");
        var tableCode = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "table_code");

        // Each local holds the position of the column named by the helper it calls. For example,
        // serverApplicationType is the position of the date-created column, so the local name says
        // nothing about the column's content.
        var serverApplicationType = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetDateCreatedColumnName(clientState, executionOptions));
        var serverApplicationVersion = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetCreatedByColumnName(clientState, executionOptions));

        var serverApplicationBase = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetCreatedAtColumnName(clientState, executionOptions));
        var applicationType = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetSessionCreatedColumnName(clientState, executionOptions));

        var clientApplicationType = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetTransactionCreatedColumnName(clientState, executionOptions));
        var clientApplicationVersion = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetDateModifiedColumnName(clientState, executionOptions));

        var dotnetProviderName = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetModifiedByColumnName(clientState, executionOptions));
        var originProvider = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetModifiedAtColumnName(clientState, executionOptions));

        var applicationDatabase = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetSessionModifiedColumnName(clientState, executionOptions));
        var environmentName = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetTransactionModifiedColumnName(clientState, executionOptions));

        var languageLocaleIsoCode = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetOrigSystemGroupColumnName(clientState, executionOptions));
        var creationDateTime = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetOrigSystemReferenceColumnName(clientState, executionOptions));

        // Reads the rows already fetched into resultSet.Data; no further backing call happens per
        // row.
        foreach (var row in resultSet.Data)
        {
            // The size 16 equals the number of values listed, 4 named columns plus 12 helper-named
            // columns. Adding or removing a column means changing this size, the list and the
            // table's field definition together.
            results.Add
            (
                SparseArray.CreateWithPooling
                (
                    clientState,
                    executionOptions,
                    16,
                    sparseArrayPool,
                    [
                        row[bookmark],
                        row[name],
                        row[description],
                        row[tableCode],
                        row[serverApplicationType],
                        row[serverApplicationVersion],
                        row[serverApplicationBase],
                        row[applicationType],
                        row[clientApplicationType],
                        row[clientApplicationVersion],
                        row[dotnetProviderName],
                        row[originProvider],
                        row[applicationDatabase],
                        row[environmentName],
                        row[languageLocaleIsoCode],
                        row[creationDateTime],
                    ]
                )
            );
        }
    }

    /// <summary>
    /// Builds rows for dc_incoming_messages from the backing incoming-messages table, copying 31
    /// named columns and then the twelve helper-named columns into a fixed order.
    /// </summary>
    private void AddIncomingMessageRows(
    GlobalState clientState,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    SparseArrayPool sparseArrayPool,
    ConcurrentBag<ISparseArray> results)
    {
        ResultSet? resultSet;

        // The fetch runs under databaseLock, the same lock GetNumberOfIncomingMessagesInDatabase
        // holds around its fetch of this table. The copying loop below runs after the lock has
        // been released.
        lock (databaseLock)
        {
            FetchRowsAndCount
            (
                clientState, executionOptions, sqlExecutionStep,
                GetIncomingMessagesTableName(),
                null,
                null,
                out resultSet,
                out var recordsAffected
            );
        }

        // As in the data-container loader, every column position is looked up once by name, before
        // the loop.
        var bookmark = resultSet.Fields.
            GetPositionByColumnNameSafe(clientState, executionOptions, CC_METADATA_PRIMARY_KEY_FIELD_NAME);

        var receiving_url = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "receiving_url");
        var type = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "type");
        var verb = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "verb");
        var ipAddressExternalSender = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "ip_address_external_sender");

        var dateReceived = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "date_received");

        var forwardedFlag = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "forwarded_flag");
        var dateForwarded = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "date_forwarded");

        var action = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "action");
        var tableFullQualifiedName = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "table_full_qualified_name");
        var objectEntity = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "object_entity");
        var objectKey = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "object_key");
        var description = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "description");
        var applClientId = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "appl_client_id");
        var providerName = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "provider_name");
        var licenseContractCode = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "license_contract_code");
        var objectUrl = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "object_url");
        var draretro = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "draretro");
        var iuid = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "iuid");
        var sessionId = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "session_id");
        var dataContainerId = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "data_container_id");
        var applPartitionC = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "appl_partition_c");
        var dateDownloaded = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "date_downloaded");

        var messageKey = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "message_key");
        var subObjectEntity = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "subobject_entity");
        var subObjectKey = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "subobject_key");
        var dateOccurred = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "date_occurred");
        var textPayload = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "text_payload");

        var csRefKey = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "cs_ref_key");
        var csMessageKey = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "cs_message_key");

        var dateOccurredServerLocal = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, "date_occurred_server_local");

        // The twelve helper-named columns are resolved exactly as in AddDataContainerRows, and
        // they occupy the last twelve slots of each row.
        var serverApplicationType = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetDateCreatedColumnName(clientState, executionOptions));
        var serverApplicationVersion = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetCreatedByColumnName(clientState, executionOptions));

        var serverApplicationBase = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetCreatedAtColumnName(clientState, executionOptions));
        var applicationType = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetSessionCreatedColumnName(clientState, executionOptions));

        var clientApplicationType = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetTransactionCreatedColumnName(clientState, executionOptions));
        var clientApplicationVersion = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetDateModifiedColumnName(clientState, executionOptions));

        var dotnetProviderName = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetModifiedByColumnName(clientState, executionOptions));
        var originProvider = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetModifiedAtColumnName(clientState, executionOptions));

        var applicationDatabase = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetSessionModifiedColumnName(clientState, executionOptions));
        var environmentName = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetTransactionModifiedColumnName(clientState, executionOptions));

        var languageLocaleIsoCode = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetOrigSystemGroupColumnName(clientState, executionOptions));
        var creationDateTime = resultSet.Fields.GetPositionByColumnNameSafe(clientState, executionOptions, GetOrigSystemReferenceColumnName(clientState, executionOptions));

        // Each backing row produces exactly one output row, so the output row count equals the
        // fetched row count.
        foreach (var row in resultSet.Data)
        {
            // The size 43 equals the 31 named columns plus 12 helper-named columns. The order of
            // this list sets the output column positions, so inserting a value shifts every later
            // column.
            results.Add
            (
                SparseArray.CreateWithPooling
                (
                    clientState,
                    executionOptions,
                    43,
                    sparseArrayPool,
                    [
                        row[bookmark],
                        row[receiving_url],
                        row[type],
                        row[verb],
                        row[ipAddressExternalSender],
                        row[dateReceived],
                        row[forwardedFlag],
                        row[dateForwarded],
                        row[action],
                        row[tableFullQualifiedName],

                        row[objectEntity],
                        row[objectKey],
                        row[description],
                        row[applClientId],
                        row[providerName],
                        row[licenseContractCode],
                        row[objectUrl],
                        row[draretro],
                        row[iuid],
                        row[sessionId],
                        row[dataContainerId],
                        row[applPartitionC],
                        row[dateDownloaded],

                        row[messageKey],
                        row[subObjectEntity],
                        row[subObjectKey],
                        row[dateOccurred],
                        row[textPayload],

                        row[csRefKey],
                        row[csMessageKey],

                        row[dateOccurredServerLocal],

                        row[serverApplicationType],
                        row[serverApplicationVersion],
                        row[serverApplicationBase],
                        row[applicationType],
                        row[clientApplicationType],
                        row[clientApplicationVersion],
                        row[dotnetProviderName],
                        row[originProvider],
                        row[applicationDatabase],
                        row[environmentName],
                        row[languageLocaleIsoCode],
                        row[creationDateTime],
                    ]

                )
            );
        }
    }

}
