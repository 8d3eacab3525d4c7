/*
 * Moves one table partition version of the data cache through its states for a single fetched
 * partition, and returns the state it ends in. After checking its inputs, it keeps only the first
 * partition of the lazily fetched result set. MaintainTablePartitionVersion supplies the version,
 * and a column name mapping gives the facts column layout. The states are then handled in a fixed
 * order: 'S' is recovered or refused, 'I' moves to 'V', 'V' maintains the logical partition and
 * overall views and moves to 'P', 'P' seeds the facts table batch by batch and moves to 'R', 'L'
 * is refused, and 'R' is checked for expiry. Each step reads the state the step before it left, so
 * one call can pass through several states. When mayReplaceWithCachedData is set and the version
 * was already 'R' before these steps, the stored facts are read back from disk or the backing
 * database and returned through replacementPartitionData.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Access data using Data Cache.
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Returns tablePartitionVersion.State after all transitions of this call;
        /// replacementPartitionData stays null unless the replacement read at the end finds data.
        /// maxAgeDataMs feeds the expiry check of a ready version and is passed with most state
        /// changes, previousReadyTablePartitionVersion supplies the row count a fresh seed is
        /// compared with, and version is handed on to MaintainTablePartitionVersion unchanged.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private char MaintainTablePartitionVersionFactsOnePartition(
            GlobalState                 owner,
            ExecutionOptions            executionOptions,
            SqlExecutionStep            sqlExecutionStep,
            ObjectDefinition            objectDefinition,
            DatabaseColumnDefinitionCollection    resultFields,
            Lazy<YieldedResultSet>      fetchFullDataSet,
            bool                        mayReplaceWithCachedData,
            string                      sourceDataContainerId,
            string                      partitionCode,
            IDataProvider               dataSourceProvider,
            QueryObject                 originalQueryObject,
            long?                       maxAgeDataMs,
            decimal                     version,
            DcTablePartitionVersion     previousReadyTablePartitionVersion,
            string                      refreshOrigin,
            out PartitionData           replacementPartitionData)
        {
            // objectDefinition is checked first because the messages of the checks below, the
            // column mapping label and many traces format its full name.
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch028",
                    "Object definition is missing.");
            }

            // The Lazy wrapper itself is required, and its Value is read a few lines below on
            // every path, so the wrapped fetch always runs, even when the version turns out to be
            // 'R' already.
            if (fetchFullDataSet == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch392",
                    "Missing full fetched data set.");
            }

            // originalQueryObject and resultFields are only used by the replacement read at the
            // end, so they are required only when mayReplaceWithCachedData is set; with it false
            // both may be null.
            if (mayReplaceWithCachedData && originalQueryObject == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch029",
                    $"Query object is missing for '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.");
            }

            if (mayReplaceWithCachedData && resultFields == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch030",
                    $"Result fields are missing for '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.");
            }

            // The column list of the object as dataSourceProvider describes it; it drives the
            // column limit, the facts table layout and the column name mapping below.
            DatabaseColumnDefinitionCollection fieldsTable = GetObjectColumns(owner, executionOptions, sqlExecutionStep, objectDefinition, dataSourceProvider);

            int nrColumns = fieldsTable.Count;

            // More than 1000 columns are refused before any metadata is touched: with 1001 columns
            // the message is formatted with the provider name, 1000 and the full name, and the
            // hint with 1000 and 1001, while exactly 1000 passes.
            if (nrColumns > 1000)
            {
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgendch033",
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch033_user_message_par3").FormatSafe(ProviderName, 1000, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)),
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch033_hint_par2").FormatSafe(1000, nrColumns));
            }

            // The fingerprint of the source container and partition is written into every seeded
            // row and later handed to ValidateFingerprintAsync with the replacement data; an empty
            // result stops the call here, before any state changes.
            string sourcingFingerprint = DetermineFingerPrint(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, partitionCode, 30);

            if (string.IsNullOrEmpty(sourcingFingerprint))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch399",
                    $"The source fingerprint can not be determined for data container ID '{sourceDataContainerId}' and partition '{partitionCode}'.");
            }

            // Record which states this call passed through for the closing trace;
            // loadCacheOccurred is also read by the seeding rollback and by the expiry check of
            // the 'R' block.
            bool initialLoadOccurred    = false;
            bool loadCacheOccurred      = false;
            bool readyOccurred          = false;
            bool obsoletedAndDropped    = false;
            bool viewCreationOccurred   = false;
            bool preparedHasOccurred    = false;

            // Forces the lazy fetch. Lazy<T> caches its value, so the later read of
            // fetchFullDataSet.Value in the seeding step returns this same result set, including
            // the first partition whose rows PassThroughRows replaces below.
            YieldedResultSet filteredFetchFullDataSet = fetchFullDataSet.Value;

            PartitionData[] fetchedPartitions;

            // Only the first partition is kept: with three fetched partitions, Data[1] and Data[2]
            // are left out of the set given to MaintainTablePartitionVersion. An empty set, or a
            // null first entry, gives an empty partition array.
            if (filteredFetchFullDataSet.Data.Length > 0)
            {
                PartitionData firstPartition = filteredFetchFullDataSet.Data[0];

                if (firstPartition != null)
                {
                    // The first partition's Data is replaced in place, so the seeding step, which
                    // reads the same partition object, sees the rows as PassThroughRows returned
                    // them.
                    firstPartition.Data = PassThroughRows(firstPartition.Data);

                    fetchedPartitions = new[] { firstPartition };
                }
                else
                {
                    fetchedPartitions = new PartitionData[0];
                }
            }
            else
            {
                fetchedPartitions = new PartitionData[0];
            }

            // Shares Fields, page size and parallel partition count with the fetched set but
            // carries at most one partition; it goes to MaintainTablePartitionVersion and, when
            // the facts table turns out to be missing during the replacement read, to
            // EnsureFactsTableExists.
            YieldedResultSet resultSetWithOnePatitioon = new YieldedResultSet(owner, executionOptions, Manager, filteredFetchFullDataSet.PageSize, filteredFetchFullDataSet.MaximumNumberOfParallelPartitions)
            {
                Fields = filteredFetchFullDataSet.Fields,
                Data   = fetchedPartitions
            };

            // Gets the version to work on for this container, partition, object and version
            // number, and returns through out parameters the container, table and partition that
            // the view and seeding steps use; the table partition out value is discarded.
            DcTablePartitionVersion tablePartitionVersion = MaintainTablePartitionVersion(
                owner,
                executionOptions,
                sqlExecutionStep,
                sourceDataContainerId,
                dataSourceProvider,
                partitionCode,
                objectDefinition,
                version,
                resultSetWithOnePatitioon,
                null,
                null,
                refreshOrigin,
                true /* No locking is ok since no longer needed for view. */,
                out DcDataContainer dataContainer,
                out DcTable table,
                out DcPartition partition,
                out DcTablePartition _);

            DraritixTrace.WriteLine(owner, executionOptions, $"Maintain table partition version {tablePartitionVersion.Version:N0} in state '{tablePartitionVersion.State}' for data of '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' in partition '{partitionCode}' with {nrColumns:N0} columns, originating from data container '{sourceDataContainerId}'.", "itgendci115");

            // Builds the mapping from each source column name to the name its facts column
            // carries, for a label made of columns-partition- and the object's full name. The
            // facts fields, the storage positions of fetched values, the view column lists and the
            // filter names of the replacement query all go through it.
            var columnNameAnalyser = CreateObfuscatedColumnNames(
                owner,
                executionOptions,
                sqlExecutionStep,
                fieldsTable,
                "columns-partition-" + objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                30,
                "d"
            );

            // The facts fields are the source columns made non-nullable and renamed through the
            // mapping, combined with the table by BuildFactFields.
            EntityFieldCollection entityFieldCollection = BuildFactFields(
                owner,
                executionOptions,
                sqlExecutionStep,
                table,
                // Under the facts column names of the mapping above, as the rows are mapped to them below and the other
                // versions of this step build the facts table (35.cs, .TrickleLoading.cs).
                fieldsTable.Select(cf => cf.NotNullable(owner, executionOptions).Clone(owner, executionOptions, columnNameAnalyser.GetFromUnobfuscated(owner, executionOptions, cf.Name))));

            // With the audit columns of the facts table, whose values every batch below writes (AddInsertionParameterss), as
            // the repository's inserts ensure them (EnsureColumnsAndAddBoolParameter).
            EnsureMetadataColumns(owner, executionOptions, sqlExecutionStep, entityFieldCollection);
            // And the number of versions a row was copied across (not null, no default: AddStandardAuditColumns, .StandardAuditColumns.cs).
            entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, entityFieldCollection.Count, WantedFactSourcingDistanceColumnName(), "decimal", null));

            // Stays null unless the replacement read at the end finds data; a failed read is
            // caught there and leaves it null.
            replacementPartitionData = null;

            // A version found in 'S' has a seed in progress elsewhere, or one that stopped without
            // leaving 'S'. If its last change came from the same SQL user and host as this call
            // (ModifiedBy against TryGetSqlUser, ModifiedAt against TryGetHostName), it goes back
            // to 'P' at once. Otherwise it goes back to 'P' only when the seed start is more than
            // twelve hours old, and a younger seed from another user or host makes this call
            // throw.
            if (tablePartitionVersion.State == 'S')
            {
                // Seeding can't last longer than twelve hours.

                bool retryPossible =
                    !(tablePartitionVersion.ModifiedBy == TryGetSqlUser(owner, executionOptions, sqlExecutionStep) &&
                      tablePartitionVersion.ModifiedAt == TryGetHostName(owner, executionOptions, sqlExecutionStep));

                if (!retryPossible)
                {
                    string prevStateReason =
                        $"Reset the state to 'Prepared' since the last seed attempt came from the current user '{TryGetSqlUser(owner, executionOptions, sqlExecutionStep)}' and this device '{TryGetHostName(owner, executionOptions, sqlExecutionStep)}'.";
                    
                    DraritixTrace.WriteLine(owner, executionOptions, prevStateReason, "itgendci116");
                    
                    SetTablePartitionVersionState(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "itgendch211",
                        prevStateReason,
                        tablePartitionVersion,
                        'P',
                        maxAgeDataMs);
                }
                else
                {
                    // Example: with DateLastGotSeedingUtc thirteen hours ago, it lies before the
                    // cutoff of now minus twelve hours, so the version is reset to 'P'; with two
                    // hours ago the call throws itgendch021.
                    bool maxPeriodExceeded =
                        tablePartitionVersion.DateLastGotSeedingUtc < DateTime.UtcNow.AddHours(-12);

                    if (maxPeriodExceeded)
                    {
                        string prevStateReason =
                            $"Reset the state to 'Prepared' since the last seed attempt came from the current user '{TryGetSqlUser(owner, executionOptions, sqlExecutionStep)}' and this device '{TryGetHostName(owner, executionOptions, sqlExecutionStep)}'.";

                        DraritixTrace.WriteLine(owner, executionOptions, prevStateReason, "itgendci117");

                        SetTablePartitionVersionState(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "itgendch212",
                            prevStateReason,
                            tablePartitionVersion,
                            'P',
                            maxAgeDataMs);
                    }
                    else
                    {
                        // The message is formatted with the version label and the seed start date,
                        // and the hint with ModifiedBy, ModifiedAt and the twelve hours of the
                        // cutoff.
                        throw new DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgendch021",
                            Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch021_user_message_par2").FormatSafe(
                                tablePartitionVersion.Label,
                                tablePartitionVersion.DateLastGotSeedingUtc
                            ),
                            Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch021_hint_par3").FormatSafe(
                                tablePartitionVersion.ModifiedBy,
                                tablePartitionVersion.ModifiedAt,
                                12
                            ));
                    }
                }
            }

            // Taken after the 'S' recovery, so a version reset from 'S' counts as 'P' here. The
            // replacement read at the end needs this value to be 'R', which means no seeding
            // happened in this call.
            char previousState = tablePartitionVersion.State;

            // A new version in 'I' moves straight to 'V' with no message stored; the next block
            // then maintains its views.
            if (tablePartitionVersion.State == 'I')
            {
                initialLoadOccurred = true;

                SetTablePartitionVersionState(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgendch213",
                    null,
                    tablePartitionVersion,
                    'V',
                    maxAgeDataMs);
            }

            // Runs whatever the state, before views are built and before seeding, with the facts
            // layout that already holds the audit and sourcing distance columns added above.
            CheckFactsTable(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFieldCollection /* Table definition */);

            // In 'V' the logical views are maintained when the license allows; licensed or not,
            // the version leaves this block in 'P'.
            if (tablePartitionVersion.State == 'V')
            {
                if (SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
                {
                    // Maps each view column name to the facts column that fills it; these come
                    // last in both views' select lists, and each is used only when the facts table
                    // already has that column.
                    Dictionary<string, string> metaFields = new Dictionary<string, string>
                    {
                        { "dc$date_created", GetDateCreatedColumnName(owner, executionOptions) },
                        { "dc$created_by", GetCreatedByColumnName(owner, executionOptions) },
                        { "dc$created_at", GetCreatedAtColumnName(owner, executionOptions) },
                        { "dc$session_created", GetSessionCreatedColumnName(owner, executionOptions) },
                        { "dc$transaction_created", GetTransactionCreatedColumnName(owner, executionOptions) },
                        { "dc$date_modified", GetDateModifiedColumnName(owner, executionOptions) },
                        { "dc$modified_by", GetModifiedByColumnName(owner, executionOptions) },
                        { "dc$modified_at", GetModifiedAtColumnName(owner, executionOptions) },
                        { "dc$session_modified", GetSessionModifiedColumnName(owner, executionOptions) },
                        { "dc$transaction_modified", GetTransactionModifiedColumnName(owner, executionOptions) },
                        { "dc$orig_system_group", GetOrigSystemGroupColumnName(owner, executionOptions) },
                        { "dc$orig_system_reference", GetOrigSystemReferenceColumnName(owner, executionOptions) },
                        { "dc$sourcing_date", WantedFactSourcingDateColumnName() },
                        { "dc$sourcing_distance", WantedFactSourcingDistanceColumnName() }
                    };

                    // Item1 is a facts column or a raw SQL expression, Item2 tells whether Item1
                    // is a facts column, and Item3 whether it gets the facts table alias.
                    // dc$partition reads ptn.name from the joined partitions table,
                    // dc$data_container_id is the container name as a SQL literal, and dc$program
                    // is emitted as an expression: unprefixed, unescaped and without the check
                    // against the table's columns.
                    Dictionary<string, Tuple<string, bool, bool>> metaHistoryFields
                        = new Dictionary<string, Tuple<string, bool, bool>>
                        {
                            { "dc$id", new Tuple<string, bool, bool>(WantedFactDcIdColumnName(), true, true) },
                            { "dc$partition", new Tuple<string, bool, bool>("ptn.name", false, false) },
                            { "dc$tpn_id", new Tuple<string, bool, bool>(WantedFactDcTpnColumnName(), true, true) },
                            { "dc$ptn_id", new Tuple<string, bool, bool>(WantedFactDcPtnColumnName(), true, true) },
                            { "dc$data_container_id", new Tuple<string, bool, bool>(BackingDatabaseProvider.ValueAsSqlValue(owner, executionOptions, tablePartitionVersion.GetTablePartition().Table.DataContainer.Name, "varchar2"), false, false) },
                            { "dc$program", new Tuple<string, bool, bool>(GetCreatedAtColumnName(owner, executionOptions), false, false) },
                            { "dc$fingerprint", new Tuple<string, bool, bool>(WantedFactDcFingerprintColumnName(), true, true) }
                        };

                    // The partition view is built only when the table's flag is 'Y'; any other
                    // value only traces and goes on to the overall view.
                    if (table.LogicalViewPartitionActiveFlag == 'Y')
                    {
                        var maintainedObjects = new List<DcEventLog>();

                        // startTime is taken before the consistency checks, so the event of this
                        // view records when its maintenance began.
                        DateTime startTime = DateTime.UtcNow;

                        // The consistency checks run under the cache read lock. Container, table
                        // and partition are checked with containerLock held, nested as
                        // containerLock then tableLock and containerLock then partitionLock, while
                        // the version is checked under tablePartitionVersionLock alone.
                        cacheLock.EnterReadLock();

                        try
                        {
                            // Check consistency when multiple metadata changer have run concurrently.

                            tablePartitionVersion.GetTablePartition().Partition.DataContainer.CheckConsistency(owner, executionOptions);

                            maintainedObjects.AddRange(maintainedObjects);

                            lock (containerLock)
                            {
                                lock (tableLock)
                                {
                                    tablePartitionVersion.GetTablePartition().Table.CheckConsistency(owner, executionOptions);

                                    maintainedObjects.AddRange(maintainedObjects);
                                }

                                lock (partitionLock)
                                {
                                    tablePartitionVersion.GetTablePartition().Partition.CheckConsistency(owner, executionOptions);

                                    maintainedObjects.AddRange(maintainedObjects);
                                }
                            }

                            lock (tablePartitionVersionLock)
                            {
                                tablePartitionVersion.CheckConsistency(owner, executionOptions);

                                maintainedObjects.AddRange(maintainedObjects);
                            }
                        }
                        finally
                        {
                            // The read lock is released in finally, so a failing consistency check
                            // does not leave it held.
                            cacheLock.ExitReadLock();
                        }

                        // rowIdSequenceName serves as the SQL alias of the facts table in the
                        // view, built from the version's Id: for Id 42 it is t42, and its length
                        // is 3.
                        string rowIdSequenceName       = $"t{tablePartitionVersion.Id}";
                        int    rowIdSequenceNameLength = rowIdSequenceName.Length;

                        // Collects the select list, one column per line; viewFirstField decides
                        // whether a line opens with select or with a comma.
                        var viewColumns = new StringBuilder(512);

                        bool viewFirstField = true;

                        // The actual columns of the facts table in the database; a source or audit
                        // column the table does not hold yet is left out, since a view referring
                        // to a missing column could not be created.
                        HashSet<string> columnNamesInTable = GetFieldsInTable(owner, executionOptions, sqlExecutionStep, table.FactsTableName, true);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Facts table '{table.FactsTableName}' has {columnNamesInTable.Count:N0} columns.",
                            "itgendci118"
                            );

                        // The width every column reference is padded to, so the as clauses line
                        // up: with an identifier limit of 128 characters it is 128 + 1 + 12 = 141.
                        int maxFieldNameLength =
                            BackingDatabaseProvider.GetSqlIdentifierMaximumLength(owner, executionOptions) + ".".Length + 12;

                        // Select list order: history fields first, then each mapped source column,
                        // then the audit fields; Concat keeps this order, and within each group
                        // the dictionary's enumeration order applies.
                        foreach (var columnPair in
                                 metaHistoryFields.Select(kvp =>
                                      new
                                      {
                                          factFieldName    = kvp.Value.Item1,
                                          logFieldName     = kvp.Key,
                                          isFactField      = kvp.Value.Item2,
                                          isExpression     = !kvp.Value.Item2,
                                          prefixWithAlias  = kvp.Value.Item3
                                      })
                                      .Concat(
                                          columnNameAnalyser
                                              .ToDictionaryUnobfuscatedAsKey(owner, executionOptions)
                                              .Select(kvp =>
                                                  new
                                                  {
                                                      factFieldName   = kvp.Value,
                                                      logFieldName    = kvp.Key,
                                                      isFactField     = true,
                                                      isExpression    = false,
                                                      prefixWithAlias = true
                                                  })
                                          )
                                      .Concat(
                                          metaFields.Select(kvp =>
                                              new
                                              {
                                                  factFieldName   = kvp.Value,
                                                  logFieldName    = kvp.Key,
                                                  isFactField     = true,
                                                  isExpression    = false,
                                                  prefixWithAlias = true
                                              })
                                          )
                        )
                        {
                            // Expressions get no column name, so the escaping below writes them
                            // out as given.
                            string factFieldUnescapedName = columnPair.isFactField
                                    ? columnPair.factFieldName
                                    : null;

                            // The view column name is derived from the key (a dc$ name or the
                            // source column's own name); an empty result is refused below, but
                            // only for columns that make it into the view.
                            string logFieldUnescapedName = MapFactsColumnNameToUnescapedViewColumnName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                columnPair.logFieldName);

                            // Expressions always go in; facts columns only when columnNamesInTable
                            // holds their name exactly as given, without the standardizing the
                            // overall view applies.
                            if (columnPair.isExpression ||
                                (columnPair.isFactField &&
                                columnNamesInTable.Contains(factFieldUnescapedName)))
                            {
                                // Check and maintain table definition specific view columns.

                                if (viewFirstField)
                                {
                                    // Both openings are seven characters long, select plus a space
                                    // and a comma plus six spaces, so the column names line up
                                    // under each other.
                                    viewColumns.Append("select ");
                                    viewFirstField = false;
                                }
                                else
                                {
                                    viewColumns.Append(",      ");
                                }

                                int fieldLength;

                                // An alias prefix counts toward the width, so the line stays at
                                // maxFieldNameLength: with alias t42 the name after t42. is padded
                                // to 141 - 4 = 137 characters.
                                if (columnPair.prefixWithAlias)
                                {
                                    viewColumns.Append(rowIdSequenceName);
                                    viewColumns.Append(".");
                                    fieldLength = rowIdSequenceNameLength + ".".Length;
                                }
                                else
                                {
                                    fieldLength = 0;
                                }

                                // Facts columns are escaped as identifiers with both flags false;
                                // expressions such as ptn.name and the quoted container name pass
                                // as written.
                                string escapedFieldName =
                                    string.IsNullOrEmpty(factFieldUnescapedName)
                                        ? columnPair.factFieldName
                                        : BackingDatabaseProvider.GetEscapedIdentifier(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            factFieldUnescapedName,
                                            false,
                                            false
                                        );

                                // PadRight never shortens, so a reference longer than the width
                                // only pushes its as clause further right.
                                viewColumns.Append(
                                    escapedFieldName.PadRight(
                                        maxFieldNameLength - fieldLength
                                    )
                                );

                                if (string.IsNullOrEmpty(logFieldUnescapedName))
                                {
                                    throw new DraritixSystemException(
                                        owner,
                                        executionOptions,
                                        "itgendch406",
                                        $"The name of the logical partition view column could not be determined for the column '{columnPair.logFieldName}' in facts table '{table.FactsTableName}' of table '{table.FullQualifiedName}'."
                                    );
                                }

                                // The view column name is escaped with the first flag true, unlike
                                // the facts column, and ends its own line.
                                viewColumns.Append(" as ");

                                viewColumns.AppendLine(
                                    BackingDatabaseProvider.GetEscapedIdentifier(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        logFieldUnescapedName,
                                        true,
                                        false)
                                );
                            }
                        }

                        // The select list ends with a line break after its last column; the header
                        // comment and from clause follow directly.
                        string sqlViewColumns = viewColumns.ToString();

                        // Create view when possible, i.e. data container and partition codes in -their postfix-.

                        string viewName;

                        // A view code of DEFAULT adds nothing between prefix and postfix: with
                        // prefix v_, code EU and postfix _x the name is v_EU_x, and for DEFAULT it
                        // is v__x.
                        if (partition.ViewCode == @"DEFAULT")
                        {
                            viewName = table.LogicalViewPartitionViewNamePrefix +
                                       table.LogicalViewPartitionViewNamePostfix;
                        }
                        else
                        {
                            viewName = table.LogicalViewPartitionViewNamePrefix +
                                       partition.ViewCode +
                                       table.LogicalViewPartitionViewNamePostfix;
                        }

                        // The composed name then goes through DetermineViewRealName, and that
                        // result is used in the SQL header, the event log and
                        // LogicalPartitionViewName.
                        viewName = DetermineViewRealName(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            viewName);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Maintain logical partition view '{viewName}' on source table '{table.FullQualifiedName}' for table partition version ID {tablePartitionVersion.Id:N0}: {tablePartitionVersion.Label}.",
                            "itgendci119");

                        // Stored as DateLogicalPartitionViewLastGotCreatedUtc only when the view
                        // is rebuilt below.
                        var dateMetadataView = DateTime.UtcNow;

                        string escapedTableName =
                            BackingDatabaseProvider.GetEscapedIdentifier(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                table.FactsTableName,
                                true,
                                false
                            );

                        string escapedTablePartitionVersionTableName =
                            BackingDatabaseProvider.GetEscapedIdentifier(
                                owner, executionOptions,
                                sqlExecutionStep,
                                GetTablePartitionVersionsTableName(),
                                true,
                                false
                            );

                        string escapedTablePartitionTableName =
                            BackingDatabaseProvider.GetEscapedIdentifier(
                                owner, executionOptions,
                                sqlExecutionStep,
                                GetTablePartitionsTableName(),
                                true,
                                false
                            );

                        // Holds the partition's Id, not the table partition's; both the ptn join
                        // and the facts partition column are matched against it.
                        decimal tablePartitionIdMatch =
                            tablePartitionVersion.GetTablePartition().Partition.Id;

                        // The view text is the select list, a header comment with table, partition
                        // and container ids and names, then the joins. Because the header is part
                        // of the text, a rename of the table, partition or container changes the
                        // checksum below and so causes a rebuild.
                        var logicalPartitionViewSqlBuilder =
                            new StringBuilder(1024);

                        logicalPartitionViewSqlBuilder.Append(sqlViewColumns);

                        logicalPartitionViewSqlBuilder.AppendLine(
                            "/*");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $" * Partition specific view '{viewName}'.");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $" * Maintained by {ProviderName} Logical View.");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            " * Do not manually alter or drop.");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            " *");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $" * Table ID:         {table.Id}");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $" * Call Safe Name:   {table.FullQualifiedName}");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $" * Partition ID:     {partition.Id}");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $" * Partition Name:   {partition.Name}");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $" * Data Container:   {dataContainer.Name}");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            " *");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            " * (C) Northwind Labs, the Netherlands (https://northwind.example)");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            " */");
                        // The view shows the facts rows of this partition whose version row is
                        // active and belongs to this table and partition.
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $"from   {escapedTableName} {rowIdSequenceName}");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $"join   {escapedTablePartitionVersionTableName} tpn");
                        // The partitions table is joined on the constant partition Id, so ptn.name
                        // in the view always names this partition.
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $"on     tpn.id          = {rowIdSequenceName}.{WantedFactDcTpnColumnName()}");
                        // Interpolating the char 'Y' between the quotes yields the SQL literal
                        // 'Y'.
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $"and    tpn.active_flag = '{'Y'}'");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $"join   {escapedTablePartitionTableName} ptn");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $"on     ptn.id          = {tablePartitionIdMatch}");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $"where  {rowIdSequenceName}.{WantedFactDcPtnColumnName()} = {tablePartitionIdMatch}");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $"and    tpn.tbe_id      = {table.Id}");
                        logicalPartitionViewSqlBuilder.AppendLine(
                            $"and    tpn.ptn_id      = {partition.Id}");
                        logicalPartitionViewSqlBuilder.AppendLine();

                        string logicalPartitionViewSql = logicalPartitionViewSqlBuilder.ToString();

                        // The lowercase checksum of the whole view text; the view is rebuilt only
                        // when it differs from LogicalPartitionViewMd5 stored on the table
                        // partition.
                        string logicalPartitionViewChecksum =
                            Encryption.DetermineChecksum(
                                owner,
                                executionOptions,
                                logicalPartitionViewSql)
                                .ToLower();

                        DcEventLog partitionViewEvent;

                        // Checked twice, first without a lock and again inside it, so when several
                        // calls race, only the first to take the lock rebuilds and the others log
                        // itgendch276. The lock object is the stored checksum string, or the
                        // interned new checksum when none is stored, so racing calls share it when
                        // they see the same string instance.
                        if (tablePartitionVersion.GetTablePartition().LogicalPartitionViewMd5 != logicalPartitionViewChecksum)
                        {
                            var syncRoot = tablePartitionVersion.GetTablePartition().LogicalPartitionViewMd5 ??
                                           string.Intern(logicalPartitionViewChecksum);

                            lock (syncRoot)
                            {
                                if (tablePartitionVersion.GetTablePartition().LogicalPartitionViewMd5 != logicalPartitionViewChecksum)
                                {
                                    // The checksum is stored before MaintainView runs, so a call
                                    // that enters the lock after this point finds it equal and
                                    // does not rebuild.
                                    tablePartitionVersion.GetTablePartition().LogicalPartitionViewMd5 =
                                        logicalPartitionViewChecksum;

                                    tablePartitionVersion.GetTablePartition().LogicalPartitionViewName = viewName;

                                    BackingDatabaseProvider.MaintainView(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        viewName,
                                        logicalPartitionViewSql,
                                        true,
                                        out _);

                                    IncreaseStatistic(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        "count-backing-maintain-logical-partition-view",
                                        1L);

                                    // The creation time goes on the version, while the checksum
                                    // and view name went on its table partition.
                                    tablePartitionVersion
                                        .DateLogicalPartitionViewLastGotCreatedUtc =
                                        dateMetadataView;

                                    // The event records the container id (DcrId), the table,
                                    // version, table partition and partition ids, the start time,
                                    // the view name and the version label.
                                    partitionViewEvent = new DcEventLog(
                                        owner,
                                        executionOptions,
                                        "itgendch039",
                                        "Created table partition version view '" + viewName + "'",
                                        partition.DcrId,
                                        table.Id,
                                        tablePartitionVersion.Id,
                                        tablePartitionVersion.GetTablePartition().Id,
                                        partition.Id,
                                        startTime,
                                        viewName,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        tablePartitionVersion.Label
                                    );

                                    // Only after a rebuild is the table partition, with its new
                                    // checksum and view name, passed to UpdateTablePartitionView.
                                    UpdateTablePartitionView(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        "itgendch462",
                                        tablePartitionVersion.GetTablePartition());
                                }
                                else
                                {
                                    // Another call stored the same checksum between the first
                                    // check and taking the lock.
                                    partitionViewEvent = new DcEventLog(
                                        owner,
                                        executionOptions,
                                        "itgendch276",
                                        "No maintenance necessary on table partition version view '" + viewName + "'",
                                        partition.DcrId,
                                        table.Id,
                                        tablePartitionVersion.Id,
                                        tablePartitionVersion.GetTablePartition().Id,
                                        partition.Id,
                                        startTime,
                                        viewName,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        tablePartitionVersion.Label
                                    );
                                }
                            }
                        }
                        else
                        {
                            // The stored checksum already matched before locking; itgendch255
                            // tells this case apart from the one decided inside the lock
                            // (itgendch276).
                            partitionViewEvent = new DcEventLog(
                                owner,
                                executionOptions,
                                "itgendch255",
                                "No maintenance necessary on table partition version view '" + viewName + "'",
                                partition.DcrId,
                                table.Id,
                                tablePartitionVersion.Id,
                                tablePartitionVersion.GetTablePartition().Id,
                                tablePartitionVersion.GetTablePartition().Partition.Id,
                                startTime,
                                viewName,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                tablePartitionVersion.Label
                                );
                        }

                        // Exactly one of the three events is registered, whichever path was taken.
                        RegisterEventLog(owner, executionOptions, sqlExecutionStep, partitionViewEvent, false);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"No partition-specific view requested on table '{table.FullQualifiedName}' when updating facts table '{table.FactsTableName}'.",
                            "itgendci120");
                    }

                    // Overall view per table.

                    if (table.LogicalViewOverallActiveFlag == 'Y')
                    {
                        // The overall view covers the active versions of every partition of the
                        // table; it is handled apart from the partition view, with its own
                        // startTime.
                        var startTime = DateTime.UtcNow;

                        // An empty result leaves the overall view alone and only traces, without
                        // failing the call.
                        string viewName = DetermineViewRealName(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            table.LogicalViewOverallViewName);

                        if (!string.IsNullOrEmpty(viewName))
                        {
                            // The locks are held only to count the versions of all table
                            // partitions for the trace.
                            lock (containerLock)
                            {
                                lock (tablePartitionVersionLock)
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"Maintain logical view '{viewName}' across all {table.TablePartitions.Sum(tp => tp.TablePartitionVersions.Count):N0} table partition versions.",
                                        "itgendci121");
                                }
                            }

                            // The alias is built from the table's Id instead of the version's, for
                            // example t7 for table 7, as this view spans all versions.
                            string                                rowIdSequenceName       = $"t{table.Id}";
                            int                                   rowIdSequenceNameLength = rowIdSequenceName.Length;
                            StringBuilder                         selectColumns           = new StringBuilder(512);
                            bool                                  selectionFirstField     = true;

                            // If GetFieldsInTable returns null, an empty set takes its place, so
                            // only the expression columns dc$partition, dc$data_container_id and
                            // dc$program are selected.
                            HashSet<string> columnNamesInTable = GetFieldsInTable(owner, executionOptions, sqlExecutionStep, table.FactsTableName, true) ?? new HashSet<string>();

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Facts table '{table.FactsTableName}' has {columnNamesInTable.Count:N0} columns.",
                                "itgendci122");

                            int maxFieldNameLength = BackingDatabaseProvider.GetSqlIdentifierMaximumLength(owner, executionOptions) + ".".Length + 12;

                            // The same three groups in the same order as the partition view's
                            // select list.
                            var allColumns = metaHistoryFields.Select(kvp => new
                                {
                                    factFieldName   = kvp.Value.Item1,
                                    logFieldName    = kvp.Key,
                                    isFactField     = kvp.Value.Item2,
                                    isExpression    = !kvp.Value.Item2,
                                    prefixWithAlias = kvp.Value.Item3
                                })
                                .Concat(columnNameAnalyser.ToDictionaryUnobfuscatedAsKey(owner, executionOptions).Select(kvp => new
                                    {
                                        factFieldName   = kvp.Value,
                                        logFieldName    = kvp.Key,
                                        isFactField     = true,
                                        isExpression    = false,
                                        prefixWithAlias = true
                                    })
                                    )
                                .Concat(
                                    metaFields.Select(kvp => new
                                        {
                                            factFieldName   = kvp.Value,
                                            logFieldName    = kvp.Key,
                                            isFactField     = true,
                                            isExpression    = false,
                                            prefixWithAlias = true
                                        })
                                    );

                            foreach (var columnPair in allColumns)
                            {
                                // Facts column names are standardized by GetStandardizedIdentifier
                                // before the lookup in columnNamesInTable and before escaping.
                                string factFieldUnescapedName = columnPair.isFactField
                                    ? BackingDatabaseProvider.GetStandardizedIdentifier(
                                        owner,
                                        executionOptions,
                                        columnPair.factFieldName,
                                        true)
                                    : null;

                                string logFieldUnescapedName = MapFactsColumnNameToUnescapedViewColumnName(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    columnPair.logFieldName);

                                if (columnPair.isExpression ||
                                    (columnPair.isFactField &&
                                    columnNamesInTable.Contains(factFieldUnescapedName)))
                                {
                                    // Check and maintain table definition specific view columns.

                                    if (selectionFirstField)
                                    {
                                        selectColumns.Append("select ");

                                        selectionFirstField = false;
                                    }
                                    else
                                    {
                                        selectColumns.Append(",      ");
                                    }

                                    int fieldLength;

                                    if (columnPair.prefixWithAlias)
                                    {
                                        selectColumns.Append(rowIdSequenceName);
                                        selectColumns.Append(".");
                                        fieldLength = rowIdSequenceNameLength + ".".Length;
                                    }
                                    else
                                    {
                                        fieldLength = 0;
                                    }

                                    string refFieldName =
                                        string.IsNullOrEmpty(factFieldUnescapedName)
                                        ? columnPair.factFieldName
                                        : BackingDatabaseProvider.GetEscapedIdentifier(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            factFieldUnescapedName,
                                            false,
                                            false);

                                    selectColumns.Append(refFieldName.PadRight(maxFieldNameLength - fieldLength));

                                    if (string.IsNullOrEmpty(logFieldUnescapedName))
                                    {
                                        throw new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            "itgendch407",
                                            $"The name of the logical overall view column could not be determined for the column '{columnPair.logFieldName}' in facts table '{table.FactsTableName}' of table '{table.FullQualifiedName}'.");
                                    }

                                    selectColumns.Append(" as ");

                                    selectColumns.AppendLine(
                                        BackingDatabaseProvider.GetEscapedIdentifier(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            logFieldUnescapedName,
                                            true,
                                            false
                                        )
                                    );
                                }
                            }

                            string viewSqlColumns = selectColumns.ToString();

                            var dateMetadataView = DateTime.UtcNow;

                            string escapedTableName =
                                BackingDatabaseProvider.GetEscapedIdentifier(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    table.FactsTableName,
                                    true,
                                    false
                                );

                            string escapedTablePartitionVersionTableName =
                                BackingDatabaseProvider.GetEscapedIdentifier(
                                    owner, executionOptions,
                                    sqlExecutionStep,
                                    GetTablePartitionVersionsTableName(),
                                    true,
                                    false
                                );

                            string escapedTablePartitionTableName =
                                BackingDatabaseProvider.GetEscapedIdentifier(
                                    owner, executionOptions,
                                    sqlExecutionStep,
                                    GetTablePartitionsTableName(),
                                    true,
                                    false
                                );

                            // The overall view starts from the version table: each active version
                            // of this table is joined to its facts rows through the version
                            // column, and to its own partition through tpn.ptn_id, so dc$partition
                            // names each row's partition.
                            var logicalOverallViewSqlBuilder =
                                new StringBuilder(1024);

                            logicalOverallViewSqlBuilder.Append(viewSqlColumns);

                            logicalOverallViewSqlBuilder.AppendLine(
                                "/*");
                            logicalOverallViewSqlBuilder.AppendLine(
                                $" * Overall view for the table '{table.FullQualifiedName}'.");
                            logicalOverallViewSqlBuilder.AppendLine(
                                $" * Maintained by {ProviderName} Logical View.");
                            logicalOverallViewSqlBuilder.AppendLine(
                                " * Do not manually alter or drop.");
                            logicalOverallViewSqlBuilder.AppendLine(
                                " *");
                            logicalOverallViewSqlBuilder.AppendLine(
                                $" * Table ID:         {table.Id}");
                            logicalOverallViewSqlBuilder.AppendLine(
                                $" * Call Safe Name:   {table.FullQualifiedName}");
                            logicalOverallViewSqlBuilder.AppendLine(
                                " *");
                            logicalOverallViewSqlBuilder.AppendLine(
                                " * (C) Northwind Labs, the Netherlands (https://northwind.example)");
                            logicalOverallViewSqlBuilder.AppendLine(
                                " */");
                            logicalOverallViewSqlBuilder.AppendLine(
                                $"from   {escapedTablePartitionVersionTableName} tpn");
                            logicalOverallViewSqlBuilder.AppendLine(
                                $"join   {escapedTableName} {rowIdSequenceName}");
                            logicalOverallViewSqlBuilder.AppendLine(
                                $"on     {rowIdSequenceName}.{WantedFactDcTpnColumnName()} = tpn.id");
                            logicalOverallViewSqlBuilder.AppendLine(
                                $"join   {escapedTablePartitionTableName} ptn");
                            logicalOverallViewSqlBuilder.AppendLine(
                                "on     ptn.id = tpn.ptn_id");
                            logicalOverallViewSqlBuilder.AppendLine(
                                $"where  tpn.active_flag = '{'Y'}'");
                            logicalOverallViewSqlBuilder.AppendLine(
                                $"and    tpn.tbe_id      = {table.Id}");
                            logicalOverallViewSqlBuilder.AppendLine();

                            string logicalOverallViewSql = logicalOverallViewSqlBuilder.ToString();

                            string logicalOverallViewChecksum =
                                Encryption.DetermineChecksum(
                                        owner,
                                        executionOptions,
                                        logicalOverallViewSql)
                                    .ToLower();

                            DcEventLog overallViewEvent;

                            // Same double-checked rebuild as for the partition view, keyed on
                            // table.LogicalOverallViewMd5; a rebuild stores the checksum and date
                            // on the table and passes it to UpdateTable.
                            if (logicalOverallViewChecksum != table.LogicalOverallViewMd5)
                            {
                                var syncRoot = table.LogicalOverallViewMd5 ??
                                               string.Intern(logicalOverallViewChecksum);

                                lock (syncRoot)
                                {
                                    if (logicalOverallViewChecksum !=
                                        table.LogicalOverallViewMd5)
                                    {
                                        table.LogicalOverallViewMd5 =
                                            logicalOverallViewChecksum;

                                        BackingDatabaseProvider.MaintainView(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            viewName,
                                            logicalOverallViewSql,
                                            true,
                                            out _);

                                        IncreaseStatistic(
                                            owner, executionOptions,
                                            sqlExecutionStep,
                                            "count-backing-maintain-logical-overall-view",
                                            1L);

                                        table.DateLogicalViewLastGotCreatedUtc =
                                            dateMetadataView;

                                        // The overall view's events also carry the labels of
                                        // container, table, version, table partition and
                                        // partition, which the partition view's events leave null.
                                        overallViewEvent = new DcEventLog(
                                            owner,
                                            executionOptions,
                                            "itgendch040",
                                            $"Created overall view '{viewName}'",
                                            partition.DcrId,
                                            table.Id,
                                            tablePartitionVersion.Id,
                                            tablePartitionVersion.GetTablePartition().Id,
                                            partition.Id,
                                            startTime,
                                            viewName,
                                            null,
                                            null,
                                            null,
                                            null,
                                            tablePartitionVersion.GetTablePartition().Table.DataContainer.Label,
                                            tablePartitionVersion.GetTablePartition().Table.Label,
                                            tablePartitionVersion.Label,
                                            tablePartitionVersion.GetTablePartition().Label,
                                            tablePartitionVersion.GetTablePartition().Partition.Label
                                        );

                                        UpdateTable(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            "itgendch259",
                                            table);
                                    }
                                    else
                                    {
                                        overallViewEvent = new DcEventLog(
                                            owner,
                                            executionOptions,
                                            "itgendch275",
                                            $"No maintenance needed of overall view '{viewName}'",
                                            partition.DcrId,
                                            table.Id,
                                            tablePartitionVersion.Id,
                                            tablePartitionVersion.GetTablePartition().Id,
                                            partition.Id,
                                            startTime,
                                            viewName,
                                            null,
                                            null,
                                            null,
                                            null,
                                            tablePartitionVersion.GetTablePartition().Table.DataContainer.Label,
                                            tablePartitionVersion.GetTablePartition().Table.Label,
                                            tablePartitionVersion.Label,
                                            tablePartitionVersion.GetTablePartition().Label,
                                            tablePartitionVersion.GetTablePartition().Partition.Label
                                        );
                                    }
                                }
                            }
                            else
                            {
                                overallViewEvent = new DcEventLog(
                                    owner,
                                    executionOptions,
                                    "itgendch256",
                                    $"No maintenance needed of overall view '{viewName}'",
                                    partition.DcrId,
                                    table.Id,
                                    tablePartitionVersion.Id,
                                    tablePartitionVersion.GetTablePartition().Id,
                                    partition.Id,
                                    startTime,
                                    viewName,
                                    null,
                                    null,
                                    null,
                                    null,
                                    tablePartitionVersion.GetTablePartition().Table.DataContainer.Label,
                                    tablePartitionVersion.GetTablePartition().Table.Label,
                                    tablePartitionVersion.Label,
                                    tablePartitionVersion.GetTablePartition().Label,
                                    tablePartitionVersion.GetTablePartition().Partition.Label);
                            }

                            RegisterEventLog(owner, executionOptions, sqlExecutionStep, overallViewEvent, false);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"The overall view for table '{table.FullQualifiedName}' could not be created: no view name defined.",
                                "itgendci123");
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"No overall view requested on table '{table.FullQualifiedName}' when updating facts table '{table.FactsTableName}'.",
                            "itgendci124");
                    }

                    // The move to 'P' stores no message; the licensed and unlicensed paths end in
                    // the same state.
                    string updatedViewNameProgressIfAny = null;

                    SetTablePartitionVersionState(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "itgendch215",
                        updatedViewNameProgressIfAny,
                        tablePartitionVersion,
                        'P',
                        maxAgeDataMs);

                }
                else
                {
                    // Without the license no view is touched, but the version still moves to 'P',
                    // so the seeding block below runs in this same call.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "No action on logical views. Data Cache logical view maintenance is not licensed.",
                        "itgendci125");

                    string updatedViewNameProgressIfAny = null;

                    SetTablePartitionVersionState(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "itgendch410",
                        updatedViewNameProgressIfAny,
                        tablePartitionVersion,
                        'P',
                        maxAgeDataMs);
                }

                // Set whenever the version was in 'V', whether or not views were actually built.
                viewCreationOccurred = true;
            }

            // Seeding: the version is put in 'S' first, so another call reading it meanwhile goes
            // through the 'S' recovery at the top instead of seeding too. On success it ends in
            // 'R' with row counts and storage flags set; on failure the catch below leaves it in
            // 'O' or reverts it to 'I'.
            if (tablePartitionVersion.State == 'P')
            {
                preparedHasOccurred = true;

                string seedMessage = $"Seed facts table '{table.FactsTableName}' for table '{table.Label}'.";

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    seedMessage,
                    "itgendci126");

                // itgendch214 stores the seed message with the change to 'S'.
                SetTablePartitionVersionState(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgendch214",
                    seedMessage,
                    tablePartitionVersion,
                    'S',
                    maxAgeDataMs);

                try
                {
                    // The storage options are read once here; the flags stored on the version at
                    // the end use these values.
                    bool     diskCachingRequested        = BetaStoreFactsOnDisk;
                    bool     indexEncryptionUsed         = BetaEncryptFactsOnDisk;
                    bool     compressionUsedForDataCache = BetaCompressFactsOnDisk;

                    string relativeCompleteFileName;

                    // With disk storage the cache file is CacheFolderName, then the partition name
                    // (default when empty), then EnvironmentId, then the version's cache file
                    // name; without it the path stays null and is stored that way on the version.
                    if (BetaStoreFactsOnDisk)
                    {
                        string basePath =
                            string.IsNullOrEmpty(PartitionName())
                                ? "default"
                                : PartitionName();

                        relativeCompleteFileName =
                            Path.Combine(
                                CacheFolderName,
                                basePath,
                                EnvironmentId,
                                tablePartitionVersion.GetCacheFileName(owner, executionOptions));
                    }
                    else
                    {
                        relativeCompleteFileName = null;
                    }

                    DcTable tableOfVersion = tablePartitionVersion.GetTablePartition().Table;

                    // Removes facts rows already stored for this version before loading, so a
                    // retry after a seed that was reverted to 'I' does not add the same rows
                    // twice.
                    long numberDeletedRows = DeleteFactsTablePartitionVersions(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        tableOfVersion.FactsTableName,
                        new HashSet<DcTablePartitionVersion> { tablePartitionVersion },
                        tableOfVersion,
                        false,
                        false,
                        "maintain",
                        null);

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Pre-load clean of facts in '{tableOfVersion.FactsTableName}' for table partition version ID #{tablePartitionVersion.Id} (version {tablePartitionVersion.Version}) deleted {numberDeletedRows:N0} rows.",
                        "itgendci127");

                    // The itgendch617 event is only logged when rows were actually removed.
                    if (numberDeletedRows > 0)
                    {
                        DcEventLog dbeDataSeeded = new DcEventLog(
                            owner,
                            executionOptions,
                            "itgendch617",
                            Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch617_user_message_par3").FormatSafe(tablePartitionVersion.Id, tablePartitionVersion.GetTablePartition().Table.FactsTableName, numberDeletedRows),
                            tablePartitionVersion.GetTablePartition().Table.DcrId,
                            tablePartitionVersion.GetTablePartition().Table.Id,
                            tablePartitionVersion.Id,
                            tablePartitionVersion.GetTablePartition().Id,
                            tablePartitionVersion.GetTablePartition().Partition.Id,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            tablePartitionVersion.Label
                        );

                        RegisterEventLog(owner, executionOptions, sqlExecutionStep, dbeDataSeeded, false);
                    }

                    // The same cached result set as before, so the first partition carries the
                    // rows PassThroughRows produced. No partitions, or a null first entry, stops
                    // the seed with itgendch020, which the catch below answers with a revert to
                    // 'I'.
                    YieldedResultSet filteredFetchFullDataSetOn1P = fetchFullDataSet.Value;

                    PartitionData partitionDataOn1P = filteredFetchFullDataSetOn1P.Data.FirstOrDefault();

                    if (partitionDataOn1P == null)
                    {
                        var partitionMissingException = new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendch020",
                            $"Could not retrieve data set for partition '{partitionCode}' of '{table.FullQualifiedName}'.");

                        partitionMissingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", partitionCode);

                        throw partitionMissingException;
                    }

                    // Positions of the row number, fingerprint, version and partition columns in
                    // the facts layout; each must exist, since every row gets a value written into
                    // them below.
                    if (!entityFieldCollection.TryGetField(owner, executionOptions, WantedFactDcIdColumnName(), out var rnField))
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendch277",
                            "Could not find field '" + WantedFactDcIdColumnName() + "' in target data set.");
                    }

                    int wantedRowNumberPosition = rnField.Position;

                    if (!entityFieldCollection.TryGetField(owner, executionOptions, WantedFactDcFingerprintColumnName(), out var fingerprintField))
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendch393",
                            "Could not find field '" + WantedFactDcFingerprintColumnName() + "' in target data set.");
                    }

                    int wantedFingerprintColumnPosition = fingerprintField.Position;

                    if (!entityFieldCollection.TryGetField(owner, executionOptions, WantedFactDcTpnColumnName(), out var tpField))
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendch174",
                            "Could not find field '" + WantedFactDcTpnColumnName() + "' in target data set.");
                    }

                    int wantedTpnColumnPosition = tpField.Position;

                    if (!entityFieldCollection.TryGetField(owner, executionOptions, WantedFactDcPtnColumnName(), out var ptnField))
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendch176",
                            "Could not find field '" + WantedFactDcPtnColumnName() + "' in target data set.");
                    }

                    int wantedPtnColumnPosition = ptnField.Position;

                    // Every seeded row carries this version's Id and its partition's Id; both
                    // views and the replacement query select rows by these columns.
                    decimal partitionVersionMatch = tablePartitionVersion.Id;
                    decimal partitionMatch        = tablePartitionVersion.GetTablePartition().Partition.Id;

                    // overallRowNumberForStorage numbers rows across all batches for CheckRow and
                    // the progress trace; overallRowCount and overallEstimateSize add up per batch
                    // and are stored on the version at the end.
                    long overallRowNumberForStorage = 0;
                    long overallRowCount            = 0;
                    long overallEstimateSize        = 0;

                    IEnumerable<IEnumerable<ISparseArray>> splittedBatches;

                    // With disk storage all rows form a single batch, so SaveFactsOnDisk gets them
                    // in one call; otherwise the rows are split into batches for InsertBulk.
                    if (BetaStoreFactsOnDisk)
                    {
                        splittedBatches =
                            new List<IEnumerable<ISparseArray>>
                            {
                                partitionDataOn1P.Data.ToEnumerable()
                            };

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Do not split data in batches since the facts will be stored also on disk.",
                            "itgendci128");
                    }
                    else
                    {
                        // The batch size comes from FactsInsertPageSizeRows, else from the
                        // connector's MaxNumberOfRowsInBatchedInsert, else 2500, and is cast to
                        // int for GroupPer.
                        long groupingSize;

                        long? groupingCount = FactsInsertPageSizeRows;

                        if (groupingCount != null)
                        {
                            groupingSize = FactsInsertPageSizeRows.Value;

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Use explicitly configured value of {groupingSize:N0} as batch grouping size.",
                                "itgendci129");
                        }
                        else
                        {
                            long? maxInsert = BackingDatabaseProvider.MaxNumberOfRowsInBatchedInsert;

                            if (maxInsert != null)
                            {
                                groupingSize = BackingDatabaseProvider.MaxNumberOfRowsInBatchedInsert.Value;

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Use connector-specific value of {groupingSize:N0} as batch grouping size.",
                                    "itgendci130");
                            }
                            else
                            {
                                groupingSize = 2500;

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Use default value of {groupingSize:N0} as batch grouping size.",
                                    "itgendci131");
                            }
                        }

                        splittedBatches =
                            partitionDataOn1P.Data.ToEnumerable().GroupPer(owner, executionOptions, (int)groupingSize);
                    }

                    // overallRowNumber counts rows of completed batches only; it is raised at the
                    // end of each batch, after storage and the progress check.
                    long overallRowNumber           = 0;
                    long overallRowNumberCompressed = 0;

                    // A decimal -1 that sits in the row number column while CheckRow checks a row,
                    // after which the row's fetched number is put back.
                    Type typeOfDecimal = DotnetDataType.GetType(owner, executionOptions, "decimal", false);
                    object tableNumberObject = DataUtility.ConvertTo(owner, executionOptions, typeOfDecimal, -1, null);

                    int batchNumber = 0;

                    // lastLoadRowNumber and lastTimeInfo hold the row total and time of the last
                    // progress event; see the check after each batch.
                    long lastLoadRowNumber = 0;

                    DateTime lastTimeInfo = DateTime.UtcNow;

                    try
                    {
                        foreach (IEnumerable<ISparseArray> batch in splittedBatches)
                        {
                            DateTime loopStart = DateTime.UtcNow;

                            // Each batch gets a fresh result set whose fields are built from
                            // entityFieldCollection's column list, the same layout the positions
                            // above were read from.
                            var resultSetSql = new ResultSet(owner, executionOptions, Manager);

                            resultSetSql.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, entityFieldCollection.GetDatabaseColumnList());

                            int nrColumnsStorage = resultSetSql.Fields.Count;

                            // mappingToFixed[p] is the storage position of fetched column p, found
                            // by mapping the fetched name and looking it up: if fetched column 0
                            // maps to a facts name at storage position 5, mappingToFixed[0] is 5.
                            var mappingToFixed = new int[nrColumnsStorage];

                            for (var p = 0; p < filteredFetchFullDataSetOn1P.Fields.Count; p++)
                            {
                                mappingToFixed[p] = resultSetSql.Fields.GetPositionByColumnNameSafe(
                                    owner,
                                    executionOptions,
                                    columnNameAnalyser
                                        .GetFromUnobfuscated(
                                            owner,
                                            executionOptions, 
                                            filteredFetchFullDataSetOn1P.Fields[p].Name
                                        ));
                            }

                            // The audit values for this batch, taken through
                            // AddInsertionParameterss, plus a sourcing distance of 1.
                            ParameterList parameterList2 = new ParameterList();

                            AddInsertionParameterss(owner, executionOptions, sqlExecutionStep, BackingDatabaseProvider, parameterList2, false);

                            // A row of a seeding is copied once from its source (the column's fill rule for older rows is 1 too).
                            parameterList2.Add(owner, executionOptions, WantedFactSourcingDistanceColumnName(), "decimal", 1m);

                            // Metadata values are looked up once per batch and keyed by storage
                            // position. Every row in the batch gets the same values. The audit
                            // columns are no source columns: their facts columns carry their own
                            // names (as in the other versions of this step, 35.cs and .RegisterReplicatorMessages.cs).
                            Dictionary<int, object> metaValues
                                = parameterList2.GetNameValues(owner, executionOptions).ToDictionarySafe(
                                    owner,
                                    executionOptions,
                                    kvp => resultSetSql.Fields.GetPositionByColumnNameSafe(
                                        owner,
                                        executionOptions,
                                        kvp.Key),
                                    kvp => kvp.Value);

                            // Shared objects for compressing rows of this batch that arrive
                            // uncompressed, named after the batch number and following the
                            // manager's string, byte array and compression settings.
                            var sharedObjects =
                                new SharedResultSetObjects(owner, executionOptions, $"DataCache Insert Partial Set #{batchNumber:N0}", Manager.ShareStrings, Manager.ShareByteArrays, Manager.CompressSparseArrays);

                            long rowNumberBundled = 0;

                            try
                            {
                                foreach (ISparseArray row in batch)
                                {
                                    if (!row.IsCompressed)
                                    {
                                        SharedResultSetObjects.CompressISparseArray(owner, executionOptions, sqlExecutionStep, sharedObjects, row);

                                        overallRowNumberCompressed++;
                                    }

                                    // Create single row with wanted values.

                                    int wantedRowSize = metaValues.Count + row.UsedIndexesCount + 4;

                                    // The row is sized for the audit values, the source row's used
                                    // values and the four fixed columns written below: 14 audit
                                    // values and 20 used source positions give 38. It is created
                                    // over nrColumnsStorage positions and takes row.IsCompressed.
                                    ISparseArray wantedRow = SparseArray.CreateWithPooling(owner, executionOptions, wantedRowSize, nrColumnsStorage, false, row.IsCompressed, null);

                                    // Write order matters: audit values first, then source values
                                    // at their mapped positions, then the fixed columns, so a
                                    // later write replaces an earlier one at the same position.
                                    foreach (KeyValuePair<int, object> metaValuePair in metaValues)
                                    {
                                        wantedRow[metaValuePair.Key] = metaValuePair.Value;
                                    }

                                    // Only positions that hold a value in the source row are
                                    // copied, so an unused source column leaves whatever the audit
                                    // values put there.
                                    foreach (int providerPosition in row.GetUsedPositions())
                                    {
                                        wantedRow[mappingToFixed[providerPosition]] = row[providerPosition];
                                    }

                                    // Fix value for parameters.

                                    wantedRow[wantedTpnColumnPosition]                  = partitionVersionMatch;
                                    wantedRow[wantedPtnColumnPosition]                  = partitionMatch;
                                    wantedRow[wantedFingerprintColumnPosition]          = sourcingFingerprint;

                                    object originalRowNumber = wantedRow[wantedRowNumberPosition]; // Number from actually fetched data.

                                    // CheckRow sees -1 in the row number column; the fetched
                                    // number is put back right after it, so the stored row keeps
                                    // that number.
                                    wantedRow[wantedRowNumberPosition]                  = tableNumberObject;

                                    string executionPlanTextPlain = null;

                                    // CheckRow gets the row, the storage fields and its running
                                    // number over all batches; executionPlanTextPlain is always
                                    // null here.
                                    SqlUtility.CheckRow(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        Manager, wantedRow, resultSetSql.Fields,
                                        overallRowNumberForStorage,
                                        objectDefinition,
                                        executionPlanTextPlain);
                                    
                                    wantedRow[wantedRowNumberPosition] = originalRowNumber;

                                    // Store in memory.

                                    resultSetSql.Data.Add(wantedRow);

                                    overallRowNumberForStorage++;

                                    rowNumberBundled++;

                                    // A trace every 25,000 rows counted over all batches, at
                                    // 25,000, 50,000 and so on.
                                    if (overallRowNumberForStorage % 25000 == 0)
                                    {
                                        DraritixTrace.WriteLine(
                                            owner, executionOptions,
                                            $"Prepared {rowNumberBundled:N0} rows in group (of {overallRowNumberForStorage:N0}) on partition '{tablePartitionVersion.GetTablePartition().Partition.Name}' for '{tablePartitionVersion.GetTablePartition().Table.FullQualifiedName}'. Compressed {overallRowNumberCompressed:N0}.",
                                            "itgendci272");
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Adds the batch's row count so far, the column count and the
                                // table name to the exception, which is then rethrown unchanged.
                                e.Data.AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-data-cache-maintain-tpn-1p-row-number-group",
                                    rowNumberBundled);
                                e.Data.AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-data-cache-maintain-tpn-1p-column-count",
                                    nrColumnsStorage);
                                e.Data.AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-data-cache-maintain-tpn-1p-full-name",
                                    entityFieldCollection.FullQualifiedName);

                                throw;
                            }

                            overallRowCount += resultSetSql.Data.Count;

                            overallEstimateSize += resultSetSql.GetEstimateSizeBytes(owner, executionOptions);

                            // The row number column in this batch's fields is replaced by a
                            // nullable clone before CompleteAudit and the insert.
                            DatabaseColumn rowNumberFactsField = resultSetSql.Fields[wantedRowNumberPosition].Clone(owner, executionOptions);

                            rowNumberFactsField.Nullable   = true;

                            resultSetSql.Fields[wantedRowNumberPosition] = rowNumberFactsField;

                            // CompleteAudit runs on the finished batch with the facts table name
                            // and facts before the batch is stored.
                            Manager.CompleteAudit(owner, executionOptions, resultSetSql, BackingDatabaseProvider, null, table.FactsTableName, "facts");

                            long rowCountOfThisBatch = resultSetSql.Data.Count;

                            // With database storage off, the batch is only logged as skipped, once
                            // per batch, and may still be written to disk below.
                            if (BetaUseFactsInDatabase)
                            {
                                if (rowCountOfThisBatch > 0)
                                {
                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        $"Load {rowCountOfThisBatch:N0} rows in facts table '{tablePartitionVersion.Label}' of table '{table.Label}'. Partial set #{batchNumber:N0}, loaded {overallRowNumber:N0} rows previously for this set.",
                                        "itgendci132");

                                    try
                                    {
                                        // InsertBulk takes the facts layout as table definition,
                                        // the batch and the partition code.
                                        BackingDatabaseProvider.InsertBulk(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            entityFieldCollection /* Table definition */,
                                            resultSetSql,
                                            null,
                                            partitionCode, 0, 1000, 0);

                                        IncreaseStatistic(
                                            owner, executionOptions,
                                            sqlExecutionStep,
                                            "count-facts-insert-bulk",
                                            1L);
                                    }
                                    catch (Exception e)
                                    {
                                        // On a failed insert the facts table is inspected to
                                        // explain why. Facts columns the table lacks, apart from
                                        // the fingerprint source columns of GetFingerPrintSources,
                                        // mean the data cannot be stored: an event is logged, the
                                        // version goes to 'O' and the original exception is
                                        // rethrown. Otherwise the exception is replaced by a
                                        // ValidationException that wraps it.
                                        e.Data.AddOrKeepUntyped(
                                            owner,
                                            executionOptions,
                                            "draritix-data-cache-maintain-tpn-seed-insert-bulk-count",
                                            rowCountOfThisBatch);
                                        e.Data.AddOrKeepUntyped(
                                            owner,
                                            executionOptions,
                                            "draritix-data-cache-maintain-tpn-seed-insert-bulk-ftable",
                                            tablePartitionVersion.Label);
                                        e.Data.AddOrKeepUntyped(
                                            owner,
                                            executionOptions,
                                            "draritix-data-cache-maintain-tpn-seed-insert-bulk-table",
                                            table.Label);

                                        DraritixTrace.WriteLine(
                                            owner, executionOptions,
                                            $"Failed to load the replacement data from an ODS query. This might be caused by missing columns in the output. We might need to obsolete this table in that case. Exception: {e}",
                                            "itgendci133");

                                        HashSet<string> columnNamesInTable = GetFieldsInTable(owner, executionOptions, sqlExecutionStep, table.FactsTableName, false);

                                        var factsMetaColumnNames = GetFingerPrintSources(owner, executionOptions, sqlExecutionStep);

                                        DatabaseColumn[]
                                            fieldsInFetchedMissingFromOriginalTable = entityFieldCollection.GetDatabaseColumnList().Where(cf => !columnNamesInTable.Contains(cf.Name)).ToArray();

                                        DatabaseColumn[]
                                            missingAndNotAdded = fieldsInFetchedMissingFromOriginalTable.Where(cf => !factsMetaColumnNames.Contains(cf.Name)).ToArray();

                                        if (missingAndNotAdded.Length > 0)
                                        {
                                            var columnsString = StringifyFormat.JoinNull(", ", missingAndNotAdded.Select(cf => $"'{cf.Name}'"));

                                            DraritixTrace.WriteLine(
                                                owner, executionOptions,
                                                "Fields missing in backing database: " + columnsString,
                                                "itgendci134");

                                            // Parsing the error message might be misleading, since not all DBMSs use the name,
                                            // and because some constraints only involve multiple columns.

                                            var dbe = new DcEventLog(
                                                owner,
                                                executionOptions,
                                                "itgendch140",
                                                Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch140_user_message_par3").FormatSafe(
                                                    tablePartitionVersion.Label,
                                                    columnsString,
                                                    e),
                                                tablePartitionVersion.GetTablePartition().Table.DcrId,
                                                tablePartitionVersion.GetTablePartition().Table.Id,
                                                tablePartitionVersion.Id,
                                                tablePartitionVersion.GetTablePartition().Id,
                                                tablePartitionVersion.GetTablePartition().Partition.Id,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                tablePartitionVersion.Label
                                            );

                                            RegisterEventLog(owner, executionOptions, sqlExecutionStep, dbe, false);

                                            string updatedViewNameProgressIfAny = null;

                                            // Obsolete the table partition version since the data can't be loaded.

                                            SetTablePartitionVersionState(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                "itgendch219",
                                                updatedViewNameProgressIfAny,
                                                tablePartitionVersion,
                                                'O',
                                                null);

                                            throw;
                                        }
                                        else
                                        {
                                            // The facts table's columns minus the names in
                                            // fieldsInFetchedMissingFromOriginalTable and the
                                            // fingerprint sources; they are only traced unless the
                                            // failing column is one of them.
                                            string[] superfluousColumnNames =
                                                columnNamesInTable
                                                    .Except(fieldsInFetchedMissingFromOriginalTable.Select(cf => cf.Name))
                                                    .Where(name => !factsMetaColumnNames.Contains(name))
                                                    .ToArray();

                                            string superfluousColumnsString = StringifyFormat.JoinNull(", ", superfluousColumnNames);

                                            if (superfluousColumnNames.Length > 0)
                                            {
                                                DraritixTrace.WriteLine(
                                                    owner, executionOptions,
                                                    "Fields superfluous in backing database: " + superfluousColumnsString,
                                                    "itgendci234");
                                            }

                                            // Column and table names come from data the failing
                                            // call attached to the exception, not from parsing its
                                            // message.
                                            var columnNames =
                                                e.GetAllExceptionData("draritix-exception-sql-column-name", false);

                                            var tableNames =
                                                e.GetAllExceptionData("draritix-exception-sql-table-name", false);

                                            var dbe = new DcEventLog(
                                                owner,
                                                executionOptions,
                                                "itgendch338",
                                                Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch338_user_message_par2").FormatSafe(
                                                    tablePartitionVersion.Label,
                                                    e),
                                                tablePartitionVersion.GetTablePartition().Table.DcrId,
                                                tablePartitionVersion.GetTablePartition().Table.Id,
                                                tablePartitionVersion.Id,
                                                tablePartitionVersion.GetTablePartition().Id,
                                                tablePartitionVersion.GetTablePartition().Partition.Id,
                                                null,
                                                tableNames,
                                                columnNames,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                tablePartitionVersion.Label
                                            );

                                            RegisterEventLog(owner, executionOptions, sqlExecutionStep, dbe, false);

                                            ValidationException validationException;

                                            // Message choice: no column name gives itgendch493; a
                                            // column name without a DbException among the
                                            // exceptions gives itgendci237; with a DbException, a
                                            // name found in superfluousColumnNames gives
                                            // itgendci235 and any other name gives itgendci236.
                                            if (!string.IsNullOrEmpty(columnNames))
                                            {
                                                if (e.GetExceptionsInTree(owner, executionOptions).Where(ex => ex is DbException).FirstOrDefault() != null)
                                                {
                                                    // Array Contains: the whole columnNames string must
                                                    // equal one superfluous name exactly.
                                                    if (superfluousColumnNames.Contains(columnNames))
                                                    {
                                                        validationException = new ValidationException(
                                                            owner,
                                                            executionOptions,
                                                            "itgendci235",
                                                            Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci235_user_message_par3").FormatSafe(
                                                                tablePartitionVersion.Label,
                                                                columnNames,
                                                                tableNames
                                                            ),
                                                            Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci235_hint_par2").FormatSafe(
                                                                tableNames, superfluousColumnsString
                                                            ),
                                                            innerException: e
                                                        );
                                                    }
                                                    else
                                                    {
                                                        // Here columnNames is a string, so Contains is a
                                                        // substring test: the first missing column whose
                                                        // name occurs anywhere in it is named, or null when
                                                        // none does; a missing column AMT is picked for
                                                        // columnNames AMT_TOTAL.
                                                        DatabaseColumn refDatabaseColumn =
                                                            fieldsInFetchedMissingFromOriginalTable
                                                                .Where(
                                                                    c =>
                                                                        columnNames
                                                                            .Contains(c.Name))
                                                                .FirstOrDefault();

                                                        validationException = new ValidationException(
                                                            owner,
                                                            executionOptions,
                                                            "itgendci236",
                                                            Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci236_user_message_par4").FormatSafe(
                                                                tablePartitionVersion.Label,
                                                                columnNames,
                                                                tableNames,
                                                                refDatabaseColumn?.Name
                                                            ),
                                                            Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci236_hint_par2").FormatSafe(
                                                                columnNames,
                                                                tableNames
                                                            ),
                                                            innerException: e
                                                        );
                                                    }
                                                }
                                                else
                                                {
                                                    validationException = new ValidationException(
                                                        owner,
                                                        executionOptions,
                                                        "itgendci237",
                                                        Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci237_user_message_par3").FormatSafe(
                                                            tablePartitionVersion.Label,
                                                            columnNames,
                                                            tableNames
                                                        ),
                                                        innerException: e
                                                    );
                                                }
                                            }
                                            else
                                            {
                                                validationException = new ValidationException(
                                                    owner,
                                                    executionOptions,
                                                    "itgendch493",
                                                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch493_user_message_par1").FormatSafe(
                                                        tablePartitionVersion.Label
                                                    ),
                                                    innerException: e
                                                );
                                            }

                                            // This path changes no state, so the catch around the
                                            // seed reverts the version to 'I'.
                                            throw validationException;
                                        }
                                    }
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        "No rows to load.",
                                        "itgendci135");
                                }
                            }
                            else
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    "No database storage for table partition version '" + tablePartitionVersion.Label + "'.",
                                    "itgendci136");

                                DcEventLog dbe = new DcEventLog(
                                    owner,
                                    executionOptions,
                                    "itgendci265",
                                    "Skipped storage of facts in database.",
                                    tablePartitionVersion.GetTablePartition().Table.DcrId,
                                    tablePartitionVersion.GetTablePartition().Table.Id,
                                    tablePartitionVersion.Id,
                                    tablePartitionVersion.GetTablePartition().Id,
                                    tablePartitionVersion.GetTablePartition().Partition.Id,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    tablePartitionVersion.Label
                                );

                                RegisterEventLog(owner, executionOptions, sqlExecutionStep, dbe, false);
                            }

                            // SaveFactsOnDisk gets the cache path, the batch and the compression
                            // and encryption choices read at the start of the seed.
                            if (diskCachingRequested)
                            {
                                SaveFactsOnDisk(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    tablePartitionVersion,
                                    relativeCompleteFileName,
                                    resultSetSql,
                                    compressionUsedForDataCache,
                                    indexEncryptionUsed);
                            }
                            else
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    "No storage in disk cache of facts of table partition version '" + tablePartitionVersion.Label + "'.",
                                    "itgendci137");
                            }

                            // A progress event when the row total crosses a multiple of 25,000, or
                            // when more than 30 seconds passed since the last event: with the last
                            // event at 20,000 rows and 24,000 loaded, a batch of 2,500 gives
                            // 26,500, and 26,500 / 25,000 = 1 differs from 20,000 / 25,000 = 0, so
                            // it is logged.
                            if (lastLoadRowNumber / 25000 !=
                                (overallRowNumber + rowCountOfThisBatch) / 25000 ||
                                loopStart.Subtract(lastTimeInfo).TotalSeconds > 30)
                            {
                                string messageInfo =
                                    Draritix.Basics
                                        .Helpers
                                        .Translations
                                        .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch659_user_message_par3")
                                        .FormatSafe(
                                            overallRowNumber + rowCountOfThisBatch,
                                            tablePartitionVersion.GetTablePartition().Partition.Name,
                                            tablePartitionVersion.GetTablePartition().Table.FullQualifiedName);

                                DcEventLog dbeDataSeeded = new DcEventLog(
                                    owner,
                                    executionOptions,
                                    "itgendch659",
                                    messageInfo,
                                    tablePartitionVersion.GetTablePartition().Table.DcrId,
                                    tablePartitionVersion.GetTablePartition().Table.Id,
                                    tablePartitionVersion.Id,
                                    tablePartitionVersion.GetTablePartition().Id,
                                    tablePartitionVersion.GetTablePartition().Partition.Id,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    tablePartitionVersion.Label
                                );

                                RegisterEventLog(owner, executionOptions, sqlExecutionStep, dbeDataSeeded, false);

                                lastTimeInfo        = loopStart;

                                lastLoadRowNumber   = overallRowNumber + rowCountOfThisBatch;
                            }

                            batchNumber++;

                            overallRowNumber += rowCountOfThisBatch;
                        }
                    }
                    catch (Exception e)
                    {
                        // Adds the total rows, the compressed count and the batch number to the
                        // exception before rethrowing it.
                        e.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-data-cache-maintain-tpn-1p-total-row-count",
                            overallRowNumber);
                        e.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-data-cache-maintain-tpn-1p-total-row-compressed-count",
                            overallRowNumberCompressed);
                        e.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-data-cache-maintain-tpn-1p-group-number",
                            batchNumber);

                        throw;
                    }

                    // After all batches, one itgendch660 event reports the total number of rows
                    // seeded.
                    string messageProcessed =
                        Draritix.Basics
                            .Helpers
                            .Translations
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch660_user_message_par3")
                            .FormatSafe(
                                overallRowNumber,
                                tablePartitionVersion.GetTablePartition().Partition.Name,
                                tablePartitionVersion.GetTablePartition().Table.FullQualifiedName);

                    DcEventLog dbeDataTotalSeeded = new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch660",
                        messageProcessed,
                        tablePartitionVersion.GetTablePartition().Table.DcrId,
                        tablePartitionVersion.GetTablePartition().Table.Id,
                        tablePartitionVersion.Id,
                        tablePartitionVersion.GetTablePartition().Id,
                        tablePartitionVersion.GetTablePartition().Partition.Id,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        tablePartitionVersion.Label
                    );

                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, dbeDataTotalSeeded, false);

                    // Set only after every batch is stored; the catch below and the 'R' block both
                    // test it.
                    loadCacheOccurred = true;

                    // Row counts compared with the previous ready version, or 0 when there is
                    // none: 1,000 rows before and 1,200 now give a change of 200, and so do 1,400
                    // before. The deleted, inserted and updated counts are cleared, since this
                    // path counts only totals.
                    long splitUpdate = previousReadyTablePartitionVersion == null
                        ? 0
                        : previousReadyTablePartitionVersion.NumberOfRows.GetValueOrDefault();

                    string metaRefreshedMessage = null;

                    tablePartitionVersion.NumberOfRows = overallRowCount;
                    tablePartitionVersion.EstimatedSizeCharacters = overallEstimateSize;
                    tablePartitionVersion.NumberOfRowsFromPreviousVersion = splitUpdate;
                    tablePartitionVersion.ChangeInRowCountFromPreviousVersion = Math.Abs(splitUpdate - overallRowCount);
                    tablePartitionVersion.NumberOfRowsDeletedFromPreviousVersion = null;
                    tablePartitionVersion.NumberOfRowsInsertedFromPreviousVersion = null;
                    tablePartitionVersion.NumberOfRowsUpdatedFromPreviousVersion = null;

                    // The storage flags reflect the options read at the start of the seed; a later
                    // replacement read chooses its source from StoredInCacheFlag and
                    // StoredInDatabaseFlag.
                    tablePartitionVersion.DataFileNamePath                  = relativeCompleteFileName;
                    tablePartitionVersion.StoredInCacheFlag                 = diskCachingRequested ? 'Y' : 'N';
                    tablePartitionVersion.CompressedInCacheFlag             = compressionUsedForDataCache ? 'Y' : 'N';
                    tablePartitionVersion.EncryptedInCacheFlag              = indexEncryptionUsed ? 'Y' : 'N';
                    tablePartitionVersion.StoredInDatabaseFlag              = BetaUseFactsInDatabase ? 'Y' : 'N';

                    // Moving to 'R' is the last step in the try, so any earlier failure leaves the
                    // version in 'S', or in 'O' from the insert diagnosis, for the catch to
                    // handle.
                    SetTablePartitionVersionState(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "itgendch216",
                        metaRefreshedMessage,
                        tablePartitionVersion,
                        'R',
                        maxAgeDataMs);
                }
                catch (Exception e)
                {
                    // Adds the version label to the exception data before the rollback below.
                    e.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-maintain-tpn-facts1p-p2s-table-partition-version",
                        tablePartitionVersion.Label);

                    // loadCacheOccurred only becomes true after every batch is loaded, so any
                    // failure during loading puts the version back to 'I', unless it was set to
                    // 'O' because facts table columns are missing. The next call then
                    // starts again with view maintenance and a fresh seed. A failure while
                    // reverting is only traced, and the original exception is rethrown either way.
                    if (!loadCacheOccurred && tablePartitionVersion.State != 'O')
                    {
                        try
                        {
                            string metaLoadFailedMessage =
                                "Seeding raised an error: " + e.ToString();

                            SetTablePartitionVersionState(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "itgendch217",
                                metaLoadFailedMessage,
                                tablePartitionVersion,
                                'I',
                                maxAgeDataMs);
                        }
                        catch (Exception ignored)
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"Ignoring exception when reverting state on '{tablePartitionVersion.Label}' to Initializing: {ignored}",
                                "itgendci138");
                        }
                    }

                    // Rethrows the exception as caught, including itgendch020 and the
                    // ValidationException from the insert diagnosis.
                    throw;
                }
            }

            // A version in 'L' makes the call throw itgendch022 with its label and
            // DateLastLoadStartUtc; no SetTablePartitionVersionState call in this method targets
            // 'L'.
            if (tablePartitionVersion.State == 'L')
            {
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgendch022",
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch022_user_message_par2").FormatSafe(
                        tablePartitionVersion.Label,
                        tablePartitionVersion.DateLastLoadStartUtc));
            }

            // For a ready version that was not seeded in this call, decides whether it has
            // expired; one event carries the outcome.
            if (tablePartitionVersion.State == 'R')
            {
                readyOccurred = true;
                string message = null;
                string messageCode = null;

                DateTime executionStartUtc = DateTime.UtcNow;

                if (!loadCacheOccurred)
                {
                    // With maxAgeDataMs set, the version expires when it never got active or last
                    // got active before now minus the maximum age: with 3,600,000 ms the cutoff is
                    // one hour ago, and the messages show 3,600 s.
                    if (maxAgeDataMs != null)
                    {
                        DateTime timeOfExpiration = DateTime.UtcNow.AddMilliseconds(-1 * maxAgeDataMs.Value);

                        if (tablePartitionVersion.DateLastGotActiveUtc == null)
                        {
                            // A ready version without DateLastGotActiveUtc is obsoleted whatever
                            // its age, as long as maxAgeDataMs is set.
                            ObsoleteTablePartitionVersion(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "itgendch027",
                                tablePartitionVersion);

                            messageCode = "itgendch323";
                            message =
                                $"Table partition version '{tablePartitionVersion.Label}' obsoleted; never got active, obsoletion time {timeOfExpiration} (max age {maxAgeDataMs / 1000L:N0} s).";

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                message,
                                "itgendci139");
                        }
                        else if (tablePartitionVersion.DateLastGotActiveUtc < timeOfExpiration)
                        {
                            ObsoleteTablePartitionVersion(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "itgendch222",
                                tablePartitionVersion);

                            messageCode = "itgendch197";
                            message = $"Table partition version '{tablePartitionVersion.Label}' obsoleted; last got active at {tablePartitionVersion.DateLastGotActiveUtc}, obsoletion time {timeOfExpiration} (max age {maxAgeDataMs / 1000L:N0} s).";

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                message,
                                "itgendci140");
                        }
                        else
                        {
                            messageCode = "itgendch198";
                            message = $"Table partition version '{tablePartitionVersion.Label}' NOT obsoleted; last got active at {tablePartitionVersion.DateLastGotActiveUtc}, obsoletion time {timeOfExpiration} (max age {maxAgeDataMs / 1000L:N0} s).";

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                message,
                                "itgendci141");
                        }
                    }

                    // If the state now reads 'O', ObsoleteTablePartitionVersion runs again with
                    // itgendch223; its message becomes the event text only when the max age check
                    // set none.
                    if (tablePartitionVersion.State == 'O')
                    {
                        ObsoleteTablePartitionVersion(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "itgendch223",
                            tablePartitionVersion);

                        string messageObsoleted = $"Table partition version NOT obsoleted, was already obsoleted at {tablePartitionVersion.DateLastGotObsoletedUtc}.";

                        if (string.IsNullOrEmpty(messageCode))
                        {
                            messageCode = "itgendch199";
                            message = messageObsoleted;
                        }

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            messageObsoleted,
                            "itgendci142");
                    }
                    else if (tablePartitionVersion.DateAtWhichBecomesObsoleteUtc < DateTime.UtcNow)
                    {
                        // A passed DateAtWhichBecomesObsoleteUtc obsoletes the version, and its
                        // message replaces any earlier one, including the NOT obsoleted text of
                        // the max age check.
                        ObsoleteTablePartitionVersion(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "itgendch224",
                            tablePartitionVersion);

                        messageCode = "itgendch200";
                        message = $"Table partition version obsoleted since became obsolete at {tablePartitionVersion.DateAtWhichBecomesObsoleteUtc}.";
                    }
                    else
                    {
                        // The event uses this text only when no max age message was set, that is
                        // when maxAgeDataMs is null.
                        string messageAlive = "Table partition version NOT obsoleted, not over max age nor obsoletion date.";

                        if (string.IsNullOrEmpty(messageCode))
                        {
                            messageCode = "itgendch202";
                            message = messageAlive;
                        }

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            messageAlive,
                            "itgendci143");
                    }
                }
                else
                {
                    // A version seeded in this call skips the expiry checks.
                    messageCode = "itgendch196";
                    message =
                        "Table partition version was seeded during the process, so no need to check for obsoletion.";
                }

                // The event carries the chosen code and message, executionStartUtc and the labels
                // of container, table, version, table partition and partition.
                DcEventLog dbe = new DcEventLog(
                    owner,
                    executionOptions,
                    messageCode,
                    message,
                    tablePartitionVersion.GetTablePartition().Table.DcrId,
                    tablePartitionVersion.GetTablePartition().Table.Id,
                    tablePartitionVersion.Id,
                    tablePartitionVersion.GetTablePartition().Id,
                    tablePartitionVersion.GetTablePartition().Partition.Id,
                    executionStartUtc,
                    null,
                    null,
                    null,
                    null,
                    null,
                    tablePartitionVersion.GetTablePartition().Table.DataContainer.Label,
                    tablePartitionVersion.GetTablePartition().Table.Label,
                    tablePartitionVersion.Label,
                    tablePartitionVersion.GetTablePartition().Label,
                    tablePartitionVersion.GetTablePartition().Partition.Label
                );

                RegisterEventLog(owner, executionOptions, sqlExecutionStep, dbe, false);
            }

            // Reflects the state after all steps, whichever step set 'O'.
            if (tablePartitionVersion.State == 'O')
            {
                obsoletedAndDropped = true;
            }

            // Reading back cached facts needs the version in 'R' both before and after this call's
            // steps; a version seeded now, expired now or in any other state gets no replacement.
            if (mayReplaceWithCachedData && tablePartitionVersion != null)
            {
                if (tablePartitionVersion.State == 'R' && previousState == 'R')
                {
                    // fieldCollection is the table definition of the read: the requested result
                    // fields, non-nullable and renamed through the mapping, with
                    // WantedFactDcIdColumnName as row number column.
                    EntityFieldCollection fieldCollection =
                        CreateEntityFieldCollection(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            table.FactsTableName,
                            // Under the facts column names, as the facts table holds them (35.cs reads it the same way).
                            resultFields
                                .Fields
                                .Select(cf => cf.NotNullable(owner, executionOptions).Clone(owner, executionOptions, columnNameAnalyser.GetFromUnobfuscated(owner, executionOptions, cf.Name))),
                            WantedFactDcIdColumnName());

                    // The select list is the result fields plus the fingerprint column, so the
                    // fetched rows carry the fingerprint written at seeding; fieldCollection
                    // additionally gets the row number and fingerprint columns in its definition.
                    var pseudoMetaFields = new DatabaseColumnDefinitionCollection(
                            owner,
                            executionOptions,
                            fieldCollection.GetDatabaseColumnList().Concat(new[]
                                {
                                    new DatabaseColumn(owner, executionOptions, fieldCollection.Count, WantedFactDcFingerprintColumnName(), "string", null)
                                })
                            );

                    fieldCollection.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn(owner, executionOptions, fieldCollection.Count, WantedFactDcIdColumnName(), "decimal", null)
                    );

                    fieldCollection.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn(owner, executionOptions, fieldCollection.Count, WantedFactDcFingerprintColumnName(), "string", null)
                    );

                    // The select list and filters are changed on the clone of originalQueryObject.
                    QueryObject clone = originalQueryObject.Clone(owner, executionOptions);

                    clone.SelectFields = new DatabaseColumnList(pseudoMetaFields);

                    // Existing filter groups get their column names restored through the mapping
                    // and are nested in one new group; the version filter added after this makes
                    // the database read return only rows of this version.
                    if (clone.FilterGroups != null)
                    {
                        FilterGroup orGroup = new FilterGroup(owner, executionOptions);

                        foreach (FilterGroup subGroup in clone.FilterGroups)
                        {
                            RestoreFilterGroupNames(owner, executionOptions, sqlExecutionStep, subGroup, columnNameAnalyser);

                            orGroup.AddFilterGroup(subGroup);
                        }

                        clone.FilterGroups.Clear();
                        clone.FilterGroups.Add(orGroup);
                    }

                    clone.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, WantedFactDcTpnColumnName(), "decimal"), CompareOperator.Equals, tablePartitionVersion.Id);

                    YieldedResultSet replacementDetails = null;

                    try
                    {
                        // Disk comes first when enabled and the version was stored there, then the
                        // database; a version stored in neither throws itgendch639, which the
                        // catch below handles like any failed read. The disk read gets
                        // pseudoMetaFields, while the clone query goes only to the database read.
                        if (BetaUseFactsOnDisk && tablePartitionVersion.StoredInCacheFlag == 'Y')
                        {
                            replacementDetails = ReadFactsFromDisk(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    tablePartitionVersion,
                                    tablePartitionVersion.DataFileNamePath,
                                    pseudoMetaFields,
                                    tablePartitionVersion.CompressedInCacheFlag == 'Y',
                                    tablePartitionVersion.EncryptedInCacheFlag == 'Y').ToYieldedResultSet(
                                    owner,
                                    executionOptions,
                                    Manager,
                                    dataSourceProvider
                                );
                        }
                        else if (BetaUseFactsInDatabase && tablePartitionVersion.StoredInDatabaseFlag == 'Y')
                        {
                            replacementDetails = BackingDatabaseProvider.FetchYieldUnfiltered(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                fieldCollection,
                                clone,
                                null,
                                false,
                                false,
                                0,
                                false).Item2;
                        }
                        else
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgendch639",
                                $"The table partition version '{tablePartitionVersion.Label}' must be stored in at least one of database or cache and made available for use.");
                        }

                        // Counted whether or not data came back.
                        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-facts-fetch-replacement", 1L);

                        if (replacementDetails != null)
                        {
                            int nrOfMatchedColumns = 0;
                            int nrOfUnMatchedColumns = 0;
                            int nrOfUnFoundColumns = 0;

                            // Each expected column is looked up by name in the fetched fields. A
                            // column counts as mismatched only when both its .NET and database
                            // types differ and the concatenation of the two .NET type values is
                            // not in _mixedDotNetDataTypes; such a column throws itgendch409 into
                            // the catch below, while allowed pairs count as matches.
                            foreach ((string expectedName, DatabaseColumn expectedColumnDefinition) in fieldCollection)
                            {
                                DatabaseColumn foundColumn = replacementDetails.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                                    owner,
                                    executionOptions,
                                    expectedName,
                                    true);

                                if (foundColumn != null)
                                {
                                    if (expectedColumnDefinition.DotnetDataType != foundColumn.DotnetDataType &&
                                        expectedColumnDefinition.DatabaseDataType != foundColumn.DatabaseDataType
                                    )
                                    {
                                        // Not seen before: type of data might not match expectation.

                                        var key = expectedColumnDefinition.DotnetDataType + foundColumn.DotnetDataType;

                                        if (!_mixedDotNetDataTypes.Contains(key))
                                        {
                                            nrOfUnMatchedColumns++;

                                            string errorText =
                                                $"Data type of '{expectedName}' in backing database table '{table.FactsTableName}' is '{foundColumn.DotnetDataType}', but expected is '{expectedColumnDefinition.DotnetDataType}'. Origin is column '{expectedColumnDefinition.Origin}'.";

                                            var ise =
                                                new DraritixSystemException(
                                                    owner,
                                                    executionOptions,
                                                    "itgendch409",
                                                    errorText
                                                );

                                            // The column name, facts table name and both .NET
                                            // types are attached to the exception data.
                                            ise.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-facts1p-expected-column-name", expectedName);
                                            ise.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-facts1p-facts-table-name", table.FactsTableName);
                                            ise.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-facts1p-found-dotnet-data-type", foundColumn.DotnetDataType);
                                            ise.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-facts1p-expected-dotnet-data-type", expectedColumnDefinition.DotnetDataType);

                                            throw ise;
                                        }
                                    }

                                    nrOfMatchedColumns++;
                                }
                                else
                                {
                                    nrOfUnFoundColumns++;
                                }
                            }

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Comparison of metadata between backing database and expected metadata led to {nrOfUnFoundColumns:N0} columns not found, {nrOfMatchedColumns:N0} matches and {nrOfUnMatchedColumns:N0} non-matches.",
                                "itgendci144");

                            // The replacement partition wraps ValidateFingerprintAsync over the
                            // fetched rows with sourcingFingerprint and the version, and carries
                            // the source container, the provider's abbreviation and the partition
                            // code.
                            replacementPartitionData = new PartitionData(
                                owner,
                                executionOptions,
                                sourceDataContainerId,
                                dataSourceProvider.Abbreviation,
                                partitionCode,
                                dataSourceProvider,
                                this.ValidateFingerprintAsync(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    executionOptions.GetSparseArrayObjectPool(),
                                    replacementDetails,
                                    sourcingFingerprint,
                                    tablePartitionVersion));
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed read is logged and diagnosed but not rethrown, so the call
                        // still returns the state, with replacementPartitionData null.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Failed to get the replacement data from an ODS query since retrieval of the data failed. This might be caused by missing columns in the output. We might need to obsolete this table. Exception: {e}",
                            "itgendci145");

                        // When GetFieldsInTable returns null for the facts table, the table's
                        // definition checksums and verified flag are cleared,
                        // EnsureFactsTableExists runs with the current layout, the table is
                        // removed from the cache and the version goes to 'O'.
                        HashSet<string> columnNamesInTable = GetFieldsInTable(owner, executionOptions, sqlExecutionStep, table.FactsTableName, false);

                        if (columnNamesInTable == null)
                        {
                            var dbe = new DcEventLog(
                                owner,
                                executionOptions,
                                "itgendch308",
                                Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch308_user_message_par2").FormatSafe(
                                    tablePartitionVersion.Label,
                                    e),
                                tablePartitionVersion.GetTablePartition().Table.DcrId,
                                tablePartitionVersion.GetTablePartition().Table.Id,
                                tablePartitionVersion.Id,
                                tablePartitionVersion.GetTablePartition().Id,
                                tablePartitionVersion.GetTablePartition().Partition.Id,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                tablePartitionVersion.Label
                            );

                            RegisterEventLog(owner, executionOptions, sqlExecutionStep, dbe, false);

                            table.TableDefinitionMd5 = null;
                            table.HistoryTableDefinitionMd5 = null;
                            table.IsTableStructureVerifiedInSession = false;

                            EnsureFactsTableExists(owner, executionOptions, sqlExecutionStep, table, entityFieldCollection, resultSetWithOnePatitioon, columnNameAnalyser);

                            RemoveTableFromCache(owner, executionOptions, sqlExecutionStep, table.FactsTableName);

                            string updatedViewNameProgressIfAny = null;

                            // Obsolete the table partition version since the data can't be loaded.

                            SetTablePartitionVersionState(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "itgendch309",
                                updatedViewNameProgressIfAny,
                                tablePartitionVersion,
                                'O',
                                null);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Facts table '{table.FactsTableName}' exists.",
                                "itgendci146");

                            // Select list columns the facts table lacks move the version to 'O'
                            // with event itgendch140; with none missing only a trace is written,
                            // and the version stays 'R'.
                            DatabaseColumn[] fieldsInFetchedMissingFromOriginalTable = pseudoMetaFields.Where(cf => !columnNamesInTable.Contains(cf.Name)).ToArray();

                            if (fieldsInFetchedMissingFromOriginalTable.Length > 0)
                            {
                                var columnsString = StringifyFormat.JoinNull(",", fieldsInFetchedMissingFromOriginalTable.Select(cf => $"'{cf.Name}'"));

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    "Missing fields: " + columnsString,
                                    "itgendci147");

                                // Parsing the error message might be misleading, since not all DBMSs use the name,
                                // and because some constraints only involve multiple columns.

                                var dbe = new DcEventLog(
                                    owner,
                                    executionOptions,
                                    "itgendch140",
                                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch140_user_message_par3").FormatSafe(
                                        tablePartitionVersion.Label,
                                        columnsString,
                                        e),
                                    tablePartitionVersion.GetTablePartition().Table.DcrId,
                                    tablePartitionVersion.GetTablePartition().Table.Id,
                                    tablePartitionVersion.Id,
                                    tablePartitionVersion.GetTablePartition().Id,
                                    tablePartitionVersion.GetTablePartition().Partition.Id,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    tablePartitionVersion.Label
                                );

                                RegisterEventLog(owner, executionOptions, sqlExecutionStep, dbe, false);

                                string updatedViewNameProgressIfAny = null;

                                // Obsolete the table partition version since the data can't be loaded.

                                SetTablePartitionVersionState(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    "itgendch220",
                                    updatedViewNameProgressIfAny,
                                    tablePartitionVersion,
                                    'O',
                                    null);
                            }
                            else
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Facts table '{table.FactsTableName}' is not missing fields. Maybe field definitions have changed.",
                                    "itgendci148");
                            }
                        }
                    }
                }

                // One trace sums up which states this call passed through.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Table partition version '{tablePartitionVersion.Label}' went through initializing: {initialLoadOccurred}, view creation: {viewCreationOccurred}, prepared: {preparedHasOccurred}, seeding: {loadCacheOccurred}, ready: {readyOccurred}, obsoleted and dropped: {obsoletedAndDropped}.",
                    "itgendci149");
            }
            else
            {
                // Written whenever mayReplaceWithCachedData is false, whatever state the version
                // is in.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Table partition version deleted including metadata.",
                    "itgendci150");
            }

            // The state after this call's transitions: a new version going through 'I', 'V', 'P'
            // and 'S' in one call returns 'R', and one whose seed hit missing facts columns never
            // gets here, as that exception is rethrown.
            return tablePartitionVersion.State;
        }
    }
}
