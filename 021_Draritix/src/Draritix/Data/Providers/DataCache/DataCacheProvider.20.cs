/*
 * Purges the fact table partition versions held by the data cache, records a data model version
 * and a SQL engine version in the provider's metadata tables, and recognises fact table names.
 * Each public purge method first opens the backing database and then resolves its target data
 * containers through GetTargetDataContainers. It then either hands a batch of partition versions
 * to DropTablePartitionVersions or, for ready versions, changes their state one at a time. Each
 * purge method registers an event log entry that summarises the count it returns.
 * PurgeAllFactsTables, PurgeReadyFactsTables, PurgeDroppableFactsTables and the private
 * PurgeTablePartition call FlushEvents in a finally block, so queued events are flushed even when
 * a step throws; PurgeObsoleteFactsTables does not flush.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// provider for the Data Cache app.
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Execute a purge of the obsolete facts tables.
        /// </summary>
        public long DdlMethodPurgeObsoleteFactsTables(
            GlobalState                owner,
            ExecutionOptions           executionOptions,
            SqlExecutionStep           sqlExecutionStep,
            string                     dataContainerIdFilter,
            int?                       maxRuntimeDatabaseSec
        )
        {
            // The database must be open before anything else, because GetTargetDataContainers and
            // the drop step both read provider state.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

            // This is a lifted nullable comparison, so a null limit (no limit) and a limit of zero
            // both pass. Only a negative value such as -1 is rejected, and it is rejected before
            // any data is read.
            if (maxRuntimeDatabaseSec < 0)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgendch731",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch731_user_message")
                );
            }

            // A non-empty filter yields one container and an empty or null filter yields all of
            // them, so the candidate list can span several containers.
            DcDataContainer[] dataContainers = GetTargetDataContainers(owner, executionOptions, sqlExecutionStep, dataContainerIdFilter);

            // The open partition versions of every target container are flattened into one array.
            // The array is used both for the counts below and as the batch handed to the drop
            // step.
            DcTablePartitionVersion[] candidates = dataContainers
                .SelectMany(dc => GetOpenPartitionVersions(dc))
                .ToArray();

            int candidateCount = candidates.Length;

            // The distinct non-null container IDs of the candidates are collected only so the
            // event log can name a container when the whole batch belongs to a single one.
            decimal[] dataContainerIds = candidates
                .Select(ptv => ptv.TablePartition?.Table?.DataContainer?.Id)
                .WhereNotNull()
                .Distinct()
                .ToArray();

            // The ID is kept only when the candidates share exactly one container. For example,
            // candidates from containers 7 and 9 give two IDs, so the event log gets null. The
            // same rule applies to the table and partition IDs below.
            decimal? dataContainerId = dataContainerIds.Length == 1 ? dataContainerIds[0] : null;

            decimal[] tableIds = candidates
                .Select(ptv => ptv.TablePartition?.Table?.Id)
                .WhereNotNull()
                .Distinct()
                .ToArray();

            decimal? tableId = tableIds.Length == 1 ? tableIds[0] : null;

            decimal[] partitionIds = candidates
                .Select(ptv => ptv.TablePartition?.Partition?.Id)
                .WhereNotNull()
                .Distinct()
                .ToArray();

            decimal? partitionId = partitionIds.Length == 1 ? partitionIds[0] : null;

            // The N0 format prints the count with group separators and no decimals, for example
            // 1,234 under an English culture.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"There are {candidateCount:N0} candidates to consider for purge obsolete facts tables on data container filter '{dataContainerIdFilter}'.",
                "itgendch969"
            );

            // If no candidates are identified, no further actions should be taken.
            if (candidateCount == 0)
            {
                // The candidate array is empty here, so the three ID arrays are empty too, and the
                // container, table and partition IDs passed to this event are all null.
                DcEventLog eventLog0 =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch359",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_dch359_user_message_par1"
                            ),
                            dataContainerIdFilter
                        ),
                        dataContainerId,
                        tableId,
                        null,
                        null,
                        partitionId
                    );

                // The method returns right after this event and skips the drop call entirely; zero
                // is returned.
                RegisterEventLog(owner, executionOptions, sqlExecutionStep, eventLog0, false);

                return 0;
            }

            // The whole candidate array is passed as one batch with null in the slot where the
            // droppable purge passes the current UTC time. The returned value is the count
            // reported to the caller and in the event log.
            long purgeCount =
                DropTablePartitionVersions(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    candidates,
                    null,
                    "purge obsolete",
                    maxRuntimeDatabaseSec
                );

            // A zero count here means candidates existed but none were dropped, so this event
            // reports the candidate count instead of a purge count.
            if (purgeCount == 0)
            {
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch082",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_dch082_user_message_par2"
                            ),
                            dataContainerIdFilter,
                            candidateCount
                        ),
                        dataContainerId,
                        tableId,
                        null,
                        null,
                        partitionId
                    );

                RegisterEventLog(owner, executionOptions, sqlExecutionStep, eventLog, false);
            }
            else
            {
                // The success event carries both the number purged and the number considered. For
                // example, 3 of 5 candidates dropped reports 3 and 5.
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch253",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_dch253_user_message_par3"
                            ),
                            purgeCount,
                            candidateCount,
                            dataContainerIdFilter
                        ),
                        dataContainerId,
                        tableId,
                        null,
                        null,
                        partitionId
                    );

                RegisterEventLog(owner, executionOptions, sqlExecutionStep, eventLog, false);
            }

            // Unlike the other public purge methods, this one has no try/finally and does not call
            // FlushEvents, so its events stay registered but are not flushed here.
            return purgeCount;
        }

        /// <summary>
        /// Purges the failed table partition versions of a table partition.
        /// </summary>
        private long PurgeTablePartition(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DcTablePartition tablePartition,
            decimal?         maxVersionNullable,
            bool             performValidation,
            int?             maxRuntimeDatabaseSec
        )
        {
            // The try block exists so FlushEvents in the finally block runs whether the drop
            // succeeds, returns zero or throws.
            try
            {
                long result = 0;

                DcTablePartitionVersion[] unreadyTablePartitionVersions;

                // Both locks are taken in this order, partitionLock outside and agjs inside. Any
                // other code that holds both must use the same order to avoid a deadlock. Only
                // building the snapshot is guarded; validation and dropping run after the locks
                // are released.
                lock (partitionLock)
                {
                    lock (agjs)
                    {
                        // Versions are kept when they belong to this partition, have a state that
                        // PartitionStates recognises, and are at or below maxVersionNullable. A
                        // null limit keeps every version; a limit of 5 keeps versions 1 to 5 and
                        // skips 6. ToArray fixes the set, so later changes to the collection do
                        // not affect the drop.
                        unreadyTablePartitionVersions =
                            tablePartition
                                .TablePartitionVersions
                                .Where(ptv => ptv.TablePartition?.Partition == tablePartition.Partition)
                                .Where(ptv => BusinessData.PartitionStates.IsKnownState(ptv.State))
                                .Where(ptv => !maxVersionNullable.HasValue || ptv.Version <= maxVersionNullable.Value)
                                .ToArray();
                    }
                }

                // Validation runs on the partition after the snapshot is taken and before anything
                // is dropped, so a failure here drops nothing, but the finally block still flushes
                // events.
                tablePartition.Validate(owner, executionOptions);

                // The snapshot is dropped as one batch. The trace label differs from the other
                // callers so the drop step's output can be told apart.
                result += DropTablePartitionVersions(owner, executionOptions, sqlExecutionStep, unreadyTablePartitionVersions, null, "purge failed", maxRuntimeDatabaseSec);

                // A zero result only writes a trace line; no event log entry is registered.
                if (result == 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Purged no failed table partition versions for table partition '{tablePartition.Label}'.",
                        "itgendch970"
                    );

                }
                else
                {
                    // The version ID is named in the event only when the snapshot held exactly one
                    // version. It depends on the snapshot length, not on the number actually
                    // dropped.
                    decimal? tablePartitionVersionId = unreadyTablePartitionVersions.Length == 1 ? unreadyTablePartitionVersions[0].Id : null;

                    // The table is validated here because its DataContainer and Id are
                    // dereferenced for the event below.
                    DcTable table = tablePartition.Table;
                    table.Validate(owner, executionOptions);

                    DcEventLog eventLog =
                        new DcEventLog(
                            owner,
                            executionOptions,
                            "itgendch254",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_dch254_user_message_par2"
                                ),
                                result,
                                tablePartition.Label
                            ),
                            table.DataContainer.Id,
                            table.Id,
                            tablePartitionVersionId,
                            tablePartition.Id,
                            tablePartition.PtnId,
                            label: tablePartition.Label
                        );

                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, eventLog, false);
                }

                return result;
            }
            finally
            {
                // The performValidation argument is passed straight through to FlushEvents.
                FlushEvents(owner, executionOptions, sqlExecutionStep, performValidation, true);
            }
        }

        /// <summary>
        /// Execute a purge on all the facts tables.
        /// </summary>
        public long DdlMethodPurgeAllFactsTables(
            GlobalState                owner,
            ExecutionOptions           executionOptions,
            SqlExecutionStep           sqlExecutionStep,
            string                     dataContainerIdFilter,
            bool                       flushEventLog,
            int?                       maxRuntimeDatabaseSec
        )
        {
            // This method follows the same guard as the obsolete purge: it opens the database
            // first, then rejects only a negative runtime limit, so null and zero are accepted.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

            if (maxRuntimeDatabaseSec < 0)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgendch732",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch732_user_message")
                );
            }

            // The flag is always true here. It exists only to be passed to FlushEvents.
            bool performValidation = true;
            long result = 0;

            try
            {
                // Unknown fact tables are purged first, and flushEventLog is passed on to that
                // call. Its return value is not added to result, so the returned count covers only
                // the versions dropped below.
                DdlMethodPurgeUnknownFactsTables(owner, executionOptions, sqlExecutionStep, flushEventLog);

                DcDataContainer[] dataContainers = GetTargetDataContainers(owner, executionOptions, sqlExecutionStep, dataContainerIdFilter);

                // All partition versions of the target containers are collected, not just open or
                // default ones, and dropped in one batch.
                DcTablePartitionVersion[] candidates = dataContainers
                    .SelectMany(dc => GetAllPartitionVersions(dc))
                    .ToArray();

                result += DropTablePartitionVersions(owner, executionOptions, sqlExecutionStep, candidates, null, "purge all", maxRuntimeDatabaseSec);

                // The event is registered even when nothing was dropped, and it reports the count
                // together with the raw filter text.
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch130",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_dch130_user_message_par2"
                            ),
                            result,
                            dataContainerIdFilter
                        )
                    );

                RegisterEventLog(owner, executionOptions, sqlExecutionStep, eventLog, false);
            }
            finally
            {
                // The flush runs even when the unknown-table purge or the drop throws, so events
                // registered before the failure are still flushed.
                FlushEvents(owner, executionOptions, sqlExecutionStep, performValidation, true);
            }

            return result;
        }

        /// <summary>
        /// Execute a purge on ready facts tables in order to facilitate a manual purge command.
        /// </summary>
        public long DdlMethodPurgeReadyFactsTables(
            GlobalState                owner,
            ExecutionOptions           executionOptions,
            SqlExecutionStep           sqlExecutionStep,
            string                     dataContainerIdFilter
        )
        {
            // This purge takes no runtime limit, so there is no negative-value check. It also
            // drops nothing itself; it only changes version states.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

            bool performValidation = true;
            long result = 0;

            try
            {
                // The ToArray snapshot is taken before any state change, so the loop does not
                // iterate a collection that its own updates could change.
                foreach (DcTablePartitionVersion ptv in
                    GetTargetDataContainers(owner, executionOptions, sqlExecutionStep, dataContainerIdFilter)
                        .SelectMany(dc => GetReadPartitionVersions(dc))
                        .ToArray()
                )
                {
                    // A null string ID is passed to SetTablePartitionVersionState for every
                    // version.
                    string idNull = null;

                    // Each ready version is set to state 'O' through its own call, in the order
                    // the containers and versions were enumerated.
                    SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch209", idNull, ptv, 'O');

                    // The count goes up once for each state change that returns, so an exception
                    // partway through leaves result uncounted and jumps to the finally block.
                    result++;
                }

                // The event reports how many versions changed state, which may be zero, together
                // with the filter.
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch092",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_dch092_user_message_par2"
                            ),
                            result,
                            dataContainerIdFilter
                        )
                    );

                RegisterEventLog(owner, executionOptions, sqlExecutionStep, eventLog, false);
            }
            finally
            {
                FlushEvents(owner, executionOptions, sqlExecutionStep, performValidation, true);
            }

            return result;
        }

        /// <summary>
        /// Returns the data containers matching the filter; all data containers when no filter is given.
        /// </summary>
        private DcDataContainer[] GetTargetDataContainers(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           dataContainerIdFilter
        )
        {
            // Null and empty strings both mean all containers; any other value is looked up as a
            // single container ID.
            if (!string.IsNullOrEmpty(dataContainerIdFilter))
            {
                // The container comes from MaintainDataContainer with its last argument set to
                // true, wrapped in a one-element array so callers handle both branches alike.
                return new DcDataContainer[] { MaintainDataContainer(owner, executionOptions, sqlExecutionStep, dataContainerIdFilter, true) };
            }

            // The dataContainers dictionary values are copied into an array, so callers iterate a
            // fixed set even if the dictionary changes later.
            return dataContainers.Values.ToArray();
        }

        /// <summary>
        /// Execute a purge on droppable facts tables.
        /// </summary>
        public long DdlMethodPurgeDroppableFactsTables(
            GlobalState                owner,
            ExecutionOptions           executionOptions,
            SqlExecutionStep           sqlExecutionStep,
            string                     dataContainerIdFilter,
            int?                       maxRuntimeDatabaseSec
        )
        {
            // The same open-then-validate order as the other purges applies. Only a negative
            // runtime limit is rejected.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

            if (maxRuntimeDatabaseSec < 0)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgendch730",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch730_user_message")
                );
            }

            bool performValidation = true;
            long result = 0;

            try
            {
                // Only the default partition versions of the target containers are candidates
                // here.
                DcTablePartitionVersion[] candidates = GetTargetDataContainers(owner, executionOptions, sqlExecutionStep, dataContainerIdFilter)
                    .SelectMany(dc => GetDefaultPartitionVersions(dc))
                    .ToArray();

                // This is the only purge that passes a time, the current UTC time, to the drop
                // step; the other callers pass null in that position.
                result += DropTablePartitionVersions(owner, executionOptions, sqlExecutionStep, candidates, DateTime.UtcNow, "purge droppable", maxRuntimeDatabaseSec);

                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch083",
                        StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch083_user_message_par2"), result, dataContainerIdFilter)
                    );

                RegisterEventLog(owner, executionOptions, sqlExecutionStep, eventLog, false);
            }
            finally
            {
                // The flush runs in the finally block, so it happens even if the drop throws.
                FlushEvents(owner, executionOptions, sqlExecutionStep, performValidation, true);
            }

            return result;
        }

        /// <summary>
        /// Recognises a fact table name as a stage 0 or stage 1 prefix followed by exactly five
        /// more characters, for example the prefix plus "12345". The prefix plus six characters, or
        /// a null definition, gives false.
        /// </summary>
        private bool IsFactsTableName(ObjectDefinition objectDefinition)
        {
            if (objectDefinition == null)
            {
                return false;
            }

            string tableName = objectDefinition.TableName;

            // StartsWith only selects the branch. The regex then anchors the whole name and
            // requires exactly five characters after the prefix. A name with the stage 0 prefix
            // that fails the regex returns false without trying the stage 1 prefix.
            if (tableName.StartsWith(Stage0TablePrefix))
            {
                // The prefix is concatenated into the pattern as written, and each dot stands for
                // any single character except a newline.
                if (Regex.IsMatch(tableName, "^" + Stage0TablePrefix + ".....$"))
                {
                    return true;
                }

                return false;
            }

            if (tableName.StartsWith(Stage1TablePrefix))
            {
                if (Regex.IsMatch(tableName, "^" + Stage1TablePrefix + ".....$"))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Also accepts a three-part stage 0 name, made of the prefix and three five-character
        /// groups separated by underscores, such as the prefix plus "AAAAA_BBBBB_CCCCC". Every
        /// other name is decided by IsFactsTableName, so plain five-character names still count as
        /// versioned, while stage 1 names with three parts return false.
        /// </summary>
        private bool IsVersionedFactsTableName(ObjectDefinition objectDefinition)
        {
            if (objectDefinition == null)
            {
                return false;
            }

            string tableName = objectDefinition.TableName;

            if (tableName.StartsWith(Stage0TablePrefix) && Regex.IsMatch(tableName, "^" + Stage0TablePrefix + "....._....._.....$"))
            {
                return true;
            }

            // A stage 0 name that fails the three-part pattern still gets a chance here as a plain
            // five-character name.
            return IsFactsTableName(objectDefinition);
        }

        /// <summary>
        /// Registers the installed data model version and the SQL engine version in use.
        /// </summary>
        private void UpgradeDataModel(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            AnsiSqlProviderBase dataContainerProvider,
            int              dataModelVersion
        )
        {
            // The installed version is recorded before any update runs. If an update below throws,
            // the property already holds the new value.
            DataModelVersionInstalled = dataModelVersion;

            // The metadata store provider is used only for the string columns added at version 25
            // and above; every update itself goes through dataContainerProvider.
            AnsiSqlProviderBase metaDataStoreProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

            // The steps are gated by thresholds: version 1 or higher registers the model version,
            // 4 adds the boolean column, 9 registers the engine version and 25 adds the string
            // columns. For example, version 3 runs only step A without the boolean, and version 0
            // only sets the property.
            if (dataModelVersion >= 1)
            {
                // A. Register the data model version.
                ObjectDefinition providerVersionObjectDefinition =
                    GetProviderVersionTable(owner, executionOptions, sqlExecutionStep, dataContainerProvider)
                        .GetObjectDefinition(owner, executionOptions, true);

                // All fields of the provider version table go into the update's field collection.
                EntityFieldCollection entityFieldCollection =
                    BuildEntityFieldCollection(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        providerVersionObjectDefinition.TableName,
                        providerVersionObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
                        GetDcSource(owner, executionOptions)
                    );

                // An empty query object and a null filter result set are passed to Update, and the
                // check below requires exactly one affected row.
                QueryObject queryObject         = new QueryObject();

                ParameterList parameterList     = new ParameterList();

                parameterList.Add(owner, executionOptions, "data_model_version", "int32", dataModelVersion, null, false, false);

                ResultSet     filterResultSet   = null;

                if (dataModelVersion >= 4)
                {
                    // The last argument, true, is passed to EnsureColumnsAndAddBoolParameter,
                    // which receives the field collection and parameter list that feed the update.
                    EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, dataContainerProvider, entityFieldCollection, parameterList, true);
                }

                if (dataModelVersion >= 25)
                {
                    EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, metaDataStoreProvider, entityFieldCollection, parameterList, "itgendch742");
                }

                // Item2 of the returned tuple is read as the number of rows affected.
                long updateCount =
                    dataContainerProvider.Update(owner, executionOptions, sqlExecutionStep, entityFieldCollection, queryObject, parameterList, filterResultSet).Item2;

                // Zero rows and several rows both throw, so the update must have hit exactly one
                // row for the version to count as registered.
                if (updateCount != 1)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch689",
                        $"Exactly one row should have updated been instead instead of {updateCount:N0}."
                    );
                }
            }

            // B. Register the SQL engine version used.
            if (dataModelVersion >= 9)
            {
                // The engine version is read from the engine currently executing, not from stored
                // metadata.
                string sqlEngineVersion = GetSqlEngineVersionCurrentlyExecuting(owner, executionOptions);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Update registered SQL engine version to " + sqlEngineVersion + ".",
                    "itgendch971"
                );

                ObjectDefinition metaDataStoreVersionObjectDefinition =
                    GetSqlEngineVersionTable(owner, executionOptions, sqlExecutionStep, dataContainerProvider)
                        .GetObjectDefinition(owner, executionOptions, true);

                // Only the sql_engine_version field is selected, matched case-insensitively, so
                // the update writes just that column plus whatever the Ensure calls below add.
                EntityFieldCollection entityFieldCollection =
                    BuildEntityFieldCollection(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        metaDataStoreVersionObjectDefinition.TableName,
                        metaDataStoreVersionObjectDefinition
                            .GetFields(owner, executionOptions, sqlExecutionStep)
                            .Where(f => string.Equals(f.Name, "sql_engine_version", StringComparison.OrdinalIgnoreCase)),
                        GetDcSource(owner, executionOptions)
                    );

                QueryObject  queryObject        = new QueryObject();

                ParameterList parameterList     = new ParameterList();

                parameterList.Add(owner, executionOptions, "sql_engine_version", "string", sqlEngineVersion, null, false, false);

                ResultSet filterResultSet       = null;

                // There is no version check here because this block already requires version 9,
                // which is above the threshold of 4 used in step A.
                EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, dataContainerProvider, entityFieldCollection, parameterList, true);

                if (dataModelVersion >= 25)
                {
                    EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, metaDataStoreProvider, entityFieldCollection, parameterList, "itgendch743");
                }

                long updateCount =
                    dataContainerProvider.Update(owner, executionOptions, sqlExecutionStep, entityFieldCollection, queryObject, parameterList, filterResultSet).Item2;

                // As in step A, any affected-row count other than one throws before
                // SqlEngineVersionLastUsed is updated.
                if (updateCount != 1)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch690",
                        $"Exactly one row should have updated been instead instead of {updateCount:N0}."
                    );
                }

                // The engine version is only stored once its update has succeeded.
                SqlEngineVersionLastUsed = sqlEngineVersion;
            }
        }

        /// <summary>
        /// Returns latest table for given table name.
        /// </summary>
        private DcTable GetMaintainedTable(
            GlobalState          owner,
            ExecutionOptions     executionOptions,
            SqlExecutionStep     sqlExecutionStep,
            string               dataContainerId,
            IDataProvider        dataContainerProvider,
            ObjectDefinition     providerVersionObjectDefinition,
            bool                 smartCreateTable
        )
        {
            // All three preconditions are checked before MaintainTable runs, so a missing argument
            // changes nothing.
            if (string.IsNullOrEmpty(dataContainerId))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch065",
                    "Missing data container ID."
                );
            }

            if (providerVersionObjectDefinition == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch066",
                    "Missing table."
                );
            }

            if (dataContainerProvider == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch283",
                    "Missing data source provider."
                );
            }

            // No column filter is supplied to MaintainTable.
            YieldedResultSet filterColumnResultSet = null;

            // MaintainTable is called with true and the smartCreateTable flag. Its returned table
            // is replaced by the lookup below; only the container it outputs is used afterwards.
            DcTable dcTable =
                MaintainTable(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    dataContainerId,
                    dataContainerProvider,
                    providerVersionObjectDefinition,
                    true,
                    filterColumnResultSet,
                    smartCreateTable,
                    out DcDataContainer dcDataContainer
                );

            // The fully qualified name is the key into the container's Tables dictionary.
            string dcTableLongName =
                providerVersionObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // TryGetValue overwrites dcTable. A missing name raises a validation error that names
            // the table, the provider and the container.
            if (!dcDataContainer.Tables.TryGetValue(dcTableLongName, out dcTable))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgendch067",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_dch067_user_message_par3"
                        ),
                        dcTableLongName,
                        this.ProviderName,
                        dataContainerId
                    )
                );
            }

            return dcTable;
        }

        /// <summary>
        /// Returns the interval that spans both given intervals.
        /// </summary>
        internal static (DateTime, DateTime) GetEnclosingInterval(
            DateTime start1,
            DateTime end1,
            DateTime start2,
            DateTime end2
        )
        {
            // Takes the earlier start and the later end. For example, days 1 to 5 and days 3 to 8
            // give days 1 to 8, and disjoint intervals such as 1 to 2 and 6 to 9 give 1 to 9, gap
            // included. Nothing checks that each start precedes its end.
            return (start1 < start2 ? start1 : start2, end1 > end2 ? end1 : end2);
        }
    }
}
