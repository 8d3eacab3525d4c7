/*
 * Supplies the small state-holder objects that DataCacheProvider's refresh and cleanup code hands
 * to LINQ queries and per-group loops. Each holder carries its inputs in public fields and exposes
 * one or a few methods that either test a value or forward to a provider or cache method.
 * PartitionRefreshItem decides whether one source data container can take part in a refresh.
 * ParallelRefreshRunner and DropRequestState are per-group bodies for refreshing partitions and
 * for deleting partition versions. The other classes are predicates, projections and remappers
 * over sets, keys and columns. Callers must fill the fields before calling a method, because the
 * methods read them without null checks.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Text.Json;

using Microsoft.Data.SqlClient;

using Draritix.Data;

using Draritix.Data.Providers.Rest;

using Draritix.Basics;

using Npgsql;
using ExecutionOptions = Draritix.Basics.ExecutionOptions;
using Microsoft.OData.Edm;

using BusinessData;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Data cache for adapted data standardized to a common schema.
    /// </summary>
    public partial class DataCacheProvider
      : GenericServiceDataProvider
    {
        private sealed partial class RefreshContext
        {
            /// <summary>
            /// Reduces a group of obsolete table partitions to one tuple taken from the group's
            /// first element; the other elements are not read. EnsureIdentifiersSet runs first so
            /// that the identifiers copied into the tuple are filled in. The tuple holds, in order:
            /// container name, qualified table name, last issued version, table partition ID,
            /// container key, partition ID, partition name, table entity ID and update strategy.
            /// BuildContainerKey returns the same shape.
            /// </summary>
            internal (string, string, decimal?, decimal, decimal, decimal, string, decimal, DcUpdateStrategy) ProjectGroup(IGrouping<(decimal, decimal, decimal), ObsoleteTablePartition> x)
            {
                // First() would throw on an empty sequence, but a LINQ grouping always holds at
                // least one element.
                ObsoleteTablePartition first = x.First();

                first.EnsureIdentifiersSet(owner, executionOptions);

                return (first.DataContainerName, first.FullQualifiedTableName, first.LastIssuedVersion, first.TablePartitionId, first.DataContainerKey, first.PartitionId, first.PartitionName, first.TableEntityId, first.UpdateStrategy);
            }
        }

        private sealed class PartitionRefreshItem
        {
            public string sourceDataContainerId;
            /// <summary>
            /// AssociateProvider sets this to the reason text on each branch that reports the
            /// container as unavailable, so the caller can read it after the call. The successful
            /// path leaves any earlier value in place.
            /// </summary>
            public string msgPostfix;
            public string fullQualifiedName;
            public RefreshContext groupContext;

            /// <summary>
            /// Returns the provider, an availability flag, the database metadata, the selected
            /// partition codes and the table's object definition. The checks run in order: active
            /// provider, alias, partition info, metadata, then table definition. The first check
            /// that fails writes msgPostfix, traces it and returns available as false. The provider
            /// is still returned on failure whenever one was found.
            /// </summary>
            internal (IDataProvider, bool, DatabaseMetadata, string[], ObjectDefinition) AssociateProvider(string key)
            {
                IDataProvider provider = groupContext.manager.GetActiveDataProviderByDataContainerId(groupContext.owner, groupContext.executionOptions, sourceDataContainerId);

                bool available;
                DatabaseMetadata databaseMetadata;
                string[] partitionCodes;
                ObjectDefinition objectDefinition;

                // With no active provider for the ID, the IDs of all active providers, in
                // preference order, are passed to the similarity search so that the warning can
                // suggest likely alternatives.
                if (provider == null)
                {
                    string[] activeDataContainerIds = groupContext.manager
                        .GetActiveDataProvidersSortedByPreference(groupContext.owner, groupContext.executionOptions, groupContext.sqlExecutionStep)
                        .Select(p => p.DataContainerId)
                        .ToArray();

                    string alternatives = sourceDataContainerId.GetSimilarAlternatives(groupContext.owner, groupContext.executionOptions, activeDataContainerIds, 128, 8, true, 0, 8, 75, true, true, null);

                    msgPostfix = $"Can't find an active provider with data container ID '{sourceDataContainerId}'. We are not connected to it now or we don't have sufficient privileges on the data set (any more). Alternatives: {alternatives}";

                    DraritixTrace.WriteLine(groupContext.owner, groupContext.executionOptions, msgPostfix, "itgendch885", LoggingLevel.Warning);

                    available = false;
                    databaseMetadata = null;
                    partitionCodes = null;
                    objectDefinition = null;
                }
                else if (!string.IsNullOrEmpty(groupContext.dataContainerAlias) && !string.Equals(provider.DataContainerAlias, groupContext.dataContainerAlias, StringComparison.OrdinalIgnoreCase))
                {
                    msgPostfix = $"Data container ID '{sourceDataContainerId}' on alias '{provider.DataContainerAlias}' not refreshed; it is not included in the refresh statement.";

                    DraritixTrace.WriteLine(groupContext.owner, groupContext.executionOptions, msgPostfix, "itgendch886", LoggingLevel.Debug);

                    available = false;
                    databaseMetadata = null;
                    partitionCodes = null;
                    objectDefinition = null;
                }
                else
                {
                    (ActionResultStatus partitionStatus, PartitionInfo partitionInfo) = provider.GetPartitionsCached(groupContext.owner, groupContext.executionOptions, groupContext.sqlExecutionStep, false, true);

                    // A failed partition lookup and a successful lookup that returns no info are
                    // reported separately. Each has its own message and trace code.
                    if (!partitionStatus.IsSuccessState())
                    {
                        msgPostfix = $"Data container ID '{sourceDataContainerId}' on alias '{provider.DataContainerAlias}' for table '{groupContext.fullTableName}' and partition '{groupContext.partitionCode}' or mode '{groupContext.partitionMode}' not refreshed; could not retrieve the partition info on the provider.";

                        DraritixTrace.WriteLine(groupContext.owner, groupContext.executionOptions, msgPostfix, "itgendch887", LoggingLevel.Warning);

                        available = false;
                        partitionCodes = null;
                        databaseMetadata = null;
                        objectDefinition = null;
                    }
                    else if (partitionInfo == null)
                    {
                        msgPostfix = $"Data container ID '{sourceDataContainerId}' on alias '{provider.DataContainerAlias}' for table '{groupContext.fullTableName}' and partition '{groupContext.partitionCode}' or mode '{groupContext.partitionMode}' not refreshed; there is no partition info on the provider.";

                        DraritixTrace.WriteLine(groupContext.owner, groupContext.executionOptions, msgPostfix, "itgendch888", LoggingLevel.Warning);

                        available = false;
                        partitionCodes = null;
                        databaseMetadata = null;
                        objectDefinition = null;
                    }
                    else
                    {
                        // Partition codes are copied to an array only after partitionInfo is known
                        // to be non-null. They stay set even if the metadata step below fails, so
                        // a caller can see codes alongside available being false.
                        partitionCodes = partitionInfo.Partitions.SelectedPartitionCodes.ToArray();

                        (ActionResultStatus metadataStatus, DatabaseMetadata metadata) = provider.GetDatabaseMetadata(groupContext.owner, groupContext.executionOptions, groupContext.sqlExecutionStep);

                        if (!metadataStatus.IsSuccessState())
                        {
                            msgPostfix = $"Data container ID '{sourceDataContainerId}' on alias '{provider.DataContainerAlias}' for table '{fullQualifiedName}' not refreshed; retrieving the metadata was not successful.";

                            DraritixTrace.WriteLine(groupContext.owner, groupContext.executionOptions, msgPostfix, "itgendch889", LoggingLevel.Warning);

                            databaseMetadata = null;
                            objectDefinition = null;
                            available = false;
                        }
                        else
                        {
                            databaseMetadata = metadata;

                            // A successful status with null metadata does not throw.
                            // objectDefinition becomes null, and the case falls into the "table is
                            // not stored" branch below.
                            if (databaseMetadata == null)
                            {
                                objectDefinition = null;
                            }
                            else
                            {
                                string fullTableName = groupContext.fullTableName;

                                // A missing table name throws instead of returning unavailable,
                                // which aborts the association for this item.
                                if (fullTableName == null)
                                {
                                    throw new DraritixSystemException(groupContext.owner, groupContext.executionOptions, "itgendci474", "Missing table name.");
                                }

                                objectDefinition = databaseMetadata.GetObjectDefinitionByName(groupContext.owner, groupContext.executionOptions, groupContext.sqlExecutionStep, fullTableName);
                            }

                            // Only when the metadata contains a definition for the full table name
                            // is the container marked available. A missing table is traced at
                            // Debug level.
                            if (objectDefinition == null)
                            {
                                msgPostfix = $"Data container ID '{sourceDataContainerId}', partition '{groupContext.partitionCode}' on alias '{provider.DataContainerAlias}' for table '{groupContext.fullTableName}' not refreshed; the table is not stored in this data container.";

                                DraritixTrace.WriteLine(groupContext.owner, groupContext.executionOptions, msgPostfix, "itgendch890", LoggingLevel.Debug);

                                available = false;
                            }
                            else
                            {
                                available = true;
                            }
                        }
                    }
                }

                // This trace is written on every path that does not throw, including the
                // unavailable ones.
                DraritixTrace.WriteLine(groupContext.owner, groupContext.executionOptions, $"Associate data container '{sourceDataContainerId}' with the provider and metadata.", "itgendch891", LoggingLevel.Debug);

                return (provider, available, databaseMetadata, partitionCodes, objectDefinition);
            }
        }

        /// <summary>
        /// Builds the same nine-part tuple as ProjectGroup for groups keyed by string. Unlike
        /// ProjectGroup, it rejects an empty container name and does not call EnsureIdentifiersSet.
        /// </summary>
        private sealed class ContainerKeyBuilder
        {
            public GlobalState owner;
            public ExecutionOptions executionOptions;

            internal (string, string, decimal?, decimal, decimal, decimal, string, decimal, DcUpdateStrategy) BuildContainerKey(IGrouping<string, ObsoleteTablePartition> group)
            {
                ObsoleteTablePartition first = group.First();

                if (string.IsNullOrEmpty(first.DataContainerName))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendci398", "Missing data container ID.");
                }

                return (first.DataContainerName, first.FullQualifiedTableName, first.LastIssuedVersion, first.TablePartitionId, first.DataContainerKey, first.PartitionId, first.PartitionName, first.TableEntityId, first.UpdateStrategy);
            }
        }

        private sealed class RowValidator
        {
            public GlobalState owner;
            public ExecutionOptions executionOptions;

            /// <summary>
            /// Validates the row and hands back the same instance, so it can be used inside a
            /// Select projection. Any failure raised by ValidateConsistency propagates to the
            /// caller.
            /// </summary>
            internal ObsoleteTablePartition ValidateRow(ObsoleteTablePartition row)
            {
                row.ValidateConsistency(owner, executionOptions);

                return row;
            }
        }

        /// <summary>
        /// Body for refreshing one group of obsolete table partitions; one instance can serve every
        /// group. The counters are plain long fields so that they can be updated with Interlocked
        /// and passed by ref. Exceptions from all groups are collected in the shared ConcurrentBag.
        /// </summary>
        private sealed class ParallelRefreshRunner
        {
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            public DataCacheProvider cacheProvider;
            public IProviderManager manager;
            public string dataContainerAlias;
            public DcUpdateStrategy forcedUpdateStrategy;
            public SqlExecutionStep sqlExecutionStep;
            public long countWithDefaultLoading;
            public long countWithSmartSampling;
            public long countWithTrickleLoading;
            public long countUpdatedTablePartitions;
            public long countNoActionTablePartitions;
            public long countFailedTablePartitions;
            public long countWithFallbackToCompleteCopy;
            public long countParallelRuns;
            public long countTablePartitionRefreshes;
            public ConcurrentBag<Exception> allExceptions;

            /// <summary>
            /// The group key is (data container ID, partition name). The run counters are updated
            /// before the key is validated, so a group that throws for a missing key is still
            /// counted. For example, a group of three partitions adds 1 to countParallelRuns and 3
            /// to countTablePartitionRefreshes.
            /// </summary>
            internal void RefreshPartitionGroup(IGrouping<(string, string), ObsoleteTablePartition> parallelObsoleteTablePartitions, long index)
            {
                ObsoleteTablePartition[] obsoleteTablePartitions = parallelObsoleteTablePartitions.ToArray();

                // Interlocked keeps the totals correct when several groups update the same
                // instance concurrently.
                Interlocked.Increment(ref countParallelRuns);
                Interlocked.Add(ref countTablePartitionRefreshes, obsoleteTablePartitions.Length);

                if (string.IsNullOrEmpty(parallelObsoleteTablePartitions.Key.Item1))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendci403", "Missing data container ID.");
                }

                if (string.IsNullOrEmpty(parallelObsoleteTablePartitions.Key.Item2))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendci404", "Missing partition name.");
                }

                // The counters are passed by ref to this instance's fields, so the per-partition
                // refresh adds its loading-mode and outcome counts directly to the shared totals.
                cacheProvider.RefreshObsoleteTablePartitionsPerPartition(owner, executionOptions, manager, parallelObsoleteTablePartitions.Key.Item1, dataContainerAlias, parallelObsoleteTablePartitions.Key.Item2, obsoleteTablePartitions, index, forcedUpdateStrategy, allExceptions, sqlExecutionStep, ref countWithDefaultLoading, ref countWithSmartSampling, ref countWithTrickleLoading, ref countUpdatedTablePartitions, ref countNoActionTablePartitions, ref countFailedTablePartitions, ref countWithFallbackToCompleteCopy);
            }
        }

        /// <summary>
        /// Holds the arguments for reading the data currently held for a table partition version.
        /// partitionCode is used only by MatchesPartitionCode.
        /// </summary>
        private sealed class OldDataReader
        {
            public DataCacheProvider cacheProvider;
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            public SqlExecutionStep sqlExecutionStep;
            public IProviderManager manager;
            public string fullQualifiedName;
            public ObjectDefinition objectDefinition;
            public DcTable tbe;
            public DcTablePartitionVersion currentlyActiveTablePartitionVersion;
            public string partitionCode;

            internal YieldedResultSet ReadOldData()
            {
                return cacheProvider.GetOldData(owner, executionOptions, sqlExecutionStep, manager, fullQualifiedName, objectDefinition, tbe, currentlyActiveTablePartitionVersion);
            }

            /// <summary>
            /// Makes the same GetOldData call with the same arguments as ReadOldData. Each call
            /// performs a fresh read.
            /// </summary>
            internal YieldedResultSet ReadOldDataCopy()
            {
                return cacheProvider.GetOldData(owner, executionOptions, sqlExecutionStep, manager, fullQualifiedName, objectDefinition, tbe, currentlyActiveTablePartitionVersion);
            }

            internal bool MatchesPartitionCode(PartitionData partitionData)
            {
                // Uses ordinal string equality, so the match is case-sensitive and a null code
                // matches only a null code.
                return partitionData.PartitionCode == partitionCode;
            }
        }

        /// <summary>
        /// Converts key values from field-value records to the primary key's CLR type. The owner
        /// and options come from the linked OldDataReader.
        /// </summary>
        private sealed class PrimaryKeyConverter
        {
            public Type primaryKeyType;
            public string objectEntitySearched;
            public string primaryKeyName2;
            public OldDataReader oldDataContext;

            internal object ConvertPrimaryKey(FieldValueRecord record)
            {
                // When the record's ObjectEntity equals objectEntitySearched, its ObjectKey is
                // converted; otherwise its SubobjectKey is. For example, with "Order" searched, an
                // "Order" record yields ObjectKey and an "OrderLine" record yields SubobjectKey.
                return DataUtility.ConvertTo(oldDataContext.owner, oldDataContext.executionOptions, primaryKeyType, record.ObjectEntity == objectEntitySearched ? record.ObjectKey : record.SubobjectKey, null, false);
            }

            internal object ConvertPrimaryKeyCopy(FieldValueRecord record)
            {
                return DataUtility.ConvertTo(oldDataContext.owner, oldDataContext.executionOptions, primaryKeyType, record.ObjectEntity == objectEntitySearched ? record.ObjectKey : record.SubobjectKey, null, false);
            }

            internal bool MatchesPrimaryKeyColumn(DatabaseColumn column)
            {
                // Column names are compared ignoring case, so "ID" matches a primaryKeyName2 of
                // "id".
                return string.Equals(column.Name, primaryKeyName2, StringComparison.OrdinalIgnoreCase);
            }
        }

        private sealed class KnownNameSetFilter
        {
            public HashSet<string> knownUnobfuscatedNames;

            /// <summary>
            /// Returns true for names absent from the set. Case sensitivity depends on the comparer
            /// the set was built with.
            /// </summary>
            internal bool IsUnknownName(string name)
            {
                return !knownUnobfuscatedNames.Contains(name);
            }
        }

        private sealed class KnownNameSetStringFilter
        {
            public HashSet<string> knownUnobfuscatedNames;

            /// <summary>
            /// Same test as KnownNameSetFilter.IsUnknownName, over its own set.
            /// </summary>
            internal bool IsUnknownNameCopy(string name)
            {
                return !knownUnobfuscatedNames.Contains(name);
            }
        }

        private sealed class FieldNameRemapper
        {
            public ObfuscatedNames fieldNameMapping;
            public PrimaryKeyConverter primaryKeyContext;

            /// <summary>
            /// Clones the column under the name that fieldNameMapping returns for the column's
            /// current name. The owner and options are reached through the primary key converter's
            /// OldDataReader.
            /// </summary>
            internal DatabaseColumn RemapColumn(DatabaseColumn column)
            {
                DatabaseColumn remapped = column.Clone(primaryKeyContext.oldDataContext.owner, primaryKeyContext.oldDataContext.executionOptions, fieldNameMapping.GetFromUnobfuscated(primaryKeyContext.oldDataContext.owner, primaryKeyContext.oldDataContext.executionOptions, column.Name));

                // Origin is filled only when the clone has none, which keeps an existing origin
                // and otherwise records the pre-mapping column name.
                if (string.IsNullOrEmpty(remapped.Origin))
                {
                    remapped.Origin = column.Name;
                }

                return remapped;
            }
        }

        /// <summary>
        /// Keeps the old rows whose primary key was not among the changed rows, so they can be
        /// combined with the new data.
        /// </summary>
        private sealed class PrimaryKeyChangeFilter
        {
            public int oldDataPrimaryKeyIndex;
            public HashSet<object> primaryKeyValuesOnRowsChangedHashSet;
            public YieldedResultSet entireResultSet;

            internal bool IsNotChangedPrimaryKey(ISparseArray row)
            {
                object primaryKeyValue = row[oldDataPrimaryKeyIndex];

                // Rows with a null key are dropped. For example, with the changed set {5}, rows
                // keyed 5, 7 and null leave only the row keyed 7. HashSet<object> uses Equals, so
                // a boxed int 5 and a boxed decimal 5 count as different keys.
                return primaryKeyValue != null && !primaryKeyValuesOnRowsChangedHashSet.Contains(primaryKeyValue);
            }

            /// <summary>
            /// Returns the stored result set as it is.
            /// </summary>
            internal YieldedResultSet GetEntireResultSet()
            {
                return entireResultSet;
            }
        }

        private sealed class MessageGroupHolder
        {
            public MessageScope<string, string, string, string, string> grp;
            public Func<DcTablePartition, bool> partitionFilter;

            internal bool IsApplicationPartitionTable(DcTablePartition tablePartition)
            {
                // A table partition matches only with seeding approach 'T' and a partition whose
                // Name equals the scope's ApplicationPartition. A null partition is ruled out
                // before its name is read.
                return tablePartition.SeedingApproach == 'T' && tablePartition.Partition != null && tablePartition.Partition.Name == grp.ApplicationPartition;
            }
        }

        private sealed class ActiveVersionFilter
        {
            public DcTablePartitionVersion tablePartitionVersion;

            internal bool IsOtherActiveVersion(DcTablePartitionVersion version)
            {
                // Matches versions flagged active ('Y') other than the reference version. The
                // reference version is excluded by its Version number even if it is active.
                return version.ActiveFlag == 'Y' && version.Version != tablePartitionVersion.Version;
            }
        }

        private sealed class PartitionMatchFilter
        {
            public DcPartition partition;
            public Func<DcTablePartitionVersion, bool> versionFilter;

            internal bool IsInPartition(DcTablePartitionVersion version)
            {
                // Uses reference equality, so a distinct DcPartition object with equal values does
                // not match. Versions without a table partition never match.
                return version.TablePartition != null && ReferenceEquals(version.TablePartition.Partition, partition);
            }
        }

        private sealed class PartitionRefreshAction
        {
            public DataCacheProvider cacheProvider;
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            public SqlExecutionStep sqlExecutionStep;
            public ObjectDefinition objectDefinition;
            public QueryObject queryObject;
            public long? maxAgeDataMs;
            public string refreshOrigin;
            public DatabaseColumnDefinitionCollection resultFields;

            /// <summary>
            /// Its (item, index) signature fits a loop body over partition data. It forwards each
            /// PartitionData, together with the shared query and result field settings, to
            /// MaintainPartitionData.
            /// </summary>
            internal void RunRefresh(PartitionData partitionData, long index)
            {
                cacheProvider.MaintainPartitionData(owner, executionOptions, sqlExecutionStep, objectDefinition, resultFields, partitionData, queryObject, maxAgeDataMs, refreshOrigin);
            }
        }

        private sealed class ColumnRemapper
        {
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            public ObfuscatedNames fieldNameMapping;

            /// <summary>
            /// Performs the same clone-and-rename as FieldNameRemapper.RemapColumn, but holds owner
            /// and options directly. A missing Origin defaults to the column's pre-mapping name.
            /// </summary>
            internal DatabaseColumn RemapColumnWithOrigin(DatabaseColumn column)
            {
                DatabaseColumn remapped = column.Clone(owner, executionOptions, fieldNameMapping.GetFromUnobfuscated(owner, executionOptions, column.Name));

                if (string.IsNullOrEmpty(remapped.Origin))
                {
                    remapped.Origin = column.Name;
                }

                return remapped;
            }

            /// <summary>
            /// Identical in effect to RemapColumnWithOrigin.
            /// </summary>
            internal DatabaseColumn RemapColumnWithOriginCopy(DatabaseColumn column)
            {
                DatabaseColumn remapped = column.Clone(owner, executionOptions, fieldNameMapping.GetFromUnobfuscated(owner, executionOptions, column.Name));

                if (string.IsNullOrEmpty(remapped.Origin))
                {
                    remapped.Origin = column.Name;
                }

                return remapped;
            }
        }

        private sealed class ValuePositionResolver
        {
            public ResultSet valueRows;
            public ColumnRemapper remapperContext;

            internal int GetValuePosition(KeyValuePair<string, object> value)
            {
                // Looks up the position of the value's key as a column name among the value rows'
                // fields, using the Safe lookup variant.
                return valueRows.Fields.GetPositionByColumnNameSafe(remapperContext.owner, remapperContext.executionOptions, value.Key);
            }
        }

        /// <summary>
        /// Set-based column exclusions. Each method returns true when the name is absent from the
        /// respective set.
        /// </summary>
        private sealed class ColumnNameFilters
        {
            public HashSet<string> repositoryColumnNames;
            public HashSet<string> backingDatabaseFieldNames;

            internal bool IsNotRepositoryColumn(DatabaseColumn column)
            {
                return !repositoryColumnNames.Contains(column.Name);
            }

            internal bool IsNotBackingFieldColumn(DatabaseColumn column)
            {
                return !backingDatabaseFieldNames.Contains(column.Name);
            }

            internal bool IsNotRepositoryName(string name)
            {
                return !repositoryColumnNames.Contains(name);
            }
        }

        private sealed class BackingColumnMatcher
        {
            public string backingDatabaseColumnName;

            internal bool MatchesBackingColumn(DatabaseColumn column)
            {
                // The comparison is exact and case-sensitive, unlike MatchesPrimaryKeyColumn.
                return column.Name == backingDatabaseColumnName;
            }
        }

        private sealed class FieldNameFilter
        {
            public HashSet<string> fieldNames;

            internal bool IsNotListedField(DatabaseColumn column)
            {
                // Returns true for columns whose name is not in fieldNames.
                return !fieldNames.Contains(column.Name);
            }
        }

        private sealed class SampleResultSetReader
        {
            public DataCacheProvider sampleProvider;
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            public SqlExecutionStep sqlExecutionStep;
            public YieldedResultSet yieldedResultSetSample;

            /// <summary>
            /// Turns the yielded sample into a ResultSet through CreateSampleResultSet only when
            /// called, so creation of the sample result set is deferred to the caller.
            /// </summary>
            internal ResultSet ReadSampleResultSet()
            {
                return sampleProvider.CreateSampleResultSet(owner, executionOptions, sqlExecutionStep, yieldedResultSetSample);
            }
        }

        /// <summary>
        /// Body for deleting one table's obsolete partition versions. dateStartMethodUtc marks the
        /// start of the whole operation and maxRuntimeDatabaseSec is its overall time budget, so
        /// every group gets only the time that remains.
        /// </summary>
        private sealed class DropRequestState
        {
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            public int? maxRuntimeDatabaseSec;
            public DataCacheProvider cacheProvider;
            public SqlExecutionStep sqlExecutionStep;
            public string context;
            public DateTime dateStartMethodUtc;

            /// <summary>
            /// The group key is the table name. The first version, its table partition and its
            /// table are validated. The facts are then deleted, an event log entry is registered
            /// and, last, the versions are marked as dropped.
            /// </summary>
            internal void DeleteObsoletePartitions(IGrouping<string, DcTablePartitionVersion> group, long index)
            {
                DateTime startUtc = DateTime.UtcNow;

                // FirstOrDefault also yields null when the group's first element is itself null,
                // and that case gets the same exception.
                DcTablePartitionVersion firstVersion = group.FirstOrDefault();

                if (firstVersion == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendci391", "Could not retrieve first table partition version.");
                }

                firstVersion.Validate(owner, executionOptions);

                DcTablePartition tablePartition = firstVersion.TablePartition;
                tablePartition.Validate(owner, executionOptions);

                DcTable table = tablePartition.Table;
                table.Validate(owner, executionOptions);

                string tableName = group.Key;

                if (string.IsNullOrEmpty(tableName))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendci392", "Could not retrieve table name.");
                }

                // This identity Select is lazy and is enumerated only inside the delete call.
                IEnumerable<DcTablePartitionVersion> versions = group.Select(v => v);

                int? remainingRuntimeSec;

                if (!maxRuntimeDatabaseSec.HasValue)
                {
                    remainingRuntimeSec = null;
                }
                else
                {
                    // The elapsed time is truncated to whole seconds. For example, a 600 s budget
                    // with the method started 250.7 s ago gives elapsed 250 and remaining 350.
                    // Once the budget is exceeded, the remaining value is negative and is passed
                    // on as it is.
                    int elapsedSec = (int)(startUtc - dateStartMethodUtc).TotalSeconds;

                    remainingRuntimeSec = maxRuntimeDatabaseSec.Value - elapsedSec;
                }

                long countDeleted = cacheProvider.DeleteFactsTablePartitionVersions(owner, executionOptions, sqlExecutionStep, tableName, versions, table, false, false, context, remainingRuntimeSec);

                // The message is formatted from a translated template with the deleted row count,
                // table name, context and remaining seconds. The entry is tied to the table's
                // container, ID and label, and starts at this group's start time.
                DcEventLog eventLog = new DcEventLog
                ( owner
                , executionOptions
                , "itgendch616"
                , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch616_user_message_par4"), countDeleted, tableName, context, remainingRuntimeSec)
                , table.DataContainer.Id
                , table.Id
                , null
                , null
                , null
                , startUtc
                , null
                , null
                , null
                , null
                , null
                , null
                , table.Label
                , null
                , null
                , null
                );

                cacheProvider.RegisterEventLog(owner, executionOptions, sqlExecutionStep, eventLog, false);

                // Versions are marked as dropped only after the delete and the event log both
                // succeed; if either throws, the versions keep their state.
                cacheProvider.SetPartitionVersionsDropped(owner, executionOptions, sqlExecutionStep, "itgendch292", group.ToArray());
            }
        }

        private sealed class DecimalValueReader
        {
            public GlobalState owner;
            public ExecutionOptions executionOptions;

            internal decimal ReadDecimal(ISparseArray row)
            {
                // Reads the first column as a decimal; a value that converts to null becomes 0.
                // For example, a null cell gives 0m.
                return DataUtility.ConvertToDecimal(owner, executionOptions, row[0]).GetValueOrDefault();
            }

            internal decimal ReadDecimalCopy(ISparseArray row)
            {
                return DataUtility.ConvertToDecimal(owner, executionOptions, row[0]).GetValueOrDefault();
            }
        }

        private sealed class KeptPartitionIdFilter
        {
            public HashSet<decimal> tpnIdsToKeep;

            /// <summary>
            /// Returns true for table partition IDs not in tpnIdsToKeep.
            /// </summary>
            internal bool IsNotKeptPartition(decimal id)
            {
                return !tpnIdsToKeep.Contains(id);
            }
        }
    }
}
