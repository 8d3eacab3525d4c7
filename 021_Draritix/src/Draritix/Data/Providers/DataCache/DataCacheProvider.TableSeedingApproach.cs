/*
 * Changes the seeding approach of a cached table across a chosen set of partitions. It resolves
 * the data container, its data provider and the table's cache entry, then hands each partition to
 * SetTablePartitionSeedingApproach in parallel. The container comes from the given alias or, when
 * none is given, from the manager's active connection provider. Each failed lookup along that
 * chain stops the call with a validation or system exception. The partition set depends on
 * SetPartitionMode: all partitions the cache holds for the table, one explicit code, or the
 * provider's selected partitions limited to those the cache holds. Per-partition counts are summed
 * atomically into the returned total, and any exception leaves with the call's inputs and the
 * partial count added to its Data.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Single point of access to a group configuration of connection providers, transformation providers and optimization providers which
    /// use an intermediate directed acyclic graph caching mechanism/backing database to offer incremental provider access as if it is a
    /// single provider.
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {

        /// <summary>
        /// Sets the seeding approach for a data container.
        /// </summary>
        /// <param name="owner">Owner of resources.</param>
        /// <param name="executionOptions">Execution Execution options.</param>
        /// <param name="sqlExecutionStep">Current execution step.</param>
        /// <param name="manager">Provider manager to get other providers from.</param>
        /// <param name="fullTableName">Name of the table which should get a new seeding approach for its partition(s).</param>
        /// <param name="dataContainerAlias">Data container alias.</param>
        /// <param name="partitionMode">Partition Mode.</param>
        /// <param name="partitionCode">Partition code when applicable; otherwise null.</param>
        /// <param name="seedingApproach">Seeding approach.</param>
        /// <param name="agreementCode">Customer agreement code.</param>
        /// <returns>Records affected.</returns>
        public long SetTableSeedingApproach(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            string fullTableName,
            string dataContainerAlias,
            SetPartitionMode partitionMode,
            string partitionCode,
            DcUpdateStrategy seedingApproach,
            string agreementCode)
        {
            // The backing database must be open before MaintainDataContainer, MaintainTable and
            // the partition reads below use the cache, so this runs first and outside the try
            // block.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            DraritixTrace.WriteLine(owner, executionOptions, $"Change table '{fullTableName}' seeding approach to {seedingApproach} for all selected partitions in mode {partitionMode}. Agreement code is '{agreementCode}'.", "itgendci006");

            // Running total of affected records; it is declared before the try so the catch block
            // can report how much was changed before a failure.
            long result = 0;
            // Stays null until a container is resolved, so an exception thrown before that point
            // carries a null container id in its Data.
            string dataContainerId = null;

            try
            {
                // An explicit alias picks the container through the manager; without one, the
                // active connection provider's container is used.
                if (!String.IsNullOrEmpty(dataContainerAlias))
                {
                    // The null-conditional makes a missing provider for the alias look the same as
                    // a provider without a container id, and both lead to the dch342 validation
                    // error.
                    dataContainerId = manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAlias, true)?.DataContainerId;

                    if (String.IsNullOrEmpty(dataContainerId))
                    {
                        throw new
                            ValidationException(owner, executionOptions,
                                "itgendch342",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch342_user_message_par1").FormatSafe(dataContainerAlias));
                    }

                    // Besides an empty id, an id equal to
                    // DraretroBasicUtility.DataContainerIdBeforeSet is refused, as a system error
                    // rather than a validation error.
                    if (dataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet)
                    {
                        throw new
                            DraritixSystemException(owner, executionOptions,
                                "itgendci241",
                                $"The data container has an invalid value '{dataContainerId}'.");
                    }
                }
                else
                {
                    // No alias was given, so the container id comes from the manager's active
                    // connection provider; an empty id there is reported with dch360.
                    dataContainerId = manager.ActiveConnectionProvider.DataContainerId;

                    if (String.IsNullOrEmpty(dataContainerId))
                    {
                        throw new
                            ValidationException(owner, executionOptions,
                                "itgendch360",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch360_user_message"));
                    }
                }

                // Looks up the cache's record for the container id; a null record is reported as a
                // validation error naming the alias, which is null or empty on the no-alias path.
                DcDataContainer dataContainer = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, dataContainerId, false);

                if (dataContainer == null)
                {
                    throw new
                        ValidationException(owner, executionOptions,
                            "itgendch343",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch343_user_message_par1").FormatSafe(dataContainerAlias));
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Use data container '{dataContainer.Name}' with ID '{dataContainerId}'.",
                        "itgendci007");
                }

                // The data provider is looked up with the container's Name, and that name is also
                // passed to MaintainTable below.
                IDataProvider dataProvider = manager.GetActiveDataProviderByDataContainerId(owner, executionOptions, dataContainer.Name);

                if (dataProvider == null)
                {
                    throw new
                        ValidationException(owner, executionOptions,
                            "itgendch344",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch344_user_message_par1").FormatSafe(dataContainer.Name));
                }

                // The call returns a status and the metadata as a pair; only a success status lets
                // the metadata in Item2 be used, otherwise the status is put into a system
                // exception.
                var targetMetadataResult = dataProvider.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);

                if (!targetMetadataResult.Item1.IsSuccessState())
                {
                    throw new
                        DraritixSystemException(owner, executionOptions,
                            "itgendch450",
                            $"Could not retrieve metadata for the data container with name '{dataContainer.Name}' and ID '{dataContainerId}'; status '{targetMetadataResult.Item1}'.");
                }

                DatabaseMetadata targetMetadata = targetMetadataResult.Item2;

                // The table's definition is resolved by its full name from the target metadata and
                // handed to MaintainTable, which yields the cache entry whose TablePartitions
                // drive the partition choice.
                ObjectDefinition tableDesignHandle = targetMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullTableName);

                DcTable dcTable = MaintainTable(owner, executionOptions, sqlExecutionStep, dataContainer.Name, dataProvider, tableDesignHandle, false, null, false, out DcDataContainer _);

                if (dcTable == null)
                {
                    throw new
                        ValidationException(owner, executionOptions,
                            "itgendch345",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch345_user_message_par2").FormatSafe(fullTableName, dataContainerId));
                }

                // Counted only after the container, provider and table all resolved, so requests
                // rejected by the checks above are not counted.
                CountMetaDataServedRequest(owner, executionOptions, sqlExecutionStep, seedingApproach);


                string[] partitionCodes;

                switch (partitionMode)
                {
                    case SetPartitionMode.All:
                        // TablePartitions is read under m_lockPartitionChange and copied to an
                        // array, so the parallel loop works on a fixed snapshot; a table with no
                        // partitions gives an empty array and a result of 0.
                        lock (m_lockPartitionChange)
                        {
                            partitionCodes = dcTable.TablePartitions.Select(value => value.Partition.Name).ToArray();
                        }

                        break;
                    case SetPartitionMode.SpecificList:
                        // Only a single code can be given in this mode; it becomes a one-element
                        // array, and a null or empty code is a validation error.
                        if (!String.IsNullOrEmpty(partitionCode))
                        {
                            partitionCodes = new[] { partitionCode };
                        }
                        else
                        {
                            throw new
                                ValidationException(owner, executionOptions,
                                    "itgendch424",
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch424_user_message_par1").FormatSafe(dataContainerId));
                        }

                        break;
                    case SetPartitionMode.Default:
                        // Default mode starts from the partitions selected on the data provider; a
                        // failed status, a null result or null SelectedPartitionCodes all end in
                        // the dch505 error below.
                        var partitionsResult = dataProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false, true);

                        if (partitionsResult.Item1.IsSuccessState() && partitionsResult.Item2 != null)
                        {
                            partitionCodes = partitionsResult.Item2.SelectedPartitionCodes?.ToArray();
                        }
                        else
                        {
                            partitionCodes = null;
                        }

                        if (partitionCodes == null)
                        {
                            var valiExc =
                                new
                                    ValidationException(owner, executionOptions,
                                        "itgendch505",
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch505_user_message_par1").FormatSafe(dataContainerId),
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch505_hint"));

                            // Adds the provider's properties to the exception before it is thrown,
                            // so the error shows which provider had no selected partitions.
                            dataProvider.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, valiExc);

                            throw valiExc;
                        }

                        lock (m_lockPartitionChange)
                        {
                            // Keeps only selected codes that the cache also holds for the table,
                            // e.g. selected {A, B, C} and cached {B, C, D} give {B, C}; an empty
                            // intersection changes nothing and returns 0.
                            partitionCodes = partitionCodes.Intersect(dcTable.TablePartitions.Select(value => value.Partition.Name)).ToArray();
                        }

                        break;
                    default:
                        throw new
                            DraritixSystemException(owner, executionOptions,
                                "itgendci220",
                                $"Unsupported partition mode '{partitionMode}'.");
                }

                if (partitionCodes != null)
                {
                    // Partitions are processed concurrently, with no more workers than
                    // MaximumRefreshCountServingParallel, and each worker adds its count to result
                    // through Interlocked.Add.
                    ParallelUtility.ForEachWithAggregatedExceptions(owner, executionOptions,
                        partitionCodes,
                        new ParallelOptions
                        {
                            MaxDegreeOfParallelism = MaximumRefreshCountServingParallel
                        },
                        (partitionCodeToAssign, state, partitionIndex) =>
                        {
                            // Each partition is changed as SetTablePartitionSeedingApproach changes one
                            // partition; the count is summed across the parallel workers.
                            System.Threading.Interlocked.Add(ref result, SetTablePartitionSeedingApproach(owner, executionOptions, sqlExecutionStep, manager, fullTableName, partitionCodeToAssign, dataContainerAlias, seedingApproach, agreementCode));
                        },
                        YieldedResultSet.Shuffle);
                }
                else
                {
                    throw new
                        ValidationException(owner, executionOptions,
                            "itgendch425",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch425_user_message"));
                }

                // The sum of the records affected reported by each partition change.
                return result;
            }
            catch (Exception ex)
            {
                // Before rethrowing, the inputs, the resolved container id and the count summed so
                // far are added to the exception's Data under fixed keys.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-container-id", dataContainerId, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-rows-affected", result, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-container-alias", dataContainerAlias, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-table-name", fullTableName, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-partition-code", partitionCode, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-agreement-code", agreementCode, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-partition-mode", partitionMode, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-seeding-approach", seedingApproach, false);

                // A bare throw rethrows the same exception with its original stack trace, now
                // carrying the added Data entries.
                throw;
            }
        }
    }
}
