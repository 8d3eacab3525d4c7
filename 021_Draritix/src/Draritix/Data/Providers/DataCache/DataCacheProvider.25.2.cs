using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Provider of data cache support operations.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Ensures the specified table exists in the database.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void EnsureTableExists(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingProvider, string nonStandardizedPartitionCode, TableSpecification tableSpecification, int preferredSqlDdlPerBatch)
    {
        if (tableSpecification == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch182", "Table missing.");
        }

        if (string.IsNullOrEmpty(tableSpecification.Name))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch183", "Table name missing.");
        }

        // The start time is taken after the argument checks, so only the trace and the backing
        // call are timed.
        var ensureTableExistsDuration = DateTime.UtcNow;

        DraritixTrace.WriteLine(owner, executionOptions, $"Ensure that table '{tableSpecification.Name}' exists in the backing database.", "itgendci075");

        if (backingProvider == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch001", "Can not check repository data model. There is no active connection.");
        }

        // When the primary key column is not declared, one is appended to the caller's
        // specification. It is a nullable decimal with precision 15 and scale 0, so it holds whole
        // numbers up to 999,999,999,999,999. A later call finds it by name and does not add it
        // twice.
        var idColumnSpecification = tableSpecification.Columns.Where(v => v.Name == tableSpecification.PrimaryKeyFieldName).FirstOrDefault();
        if (idColumnSpecification == null)
        {
            idColumnSpecification = new ColumnSpecification(owner, executionOptions, tableSpecification.PrimaryKeyFieldName, "decimal", null, null, 15, 0, false, null);
            tableSpecification.Columns.Add(idColumnSpecification);
        }

        var result = backingProvider.EnsureTableExists(owner, executionOptions, sqlExecutionStep, nonStandardizedPartitionCode, tableSpecification, preferredSqlDdlPerBatch);
        if (!result.IsSuccessState())
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch326", $"Could not create table '{tableSpecification.Name}' due to status '{result}'.");
        }

        var durationMs = (DateTime.UtcNow - ensureTableExistsDuration).TotalMilliseconds;
        // Slow checks are only traced, never failed. For example, 730 ms logs "took 730 ms".
        if (durationMs > 500)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Warning, validation of table '{tableSpecification.Name}' took {durationMs:N0} ms, which is quite long.", "itgendci076");
        }
    }

    private void EnsureColumnExists(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider, TableSpecification table, string columnName, string dotnetDataType, int? size, short? precision, short? scale, bool notNull, string defaultValue, string minimumValue, string maximumValue, string deniedValues, string domainCode, string description)
    {
        if (string.IsNullOrEmpty(columnName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch501", "Missing column name.");
        }

        // The 26-character limit applies to the name as given, before standardization. A
        // 27-character name fails unless it is listed in ngz.
        if (columnName.Length > 26 && !ngz.Contains(columnName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch502", $"Column name '{columnName}' exceeds maximum length of {26:N0} characters.");
        }

        // The column is registered under the identifier returned by the provider, not under the
        // raw columnName.
        var columnNameNonStandardized = provider.GetStandardizedIdentifier(owner, executionOptions, columnName, true);
        var columnDescription = (string?)null;

        // This only extends the in-memory table specification; no database call is made here.
        table.Columns.Add(new ColumnSpecification(owner, executionOptions, columnNameNonStandardized, dotnetDataType, columnDescription, size, precision, scale, notNull, defaultValue, minimumValue, maximumValue, deniedValues, domainCode, description));
    }

    /// <summary>
    /// Maintains the data container metadata in the cache.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private DcDataContainer MaintainDataContainer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sourceDataContainerId, bool autoCreate)
    {
        try
        {
            // Only one thread at a time can hold the upgradeable read lock, so the lookup and any
            // registration below are serialized, while plain readers of nha can still proceed. A
            // cache hit returns here without ever taking the write lock.
            nhb.EnterUpgradeableReadLock();
            try
            {
                if (nha == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch123", "Data containers definition missing.");
                }

                // The placeholder ID for an unset container is rejected before any lookup or
                // registration.
                if (sourceDataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendci239", "The data container has an invalid value '" + sourceDataContainerId + "'.");
                }

                if (nha.TryGetValue(sourceDataContainerId, out DcDataContainer dataContainer))
                {
                    return dataContainer;
                }

                if (BackingDatabaseProvider == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch069", "Backing database provider not available.");
                }

                var provider = GetBackingAnsiSqlProvider(owner, executionOptions, sqlExecutionStep);

                // This upgrades to the write lock, which waits until other readers leave. It must
                // be held before nha is written below.
                nhb.EnterWriteLock();
                try
                {
                    ResultSet resultSet;

                    var columns = GetMetadataColumns(owner, executionOptions, sqlExecutionStep, GetMetadataTable());

                    columns.Add(owner, executionOptions, GetUnclassifiedColumn());
                    var nameColumn = columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "name", "string"));
                    var tableCodeColumn = columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "table_code", "string"));
                    var descriptionColumn = columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "description", "string"));
                    var mainViewPrefixColumn = columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_overall_view_name_prefix", "string"));
                    var mainViewPostfixColumn = columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_overall_view_name_postfix", "string"));

                    var queryObject = new QueryObject();
                    queryObject.AddFilter(owner, executionOptions, nameColumn, CompareOperator.Equals, sourceDataContainerId);
                    (ActionResultStatus returnValue, ResultSet? returnValue2, _) = provider.Fetch(owner, executionOptions, sqlExecutionStep, columns, queryObject);
                    // Each metadata request is counted once, both here and after the insert and
                    // read-back.
                    AddAmountOfRequestsForLevel(owner, executionOptions, sqlExecutionStep, "count-metadata-data-containers-select", 1);
                    var result2 = returnValue;
                    resultSet = returnValue2;
                    if (!result2.IsSuccessState()) throw new DraritixSystemException(owner, executionOptions, "itgendch003", (string)$"Invalid result status '{result2}'.");

                    // Registration only starts when the result has non-null Data with zero rows.
                    if (resultSet?.Data != null && resultSet.Data.Count == 0)
                    {
                        if (autoCreate)
                        {
                            var currentTableCodes = nha.Values.Select(v => v.TableCode).ToArray();

                            var tableCode = GetNewTableCode(owner, executionOptions, sqlExecutionStep, currentTableCodes, 100);

                            DraritixTrace.WriteLine(owner, executionOptions, $"Register data container ID '{sourceDataContainerId}' with table code '{tableCode}'.", "itgendci077");

                            ParameterList values1 = new ParameterList();
                            values1.Add(owner, executionOptions, nameColumn.Name, "string", sourceDataContainerId);
                            values1.Add(owner, executionOptions, tableCodeColumn.Name, "string", tableCode);
                            values1.Add(owner, executionOptions, descriptionColumn.Name, "string");
                            values1.Add(owner, executionOptions, mainViewPrefixColumn.Name, "string");
                            values1.Add(owner, executionOptions, mainViewPostfixColumn.Name, "string");

                            EnsureTableExists(owner, executionOptions, sqlExecutionStep, provider, columns, values1, "itgendch771");
                            EnsureColumnsExist(owner, executionOptions, sqlExecutionStep, provider, columns, values1, false);
                            if (string.IsNullOrEmpty(sourceDataContainerId))
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgendch102", "Data container ID missing.");
                            }
                            if (string.IsNullOrEmpty(tableCode))
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgendch103", "Table code missing.");
                            }

                            // The empty-name and table-code checks above run before this insert,
                            // so no metadata row is written without them.
                            var result3 = provider.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, columns, values1).Item1;
                            if (!result3.IsSuccessState()) throw new DraritixSystemException(owner, executionOptions, "itgendch004", (string)$"Invalid result status '{result3}'.");

                            AddAmountOfRequestsForLevel(owner, executionOptions, sqlExecutionStep, "count-metadata-data-containers-insert", 1);

                            (ActionResultStatus returnValue4, ResultSet? returnValue5, _) = provider.Fetch(owner, executionOptions, sqlExecutionStep, columns, queryObject);
                            AddAmountOfRequestsForLevel(owner, executionOptions, sqlExecutionStep, "count-metadata-data-containers-select", 1);
                            var result5 = returnValue4;
                            resultSet = returnValue5;
                            if (!result5.IsSuccessState()) throw new DraritixSystemException(owner, executionOptions, "itgendch005", (string)$"Invalid result status '{result5}'.");
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "The data container ID '" + sourceDataContainerId + "' was not registered; auto create is disabled.", "itgendci221");
                        }
                    }

                    // This is reached with an empty result either when auto create is off or when
                    // the read-back still finds no row. Both end in the not-found error with
                    // suggested similar names.
                    if (resultSet?.Data != null && resultSet.Data.Count == 0)
                    {
                        var allValues = nha.Keys.ToArray();
                        var alternatives = sourceDataContainerId.GetSimilarAlternatives(owner, executionOptions, allValues);
                        string resolution;
                        if (string.IsNullOrEmpty(alternatives))
                        {
                            resolution = "Register the data container first.";
                        }
                        else
                        {
                            resolution = "Register the data container first or choose one of the alternatives: " + alternatives + ".";
                        }

                        throw new DraritixSystemException(owner, executionOptions, "itgendch070", "Could not find data container with ID '" + sourceDataContainerId + "'.", resolution);
                    }

                    var dataContainers = resultSet.MapTo<DcDataContainer>(owner, executionOptions, sqlExecutionStep, null, columns).ToList();

                    if (dataContainers == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgendch362", "Could not determine data container mapping for '" + sourceDataContainerId + "'.");
                    }

                    // Exactly one metadata row must match the name; duplicate rows for one name
                    // are rejected here.
                    if (dataContainers.Count != 1)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgendch363", "Could not determine data container mapping for '" + sourceDataContainerId + "'.");
                    }

                    dataContainer = dataContainers.Single();

                    // Cached under the requested ID, so later calls return at the TryGetValue
                    // above without a database round trip.
                    nha[sourceDataContainerId] = dataContainer;
                }
                finally
                {
                    nhb.ExitWriteLock();
                }

                // The write lock has already been released here, but the upgradeable read lock is
                // still held until the finally below.
                return dataContainer;
            }
            finally
            {
                nhb.ExitUpgradeableReadLock();
            }
        }
        catch (System.Exception ex)
        {
            // Context is attached to any exception from this method, including the early
            // validation errors, and then rethrown with "throw;" to keep the original stack trace.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-data-container-id", sourceDataContainerId);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-data-container-auto-create", autoCreate);

            throw;
        }
    }

    /// <summary>
    /// Maintains the specified partition in the specified data container.
    /// </summary>
    private DcPartition MaintainPartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sourceDataContainerId, string? partitionName, ObjectDefinition objectDefinition, bool autoCreate)
    {
        try
        {
            // Objects that are not partition specific always use the "DEFAULT" partition.
            // Partition-specific ones use the given name, falling back to "DEFAULT".
            if (objectDefinition.IsPartitionSpecific)
            {
                partitionName = partitionName.IfNullOrEmpty("DEFAULT");
            }
            else
            {
                partitionName = "DEFAULT";
            }

            // The container is resolved first because the partition row is filtered and inserted
            // by dataContainer.Id. With autoCreate this may also register the container.
            var dataContainer = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, autoCreate);

            if (dataContainer == null)
            {
                return null!;
            }

            if (dataContainer.Partitions.TryGetValue(partitionName, out DcPartition partition))
            {
                return partition;
            }

            ResultSet resultSet;

            var provider = GetBackingAnsiSqlProvider(owner, executionOptions, sqlExecutionStep);

            List<DcPartition> partitions;

            // nhc serializes the select, insert and read-back for partitions, so two callers
            // cannot both find no row and register the same partition.
            lock (nhc)
            {
                var columns = GetMetadataColumns(owner, executionOptions, sqlExecutionStep, GetMetadataPartitionTable());

                var dataContainerIdColumn = columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "dcr_id", "decimal"));
                var tableCodeColumn = columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "table_code", "string"));
                var viewCodeColumn = columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "view_code", "string"));
                var nameColumn = columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "name", "string"));

                var queryObject = new QueryObject();
                queryObject.AddFilter(owner, executionOptions, dataContainerIdColumn, CompareOperator.Equals, dataContainer.Id);
                queryObject.AddFilter(owner, executionOptions, nameColumn, CompareOperator.Equals, partitionName);
                (ActionResultStatus returnValue, ResultSet? returnValue2, _) = provider.Fetch(owner, executionOptions, sqlExecutionStep, columns, queryObject);
                AddAmountOfRequestsForLevel(owner, executionOptions, sqlExecutionStep, "count-metadata-partitions-select", 1);
                var result = returnValue;
                resultSet = returnValue2;
                if (!result.IsSuccessState()) throw new DraritixSystemException(owner, executionOptions, "itgendch006", (string)$"Invalid result status '{result}'.");

                if (resultSet?.Data != null && resultSet.Data.Count == 0)
                {
                    if (autoCreate)
                    {
                        nhb.EnterReadLock();
                        string[] alreadyAllocatedCodes;
                        try
                        {
                            // Codes are gathered from the partitions of every cached container,
                            // not just this one, so a new partition table code avoids all of them.
                            // Only nhb's read lock is held, and it is released before the code is
                            // allocated.
                            alreadyAllocatedCodes = nha.SelectMany(v => v.Value.Partitions.Select(p => p.Value.TableCode)).ToArray();
                        }
                        finally
                        {
                            nhb.ExitReadLock();
                        }

                        var tableCode = GetNewTableCode(owner, executionOptions, sqlExecutionStep, alreadyAllocatedCodes, 100);

                        DraritixTrace.WriteLine(owner, executionOptions, $"Register partition '{partitionName}' for data container ID '{sourceDataContainerId}' with table code '{tableCode}'.", "itgendci224");

                        ParameterList values = new ParameterList();
                        values.Add(owner, executionOptions, dataContainerIdColumn.Name, "decimal", dataContainer.Id);
                        values.Add(owner, executionOptions, nameColumn.Name, "string", partitionName);
                        values.Add(owner, executionOptions, tableCodeColumn.Name, "string", tableCode);
                        if (string.IsNullOrEmpty(tableCode))
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgendch105", "Table code missing.");
                        }

                        // The partition name doubles as view code only when it is at most 10
                        // characters. For example, "DEFAULT" (7) is stored as is, while an
                        // 11-character name stores null.
                        var viewCode = partitionName.Length <= 10 ? partitionName : null;
                        values.Add(owner, executionOptions, viewCodeColumn.Name, "string", viewCode);

                        EnsureTableExists(owner, executionOptions, sqlExecutionStep, provider, columns, values, "itgendch772");
                        EnsureColumnsExist(owner, executionOptions, sqlExecutionStep, provider, columns, values, false);

                        var result3 = provider.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, columns, values, partitionName).Item1;
                        if (!result3.IsSuccessState()) throw new DraritixSystemException(owner, executionOptions, "itgendch007", (string)$"Invalid result status '{result3}'.");

                        AddAmountOfRequestsForLevel(owner, executionOptions, sqlExecutionStep, "count-metadata-partitions-insert", 1);

                        (ActionResultStatus returnValue4, ResultSet? returnValue5, _) = provider.Fetch(owner, executionOptions, sqlExecutionStep, columns, queryObject);
                        var result5 = returnValue4;
                        resultSet = returnValue5;
                        if (!result5.IsSuccessState()) throw new DraritixSystemException(owner, executionOptions, "itgendch008", (string)$"Invalid result status '{result5}'.");
                        AddAmountOfRequestsForLevel(owner, executionOptions, sqlExecutionStep, "count-metadata-partitions-select", 1);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Register partition '{partitionName}' for data container ID '{sourceDataContainerId}' was not registered; auto create is disabled.", "itgendci222");
                    }
                }

                if (resultSet?.Data != null && resultSet.Data.Count == 0)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch071", $"Could not find partition for partition '{partitionName}' in data container with ID '{sourceDataContainerId}'.");
                }
            }

            partitions = resultSet.MapTo<DcPartition>(owner, executionOptions, sqlExecutionStep).ToList();

            if (partitions == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch364", $"Could not determine partition mapping for partition '{partitionName}' in data container with ID '{sourceDataContainerId}'.");
            }

            // Exactly one row must match the container ID and partition name; the count is
            // included in the message.
            if (partitions.Count != 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch365", $"Could not determine partition mapping for partition '{partitionName}' in data container with ID '{sourceDataContainerId}'. Retrieved {partitions.Count:N0} rows.");
            }

            partition = partitions.Single();
            // The back-reference is set before the partition is cached, so cached entries always
            // point to their container.
            partition.DataContainer = dataContainer;
            // Cached under the normalized name, so later calls that resolve to the same name, such
            // as "DEFAULT", hit the lookup above.
            dataContainer.Partitions[partitionName] = partition;

            return partition;
        }
        catch (System.Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-partition-data-containerid", sourceDataContainerId);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-partition-name", partitionName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-partition-auto-create", autoCreate);

            throw;
        }
    }
}
