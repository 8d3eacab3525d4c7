/*
 * Brings the facts table and the history table behind one cached table in line with the searched
 * field set, then writes the new structure fingerprints into the metadata row of that table.
 * EnsureFactsTableExists builds a table specification for each of the two tables and gives both
 * the same two indexes and the same searched columns. It compares an MD5 fingerprint of each
 * specification with the fingerprint stored on the DcTable, and only a mismatch leads to
 * EnsureTableExists on the backing provider, a cache removal and counter updates. If either table
 * changed, the metadata row with the DcTable id receives both fingerprints through an update that
 * must touch exactly one row. YieldPreprocessedSample lazily supplies at most 10,000 sample rows
 * for index creation, and the session flag on the DcTable makes later calls return at once.
 */
using System;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#pragma warning disable IDE0051 // Remove unused private members

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// ADO.NET provider for DataCache databases.
    /// </summary>
    public partial class DataCacheProvider
        : GenericServiceDataProvider
#pragma warning restore IDE0051 // Remove unused private members
    {

        /// <summary>
        /// Web address describing the provider.
        /// </summary>
        public override string Documentation
            => "https://docs.vendor.example/data-cache";

        /// <summary>
        /// Statistical information.
        /// </summary>
        public ConcurrentDictionary<string, long> Statistics = new ConcurrentDictionary<string, long>();

        /// <summary>
        /// Returns nothing and reports failure only by throwing a system exception: when the
        /// backing provider cannot ensure a table, or when the metadata update fails or does not
        /// touch exactly one row. After a call completes, the session flag it sets makes every
        /// later call for the same DcTable return at the first check. A call that throws leaves
        /// that flag unset, so the next call goes through the verification again.
        /// </summary>
        private void EnsureFactsTableExists(
            GlobalState providerOwner,
            ExecutionOptions options,
            SqlExecutionStep executionStep,
            DcTable dcTable,
            EntityFieldCollection searchedEntityFieldCollection,
            YieldedResultSet yieldedResultSetSample,
            ObfuscatedNames obfuscatedNames
        )
        {
            // Checked first without taking any lock, so a table already verified in this session
            // costs only a trace line.
            if (dcTable.IsTableStructureVerifiedInSession)
            {
                DraritixTrace.WriteLine(
                    providerOwner,
                    options,
                    $"Data structures of facts table '{dcTable.FactsTableName}' and history table '{dcTable.HistoryTableName}' for '{dcTable.FullQualifiedName}' were already up-to-date and verified.",
                    "itgendci168"
                );

                // Returning here also skips the backing provider lookup.
                return;
            }

            // Taken before the lock so the traces further down can report how long this thread
            // waited while other threads held the same DcTable.
            DateTime lockWanted
                = DateTime.UtcNow;

            // Looked up outside the lock. The same provider standardizes the statistics index
            // column name, creates or maintains both tables and updates the metadata row.
            AnsiSqlProviderBase backingProvider
                = LookupBackingDatabaseProvider(providerOwner, options, executionStep);

            // The DcTable instance is the monitor, so concurrent calls for the same table run one
            // after another, while calls for different tables run in parallel.
            lock (dcTable)
            {
                // Time spent waiting for the lock. Example: a request followed by the grant 250 ms
                // later gives 250, which is reported in the final trace message.
                double lockAchievedDurationms
                    = (DateTime.UtcNow - lockWanted).TotalMilliseconds;

                // Checked a second time under the lock because another thread may have finished
                // the verification while this one waited; that case ends in the else branch at the
                // bottom.
                if (!dcTable.IsTableStructureVerifiedInSession)
                {
                    DraritixTrace.WriteLine(
                        providerOwner,
                        options,
                        $"Prepare facts table '{dcTable.FactsTableName}' with history table '{dcTable.HistoryTableName}' for '{dcTable.FullQualifiedName}'.",
                        "itgendci154"
                    );

                    // The facts table uses the fact id column as primary key. The searched fields
                    // are added to it later, in the shared loop.
                    TableSpecification factsTableSpecification = CreateTableSpecification(
                        providerOwner,
                        options,
                        executionStep,
                        dcTable.FactsTableName,
                        null,
                        WantedFactDcIdColumnName(),
                        dcTable.FullQualifiedName
                    );

                    // The history table uses its own key field instead of the fact id column. That
                    // key column and four fixed columns are added explicitly next.
                    TableSpecification historyTableSpecification = CreateTableSpecification(
                        providerOwner,
                        options,
                        executionStep,
                        dcTable.HistoryTableName,
                        null,
                        CC_HISTORY_PRIMARY_KEY_FIELD_NAME,
                        dcTable.FullQualifiedName
                    );

                    // Key column of the history table: decimal with precision 15 and scale 0, not
                    // nullable, default -1.
                    historyTableSpecification.Columns.Add(new ColumnSpecification(
                        providerOwner,
                        options,
                        CC_HISTORY_PRIMARY_KEY_FIELD_NAME,
                        "decimal",
                        null,
                        null,
                        15,
                        0,
                        false,
                        null,
                        "-1",
                        null,
                        null,
                        "Unique identification of a history record.", null
                    ));

                    // One-character event code, not nullable, default 'I'. The column
                    // documentation lists the codes I, U and D.
                    historyTableSpecification.Columns.Add(new ColumnSpecification(
                        providerOwner,
                        options,
                        CC_EVENT_FIELD_NAME,
                        "char",
                        null,
                        1,
                        null,
                        null,
                        false,
                        null,
                        "'I'",
                        null,
                        null,
                        "Event that triggered creation of a history record. I for Insert, U for update and D for delete.", null
                    ));

                    // Start of the validity range. Its default is whatever GetMinimumDate returns
                    // for the backing database, so a row without an explicit start is valid from
                    // the earliest date.
                    historyTableSpecification.Columns.Add(new ColumnSpecification(
                        providerOwner,
                        options,
                        CC_START_FIELD_NAME,
                        "datetime",
                        null,
                        null,
                        null,
                        null,
                        false,
                        null,
                        GetMinimumDate(providerOwner, options, executionStep),
                        null,
                        null,
                        "Start of the UTC-time range at which the history record holds (UTC).", null
                    ));

                    // End of the validity range, exclusive as its documentation says. Defaulting
                    // to GetMaximumDate leaves the range open-ended.
                    historyTableSpecification.Columns.Add(new ColumnSpecification(
                        providerOwner,
                        options,
                        CC_END_FIELD_NAME,
                        "datetime",
                        null,
                        null,
                        null,
                        null,
                        false,
                        null,
                        GetMaximumDate(providerOwner, options, executionStep),
                        null,
                        null,
                        "First second after the UTC-time range at which the history record holds (UTC).", null
                    ));

                    // Situation indicator, not nullable, default 'N'.
                    historyTableSpecification.Columns.Add(new ColumnSpecification(
                        providerOwner,
                        options,
                        CC_SITUATION_FIELD_NAME,
                        "char",
                        null,
                        1,
                        null,
                        null,
                        false,
                        null,
                        "'N'",
                        null,
                        null,
                        "Indicator whether the history record matches the currently registered situation.", null
                    ));

                    // Column list of the _s0 index. It is shared by both tables and is also passed
                    // on to AddIndexes further down.
                    string[] CC_INDEX_S0_FIELDS = new[]
                    {
                        WantedFactDcTpnColumnName()
                    };

                    // The statistics index column is run through GetStandardizedIdentifier of the
                    // backing provider, while the _s0 column name is used exactly as
                    // WantedFactDcTpnColumnName returns it.
                    string[] asStatisticsIndexColumns = new[]
                    {
                        backingProvider.GetStandardizedIdentifier(providerOwner, options, WantedFactDcPtnColumnName(), true)
                    };

                    // Lazy, so the sample is read only when AddIndexes first needs it, that is,
                    // when a fingerprint changed and the matching index flag is 'Y'. Both tables
                    // then share the one sample that was built.
                    Lazy<ResultSet> sampleResultSet = new Lazy<ResultSet>(
                        () => YieldPreprocessedSample(
                            providerOwner,
                            options,
                            executionStep,
                            yieldedResultSetSample
                        )
                    );

                    // Runs the same index and column construction for both specifications.
                    // isHistory selects which nullability and default rules apply to the non-key
                    // columns.
                    foreach ((TableSpecification tableSpecification, bool isHistory)
                             in new[]
                             {
                                 (factsTableSpecification, false),
                                 (historyTableSpecification, true)
                             })
                    {
                        // Index on owner for facts and history table.
                        tableSpecification.Indexes.Add(
                            new IndexSpecification(
                                providerOwner,
                                options,
                                tableSpecification.Name + "_s0",
                                false,
                                CC_INDEX_S0_FIELDS
                            )
                        );

                        // Index on statistics for facts and history table.
                        tableSpecification.Indexes.Add(
                            new IndexSpecification(
                                providerOwner,
                                options,
                                tableSpecification.Name + "_s1",
                                false,
                                asStatisticsIndexColumns
                            )
                        );

                        // Each searched field becomes a column in both tables, in the order the
                        // collection enumerates its values.
                        foreach (DatabaseColumn databaseColumn in searchedEntityFieldCollection.Values)
                        {
                            // Stays null for the three key columns and for every other history
                            // column, so those columns get no database default.
                            string defaultsTo = null;

                            bool nullable;

                            // The three key columns keep the nullability declared on the field in
                            // both tables, and an unknown nullability counts as nullable.
                            if (databaseColumn.Name == WantedFactDcTpnColumnName() ||
                                databaseColumn.Name == WantedFactDcIdColumnName() ||
                                databaseColumn.Name == WantedFactDcPtnColumnName())
                            {
                                nullable = databaseColumn.Nullable ?? true;
                            }
                            else

                            if (isHistory)
                            {
                                // In the history table every non-key column is nullable, whatever
                                // the field declares, so none of them needs a default.
                                nullable = true;
                            }
                            else
                            {
                                // In the facts table an unknown nullability also counts as
                                // nullable.
                                nullable = databaseColumn.Nullable ?? true;

                                // Only non-nullable facts columns get a default, and that default
                                // is chosen from the .NET type name of the field.
                                if (!nullable)
                                {
                                    // Matches exact lower-case type names. Examples: a
                                    // non-nullable int32 column gets -1, uint32 gets 0, and string
                                    // gets the quoted literal '-'.
                                    switch (databaseColumn.DotnetDataType)
                                    {
                                        case "int16":
                                        case "int32":
                                        case "int64":
                                        case "float":
                                        case "decimal":
                                        case "double":
                                            defaultsTo = "-1";
                                            break;

                                        // The guid, boolean and datetime defaults come from
                                        // provider methods, so their literal form follows the
                                        // backing database.
                                        case "guid":
                                            defaultsTo = GetEmptyGuid(providerOwner, options, executionStep);
                                            break;

                                        case "uint16":
                                        case "uint32":
                                        case "uint64":
                                            defaultsTo = "0";
                                            break;

                                        case "boolean":
                                            defaultsTo = GetFalse(providerOwner, options, executionStep);
                                            break;

                                        case "datetime":
                                            defaultsTo = GetMinimumDate(providerOwner, options, executionStep);
                                            break;

                                        case "string":
                                        case "char":
                                            defaultsTo = "'-'";
                                            break;

                                        // Any type name not listed above gets no default, even
                                        // when the column is not nullable.
                                        default:
                                            defaultsTo = null;
                                            break;
                                    }
                                }
                                else
                                {
                                    // Nullable facts columns get no default.
                                    defaultsTo = null;
                                }
                            }

                            // Name, types, length, origin, documentation and example come straight
                            // from the field. Precision and scale are cast to short?, and
                            // nullability and default come from the rules above.
                            tableSpecification.Columns.Add(
                                new ColumnSpecification(
                                    providerOwner,
                                    options,
                                    databaseColumn.Name,
                                    databaseColumn.DotnetDataType,
                                    databaseColumn.DatabaseDataType,
                                    databaseColumn.MaximumLengthCharacters,
                                    (short?)databaseColumn.Precision,
                                    (short?)databaseColumn.Scale,
                                    nullable,
                                    null,
                                    defaultsTo,
                                    null,
                                    databaseColumn.Origin,
                                    databaseColumn.Documentation,
                                    databaseColumn.Example
                                )
                            );
                        }
                    }

                    // Audit columns go only into the facts specification. They are added after the
                    // loop, so they follow the searched columns, and before the facts fingerprint
                    // is taken.
                    AddStandardAuditColumns(
                      providerOwner,
                      options,
                      executionStep,
                      backingProvider,
                      factsTableSpecification
                   );

                    // Each flag is set only when its table was actually ensured, and either flag
                    // triggers the metadata update further down.
                    bool metadataUpdated = false;
                    bool historyUpdated = false;

                    // Create facts table.
                    {
                        // The wanted fingerprint is computed here, before AddIndexes runs, so the
                        // statistics-based indexes added later are not yet in the specification at
                        // this point.
                        string factsTableMd5WithColumns
                            = factsTableSpecification.GetFingerPrintWithColumnsMd5(providerOwner, options);

                        // The stored fingerprint is kept before any change so the skip traces can
                        // show the earlier value.
                        string factsTableMd5 = dcTable.TableDefinitionMd5;

                        // A null or empty stored fingerprint also differs from the wanted one, so
                        // a table never created takes this path too and gets the creation trace.
                        if (dcTable.TableDefinitionMd5 != factsTableMd5WithColumns)
                        {
                            // Locks on the stored fingerprint string, or on the interned wanted
                            // fingerprint when none is stored yet, so threads holding the same
                            // interned string share one monitor.
                            lock (dcTable.TableDefinitionMd5 ?? string.Intern(factsTableMd5WithColumns))
                            {
                                // Checked again under this lock because another thread may have
                                // stored a new TableDefinitionMd5 since the outer check.
                                if (dcTable.TableDefinitionMd5 != factsTableMd5WithColumns)
                                {
                                    // Statistics-based indexes are added only when the DcTable's
                                    // facts index flag is 'Y'. This is where the lazy sample is
                                    // first read.
                                    if (dcTable.IndexFactsTableFlag == 'Y')
                                    {
                                        // The facts table passes the partition count of its data
                                        // container as it is. The history table below passes three
                                        // times that count.
                                        int partitionCount = dcTable.DataContainer.Partitions.Count;

                                        // AddIndexes receives the sample, the partition count, two
                                        // constants of 10 and the _s0 column list. A missing
                                        // sample reaches it as null.
                                        factsTableSpecification.AddIndexes(
                                            providerOwner,
                                            options,
                                            backingProvider,
                                            sampleResultSet.Value,
                                            partitionCount,
                                            10,
                                            10,
                                            CC_INDEX_S0_FIELDS,
                                            obfuscatedNames
                                        );
                                    }

#pragma warning disable CS0219
#pragma warning disable CS0414

                                    // Passed to EnsureTableExists: 100 when the table is treated
                                    // as new and 1 when an existing table is maintained.
                                    int traceLevel = 0;

#pragma warning restore CS0219
#pragma warning restore CS0414

                                    // No stored fingerprint means the table is treated as new.
                                    // Otherwise the trace warns that data may already be present.
                                    if (string.IsNullOrEmpty(dcTable.TableDefinitionMd5))
                                    {
                                        traceLevel = 100;

                                        DraritixTrace.WriteLine(
                                            providerOwner,
                                            options,
                                            $"Create new facts table '{factsTableSpecification.Name}' on backing database with primary key '{factsTableSpecification.PrimaryKeyFieldName}', {factsTableSpecification.Columns.Count:N0} columns and {factsTableSpecification.Indexes.Count:N0} indexes for '{dcTable.FullQualifiedName}' (goal MD5 '{factsTableMd5WithColumns}').",
                                            "itgendci155"
                                        );
                                    }
                                    else
                                    {
                                        traceLevel = 1;

                                        DraritixTrace.WriteLine(
                                            providerOwner,
                                            options,
                                            $"Maintain facts table '{factsTableSpecification.Name}' on backing database with primary key '{factsTableSpecification.PrimaryKeyFieldName}', {factsTableSpecification.Columns.Count:N0} columns and {factsTableSpecification.Indexes.Count:N0} indexes for '{dcTable.FullQualifiedName}'. The metadata has changed and there might be already data present (current MD5 '{dcTable.TableDefinitionMd5}', goal MD5 '{factsTableMd5WithColumns}').",
                                            "itgendci156"
                                        );
                                    }

                                    // Start of the interval that is added to
                                    // FactsTablesEnsuredDurationMs.
                                    DateTime databaseLockWanted
                                        = DateTime.UtcNow;

                                    // Asks the backing provider to bring the facts table in line
                                    // with the full specification, using the trace level chosen
                                    // above.
                                    ActionResultStatus actionResultStatus
                                        = backingProvider.EnsureTableExists(
                                            providerOwner,
                                            options,
                                            executionStep,
                                            mustUseTransaction,
                                            factsTableSpecification,
                                            traceLevel
                                        );

                                    // Counted before the status check, so failed attempts are
                                    // included in the counter.
                                    IncreaseStatistic(
                                        providerOwner,
                                        options,
                                        executionStep,
                                        "count-facts-ensure-exists",
                                        1
                                    );

                                    // A failed status throws before the fingerprint is stored, so
                                    // the next call finds the same mismatch and tries again.
                                    if (!actionResultStatus.IsSuccessState())
                                    {
                                        throw new DraritixSystemException(
                                            providerOwner,
                                            options,
                                            "itgendch327",
                                            $"Could not create facts table '{factsTableSpecification.Name}'; status '{actionResultStatus}'.");
                                    }

                                    DateTime databaseLockAchieved
                                        = DateTime.UtcNow;

                                    // Stored only after success. From now on the fingerprint
                                    // comparisons in other threads see the new value and skip this
                                    // work.
                                    dcTable.TableDefinitionMd5 = factsTableMd5WithColumns;

                                    // The counters and durations are fields of the provider, so
                                    // they add up over every DcTable it verifies. Example: two
                                    // verifications taking 120 ms and 80 ms give a total of 200
                                    // ms.
                                    FactsTablesEnsuredCnt++;

                                    FactsTablesEnsuredDurationMs
                                        += (long)(databaseLockAchieved - databaseLockWanted).TotalMilliseconds;

                                    DraritixTrace.WriteLine(
                                        providerOwner,
                                        options,
                                        $"Facts tables verification #{FactsTablesEnsuredCnt} changed MD5 of facts table '{dcTable.FactsTableName}' to '{factsTableMd5WithColumns}'. Total duration of all verifications is {FactsTablesEnsuredDurationMs:N0} ms.",
                                        "itgendci157"
                                    );

                                    // Removes the facts table name from the cache after its
                                    // structure changed.
                                    RemoveTableFromCache(
                                        providerOwner,
                                        options,
                                        executionStep,
                                        factsTableSpecification.Name
                                    );

                                    // Marks that the metadata row must receive the new facts
                                    // fingerprint.
                                    metadataUpdated = true;
                                }
                                else
                                {
                                    // Another thread stored the wanted fingerprint between the
                                    // outer check and the lock, so nothing is done apart from
                                    // counting and tracing.
                                    FactsTablesSkippedCnt++;

                                    DraritixTrace.WriteLine(
                                        providerOwner,
                                        options,
                                        $"Facts table '{factsTableSpecification.Name}' already recently configured on backing database by another thread (previous MD5 '{factsTableMd5} was moved by another thread to '{dcTable.TableDefinitionMd5}').",
                                        "itgendci158"
                                    );
                                }
                            }
                        }
                        else
                        {
                            // The fingerprints already match, so no database call is made for the
                            // facts table.
                            FactsTablesSkippedCnt++;

                            DraritixTrace.WriteLine(
                                providerOwner,
                                options,
                                $"Facts table '{factsTableSpecification.Name}' already previously configured on backing database (MD5 '{factsTableMd5}').",
                                "itgendci159"
                            );
                        }
                    }

                    // Create history table.
                    {
                        // The history specification gets the same fingerprint treatment as the
                        // facts table, with its own stored value, counters and trace codes.
                        string historyTableMd5WithColumns
                            = historyTableSpecification.GetFingerPrintWithColumnsMd5(providerOwner, options);

                        // The stored history fingerprint is kept before any change for the skip
                        // traces.
                        string historyTableMd5 = dcTable.HistoryTableDefinitionMd5;

                        // A null or empty stored history fingerprint counts as a mismatch, so a
                        // missing history table is created here.
                        if (dcTable.HistoryTableDefinitionMd5 != historyTableMd5WithColumns)
                        {
                            // Make sure we use a single instance across multithreaded environments, using the natural property of C# in such an environment.
                            lock (dcTable.HistoryTableDefinitionMd5 ?? string.Intern(historyTableMd5WithColumns))
                            {
                                // Checked again under the string lock in case another thread
                                // already stored the wanted history fingerprint.
                                if (dcTable.HistoryTableDefinitionMd5 != historyTableMd5WithColumns)
                                {
                                    // The history table's statistics-based indexes depend on the
                                    // DcTable's separate history index flag.
                                    if (dcTable.IndexHistoryTableFlag == 'Y')
                                    {
                                        // There's not much usage of the history index, yet. It's lesser used than the facts table.
                                        int partitionCount = dcTable.DataContainer.Partitions.Count * 3;

                                        // Same call as for the facts table, but with the tripled
                                        // partition count. Example: 4 partitions give 12.
                                        historyTableSpecification.AddIndexes(
                                            providerOwner,
                                            options,
                                            backingProvider,
                                            sampleResultSet.Value,
                                            partitionCount,
                                            10,
                                            10,
                                            CC_INDEX_S0_FIELDS,
                                            obfuscatedNames
                                        );
                                    }

#pragma warning disable CS0219
#pragma warning disable CS0414

                                    int traceLevel = 0;

#pragma warning restore CS0219
#pragma warning restore CS0414

                                    // No stored history fingerprint selects creation tracing and
                                    // trace level 100; otherwise the table is maintained with
                                    // trace level 1.
                                    if (string.IsNullOrEmpty(dcTable.HistoryTableDefinitionMd5))
                                    {
                                        traceLevel = 100;

                                        DraritixTrace.WriteLine(
                                            providerOwner,
                                            options,
                                            $"Create new history table '{historyTableSpecification.Name}' on backing database with primary key '{historyTableSpecification.PrimaryKeyFieldName}', {historyTableSpecification.Columns.Count:N0} columns and {historyTableSpecification.Indexes.Count:N0} indexes for '{dcTable.FullQualifiedName}' (goal MD5 '{historyTableMd5WithColumns}').",
                                            "itgendci160"
                                        );
                                    }
                                    else
                                    {
                                        traceLevel = 1;

                                        DraritixTrace.WriteLine(
                                            providerOwner,
                                            options,
                                            $"Maintain associated history table '{historyTableSpecification.Name}' on backing database with primary key '{historyTableSpecification.PrimaryKeyFieldName}', {historyTableSpecification.Columns.Count:N0} columns and {historyTableSpecification.Indexes.Count:N0} indexes for '{dcTable.FullQualifiedName}'. The metadata has changed and there might already be data present (current MD5 '{dcTable.HistoryTableDefinitionMd5}', goal MD5  '{historyTableMd5WithColumns}'.",
                                            "itgendci161"
                                        );
                                    }

                                    // Start of the interval that is added to
                                    // HistoryTablesEnsuredDurationMs.
                                    DateTime historyDatabaseLockWanted
                                        = DateTime.UtcNow;

                                    // Same backing call as for the facts table, now with the
                                    // history specification.
                                    ActionResultStatus actionResultStatus
                                        = backingProvider.EnsureTableExists(
                                            providerOwner,
                                            options,
                                            executionStep,
                                            mustUseTransaction,
                                            historyTableSpecification,
                                            traceLevel
                                        );

                                    // Counted before the status check, like the facts counter.
                                    IncreaseStatistic(
                                        providerOwner,
                                        options,
                                        executionStep,
                                        "count-history-ensure-exists",
                                        1
                                    );

                                    // On failure nothing is stored for the history table, and the
                                    // facts fingerprint may already be updated in memory.
                                    if (!actionResultStatus.IsSuccessState())
                                    {
                                        throw new DraritixSystemException(
                                            providerOwner,
                                            options,
                                            "itgendch328",
                                            $"Could not create history table '{historyTableSpecification.Name}'; status '{actionResultStatus}'.");
                                    }

                                    DateTime historyTableMd5LockAchieved
                                        = DateTime.UtcNow;

                                    // Stored only after success, so later comparisons skip this
                                    // table.
                                    dcTable.HistoryTableDefinitionMd5 = historyTableMd5WithColumns;

                                    HistoryTablesEnsuredCnt++;

                                    // Example: a previous total of 300 ms plus a 45 ms
                                    // verification gives 345 ms.
                                    HistoryTablesEnsuredDurationMs
                                        += (long)(historyTableMd5LockAchieved - historyDatabaseLockWanted)
                                            .TotalMilliseconds;

                                    DraritixTrace.WriteLine(
                                        providerOwner,
                                        options,
                                        $"History tables verification #{HistoryTablesEnsuredCnt} changed MD5 of history table '{dcTable.HistoryTableName}' to '{historyTableMd5WithColumns}'. Total duration of all verifications is {HistoryTablesEnsuredDurationMs:N0} ms.",
                                        "itgendci162"
                                    );

                                    // Removes the history table name from the cache after its
                                    // structure changed.
                                    RemoveTableFromCache(
                                        providerOwner,
                                        options,
                                        executionStep,
                                        historyTableSpecification.Name
                                    );

                                    // Marks that the metadata row must receive the new history
                                    // fingerprint.
                                    historyUpdated = true;
                                }
                                else
                                {
                                    // Another thread already moved the history fingerprint to the
                                    // wanted value while this one waited.
                                    HistoryTablesSkippedCnt++;

                                    DraritixTrace.WriteLine(
                                        providerOwner,
                                        options,
                                        $"Associated history table '{historyTableSpecification.Name}' already recently configured on backing database by another thread (previous MD5 '{historyTableMd5} was moved by another thread to '{dcTable.HistoryTableDefinitionMd5}').",
                                        "itgendci163"
                                    );
                                }
                            }
                        }
                        else
                        {
                            // The history fingerprints already match, so no database call is made
                            // for the history table.
                            HistoryTablesSkippedCnt++;

                            DraritixTrace.WriteLine(
                                providerOwner,
                                options,
                                $"Associated history table '{historyTableSpecification.Name}' already previously configured on backing database (MD5 '{historyTableMd5}').",
                                "itgendci164"
                            );
                        }
                    }

                    // The metadata row is rewritten only when at least one table was ensured.
                    // Otherwise only the no-change trace is written.
                    if (metadataUpdated ||
                        historyUpdated)
                    {
                        // Specification of the metadata table whose row for this DcTable is
                        // updated below. It is turned into an object definition to get the table
                        // name and its fields.
                        ObjectDefinition objectDefinition
                            = DC791555_GetDcTablesTableSpecification(
                                providerOwner,
                                options,
                                executionStep,
                                backingProvider
                            )
                            .GetObjectDefinition(providerOwner, options, true);

                        // Field collection for that metadata table, keyed by the metadata primary
                        // key field, and used as the target of the update.
                        EntityFieldCollection entityFieldCollection
                            = CreateEntityFieldCollection(
                                providerOwner,
                                options,
                                executionStep,
                                objectDefinition.TableName,
                                objectDefinition.GetFields(providerOwner, options, executionStep),
                                CC_METADATA_PRIMARY_KEY_FIELD_NAME
                            );

                        // Single filter: the id column equals dcTable.Id, so the update targets
                        // only the row of this table.
                        QueryObject queryObject = new QueryObject();

                        queryObject.AddFilter(
                            providerOwner,
                            options,
                            CreateIdColumn(providerOwner, options),
                            CompareOperator.Equals,
                            dcTable.Id,
                            null,
                            LogicalOperator.And,
                            EquationOperation.None);

                        // Both fingerprints are always written, including one that did not change,
                        // so the row ends up holding the current pair.
                        ParameterList parameterList
                            = new ParameterList();

                        // The facts fingerprint, as stored on the DcTable by the block above or
                        // left unchanged.
                        parameterList.Add(
                            providerOwner,
                            options,
                            "table_md5",
                            "string",
                            dcTable.TableDefinitionMd5,
                            null,
                            false,
                            false
                        );

                        // The history fingerprint, as stored on the DcTable by the block above or
                        // left unchanged.
                        parameterList.Add(
                            providerOwner,
                            options,
                            "history_table_md5",
                            "string",
                            dcTable.HistoryTableDefinitionMd5,
                            null,
                            false,
                            false
                        );

                        // Update is called with a null result set.
                        ResultSet resultSet = null;

                        // Called with the same field collection and parameter list just before
                        // they are passed to Update; the last argument is true.
                        EnsureColumnsAndAddBoolParameter(
                            providerOwner,
                            options,
                            executionStep,
                            backingProvider,
                            entityFieldCollection,
                            parameterList,
                            true
                        );

                        (ActionResultStatus actionResultStatus, long actionResultValue)
                            = backingProvider.Update(
                               providerOwner,
                               options,
                               executionStep,
                               entityFieldCollection,
                               queryObject,
                               parameterList,
                               resultSet
                            );

                        // A status that is not a success throws; the row count is checked
                        // separately below.
                        if (!actionResultStatus.IsSuccessState())
                        {
                            throw new DraritixSystemException(
                               providerOwner,
                               options,
                               "itgendch010",
                               $"Invalid result status '{actionResultStatus}'.");
                        }

                        // Exactly one row must be affected. Zero would mean no metadata row
                        // carries this id, and more than one would mean the id appears more than
                        // once.
                        if (actionResultValue != 1)
                        {
                            throw new DraritixSystemException(
                               providerOwner,
                               options,
                               "itgendch723",
                               $"Exactly one row should have updated been instead instead of {actionResultValue:N0}.");
                        }

                        // Counts the fingerprint writes to the metadata table.
                        IncreaseStatistic(
                              providerOwner,
                              options,
                              executionStep,
                              "count-metadata-tables-set-fingerprint",
                              1
                           );

                        // The lock wait is reported here, and it only measures the wait for the
                        // DcTable monitor.
                        DraritixTrace.WriteLine(
                            providerOwner,
                            options,
                            $"Verified structures of facts table '{dcTable.FactsTableName}' and history table '{dcTable.HistoryTableName}' in session since the facts or history table changed it's structure. Table lock duration {lockAchievedDurationms:N0} ms.",
                            "itgendci165"
                        );
                    }
                    else
                    {
                        // Reached when both fingerprints already matched or another thread had
                        // updated them, so the database was not touched.
                        DraritixTrace.WriteLine(
                            providerOwner,
                            options,
                            $"Verified structures of facts table '{dcTable.FactsTableName}' and history table '{dcTable.HistoryTableName}' in session. There were no changes necessary. Table lock duration {lockAchievedDurationms:N0} ms.",
                            "itgendci166"
                        );
                    }

                    // Set last, after every step above succeeded. Together with the first check,
                    // it keeps later calls for this DcTable from doing this work again.
                    dcTable.IsTableStructureVerifiedInSession = true;
                }
                else
                {
                    // Another thread finished the verification while this one waited for the
                    // DcTable lock.
                    DraritixTrace.WriteLine(
                        providerOwner,
                        options,
                        $"Data structures of facts table '{dcTable.FactsTableName}' and history table '{dcTable.HistoryTableName}' for '{dcTable.FullQualifiedName}' were recently verified by another thread during a wait of {lockAchievedDurationms:N0} ms.",
                        "itgendci167"
                    );
                }
            }
        }

        /// <summary>
        /// Turns up to 10,000 rows of a streamed result into a ResultSet with the same fields, or
        /// returns null when no sample was given. Its only caller here is the lazy value in
        /// EnsureFactsTableExists.
        /// </summary>
        private ResultSet YieldPreprocessedSample(
            GlobalState owner,
            ExecutionOptions options,
            SqlExecutionStep executionStep,
            YieldedResultSet yieldedResultSetSample
        )
        {
            // Cast to int for Take; the value fits easily.
            const long sampleSize = 10_000;

            ResultSet sampleResultSet;

            // Without a yielded result there is nothing to sample, and AddIndexes receives null.
            if (yieldedResultSetSample != null)
            {
                DraritixTrace.WriteLine(
                    owner,
                    options,
                    $"Retrieve the at most first {sampleSize:N0} rows of data to use as a sample set.",
                    "itgendci169"
                );

                // Times only the reading of the sample rows, for the trace messages below.
                DateTime sampleStarted
                    = DateTime.UtcNow;

                // SelectMany joins the rows of every batch into one sequence, and Take stops
                // pulling items after 10,000. Example: batches of 6,000 and 7,000 rows give all
                // 6,000 rows of the first and the first 4,000 of the second.
                ISparseArray[] sampleRows
                    = Enumerable
                        .Take(
                            yieldedResultSetSample.Data.SelectMany(r => r.Data.ToEnumerable()),
                            (int)sampleSize
                        )
                        .ToArray();

                DateTime sampleEnded
                    = DateTime.UtcNow;

                // An empty sample is only traced. A ResultSet with zero rows is still returned,
                // not null.
                if (sampleRows.Length == 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        options,
                        $"The sample result set has NO rows (took {(sampleEnded - sampleStarted).TotalMilliseconds:N0} ms). Statistics can not be used.",
                        "itgendci170"
                    );
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        options,
                        $"The sample result set has {sampleRows.Length:N0} rows to base statistics-based indexes upon (took {(sampleEnded - sampleStarted).TotalMilliseconds:N0} ms).",
                        "itgendci171"
                    );
                }

                // Built with the provider's Manager and the field list of the yielded result,
                // holding only the rows that were read.
                sampleResultSet = new ResultSet(
                    owner,
                    options,
                    Manager,
                    yieldedResultSetSample.Fields,
                    sampleRows
                );
            }
            else
            {
                // Null reaches AddIndexes through the lazy value when no sample was supplied.
                sampleResultSet = null;
            }

            return sampleResultSet;
        }
    }
}
