/*
 * Changes how one table partition in the DataCache metadata is seeded, and returns 1 whenever it
 * does not throw. It finds the data container from an alias, or from the active connection when
 * the alias is empty. It then loads the container's database metadata and looks up the container,
 * table, partition and table-partition records; a missing record raises a ValidationException. The
 * requested strategy is turned into a one-character code. Only when that code differs from the
 * stored one does the method write the code and an activation timestamp to the partitions
 * collection and then mirror them on the in-memory record. Webhooks are configured before that
 * write for trickle loading and after it for the other strategies.
 */
using System;
using Draritix.Basics;
using Draritix.Data.Providers;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Sets the table partition seeding approach.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">SQL Execution Step owning this service.</param>
    /// <param name="manager">Database provider manager.</param>
    /// <param name="fullTableName">Full qualified name of the table (including [] brackets).</param>
    /// <param name="partitionName">Name of the partition to maintain.</param>
    /// <param name="dataContainerAlias">Optional alias of the data container; this is not the same as name or ID.</param>
    /// <param name="seedingApproach">Seeding approach; empty to switch to self maintenance.</param>
    /// <param name="agreementCode">Agreement code to check</param>
    /// <returns>Number of seeded rows.</returns>
    public long SetTablePartitionSeedingApproach(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        String fullTableName,
        String partitionName,
        String dataContainerAlias,
        DcUpdateStrategy seedingApproach,
        String agreementCode)
    {
        // Opens the backing database first, because all of the DataCache lookups and the metadata
        // update below depend on it.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // This trace is written before any validation, so the requested change and agreement code
        // are logged even when a later check throws.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Change table '{fullTableName}' partition '{partitionName}' seeding approach to {seedingApproach}. " +
            $"Agreement code is '{agreementCode}'.",
            "itgendci008");

        // Either branch can leave this null, and a null value stops the call with itgendch347.
        IDataProvider? providerForContainer;

      // Empty alias refers to last dma_connect.
        if (String.IsNullOrEmpty(dataContainerAlias))
        {
            // An empty or null alias takes the manager's current active connection provider.
            providerForContainer = manager.ActiveConnectionProvider;
        }
        else
        {
            providerForContainer =  manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAlias,
                true);

        }

        if (providerForContainer == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendch347",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch347_user_message"));
        }

        // Find the data container in the DataCache database.
        DcDataContainer? dataContainer =
            MaintainDataContainer(
                owner,
                executionOptions,
                sqlExecutionStep,
                providerForContainer.DataContainerId,
                false);

        // A null container means the provider's DataContainerId has no DataCache record, so the
        // call fails with itgendch348.
        if (dataContainer == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendch348",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch348_user_message_par1")
                    .FormatSafe(providerForContainer.DataContainerId));
        }

        // A failed metadata request raises a system exception rather than a validation error, and
        // the message includes the container name, alias and ID.
        var (dataProviderCommandResult, databaseMetadata) = providerForContainer.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);
        if (!dataProviderCommandResult.IsSuccessState())
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch453",

                $"Could not retrieve metadata for the data container with name '{dataContainer.Name}', alias '{dataContainerAlias}' and ID '{dataContainer.Id}'; " +
                $"status '{dataProviderCommandResult}'.");
        }
        
        // The table, partition and table-partition lookups below all receive this one object
        // definition, resolved from fullTableName.
        var objectDefinition = databaseMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullTableName);

        // The container reported through the out parameter is discarded, and dataContainer.Name
        // from the earlier lookup is passed in.
        DcTable? dataCacheTable = MaintainTable(owner, executionOptions, sqlExecutionStep,
            dataContainer.Name,
            providerForContainer,
            objectDefinition,
            false,
            null,
            false,
            out DcDataContainer? _);
        if (dataCacheTable == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendch350",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch350_user_message_par2")
                    .FormatSafe(dataContainerAlias, fullTableName));
        }

        // The partition is resolved by container name and partition name and is checked separately
        // from the table-partition pairing that follows.
        DcPartition? dataCachePartition = MaintainPartition(owner, executionOptions, sqlExecutionStep,
            dataContainer.Name,
            partitionName,
            objectDefinition,
            false);

        if (dataCachePartition == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendch351",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch351_user_message_par2")
                    .FormatSafe(dataContainerAlias, partitionName));
        }
            
        // All three out values are discarded. The returned record provides the Id used as the
        // update filter and the SeedingApproach that is compared below.
        var dataCacheTablePartition = MaintainTablePartition(
            owner, executionOptions,
            sqlExecutionStep,
            dataContainer.Name,
            providerForContainer,
            partitionName,
            objectDefinition,
            null,
            false,
            out _,
            out _,
            out _);
        
        if (dataCacheTablePartition == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendch352",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch352_user_message_par3")
                    .FormatSafe(
                        dataContainerAlias,
                        fullTableName,
                        partitionName));
        }

        // Any strategy other than the three mapped values throws itgendch361 here, before webhooks
        // or metadata are touched.
        char              targetSeedingApproach = SeedingApproachCharForUpdateStrategy(owner, executionOptions, sqlExecutionStep, seedingApproach);
        
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Update strategy changes from '{dataCacheTablePartition.SeedingApproach}' to '{targetSeedingApproach}'.",
            "itgendci009");

        // For example, a stored 'C' with a TrickleLoading request gives 'T', so the row is
        // updated. A stored 'C' with a Default request gives 'C' again, so only the itgendci010
        // trace is written.
        bool seedingApproachChanges = dataCacheTablePartition.SeedingApproach != targetSeedingApproach;

        // Configure the webhooks before maintenance to ensure sync.
        if (seedingApproach == DcUpdateStrategy.TrickleLoading)
        {
            // This runs even when the approach is unchanged, so calling again with TrickleLoading
            // still reconfigures the webhooks, here with the final flag set to true.
            ConfigureWebhooks(owner, executionOptions, sqlExecutionStep, manager
                , dataCacheTable.FullQualifiedName
                , dataContainer.Name, new String[] { dataCachePartition.Name }
                , agreementCode,
                true);
        }

        // The same timestamp is written to the database row and to the in-memory record, so the
        // two stay equal.
        var dateNow = DateTime.UtcNow;
            
        if (seedingApproachChanges)
        {
            // These column definitions describe the partitions collection. The primary key
            // property is used only to build the filter, and each date column supplies the name
            // for one strategy's timestamp.
            var metadataUpdatedEntityCollection   = MetadataUpdatedEntityCollection(owner, executionOptions, sqlExecutionStep, PartitionsCollectionName());
            var resourceProperty                  = metadataUpdatedEntityCollection.Add(owner, executionOptions, GetPrimaryKeyProperty());
            var seedingApproachColumn             = metadataUpdatedEntityCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_approach", "char"));
            var dateTrickleFirstMessageColumn     = metadataUpdatedEntityCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_trickle_first_message", "datetime"));
            var dateTrickleActivatedColumn        = metadataUpdatedEntityCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_trickle_activated", "datetime"));
            var dateCopyActivatedColumn           = metadataUpdatedEntityCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_copy_activated", "datetime"));
            var dateSmartActivatedColumn          = metadataUpdatedEntityCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_smart_activated", "datetime"));
            var queryObject                       = new QueryObject();
            // Filtering on the table-partition Id with an equals comparison targets a single
            // metadata row.
            queryObject.AddFilter(owner, executionOptions, resourceProperty, CompareOperator.Equals, dataCacheTablePartition.Id, null, LogicalOperator.None, EquationOperation.None);

            var metadataUpdatedParameterList      = new ParameterList();
            // seeding_approach is always written. The switch below adds only the date column that
            // belongs to the new strategy.
            metadataUpdatedParameterList.Add(owner, executionOptions, seedingApproachColumn.Name, "char", targetSeedingApproach);

            switch (seedingApproach)
            {
                case DcUpdateStrategy.TrickleLoading:

                    metadataUpdatedParameterList.Add(owner, executionOptions, dateTrickleActivatedColumn.Name, "datetime", dateNow);
                    // Switching to trickle loading sets the first-message date to null as well as
                    // stamping the activation date.
                    metadataUpdatedParameterList.Add(owner, executionOptions, dateTrickleFirstMessageColumn.Name, "datetime", null);
                    break;

                case DcUpdateStrategy.Default:
                    metadataUpdatedParameterList.Add(owner, executionOptions, dateCopyActivatedColumn.Name, "datetime", dateNow);
                    break;

                case DcUpdateStrategy.SmartSampling:
                    metadataUpdatedParameterList.Add(owner, executionOptions, dateSmartActivatedColumn.Name, "datetime", dateNow);
                    break;

                // Values outside the three strategies were already rejected by the mapping at the
                // call above, and this branch throws for them too.
                default:
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch421",
                        $"Unsupported seeding approach '{seedingApproach}'.");
            }

            ParameterList parameterList = metadataUpdatedParameterList;

            // Both preparation calls receive the same collection and parameter list that the
            // update uses, under error code itgendch769.
            PrepareParameterListForError(owner, executionOptions, sqlExecutionStep, nfg, metadataUpdatedEntityCollection, parameterList, "itgendch769");
            PrepareParameterListForDebugging(owner, executionOptions, sqlExecutionStep, nfg, metadataUpdatedEntityCollection, parameterList, dataManipulation: true);

            ResultSet nonQueryOutput = null;
            // nonQueryOutput is passed as null, so no result set is supplied for the update.
            var (updateResultStatus, rowsUpdated) = nfg.Update(owner, executionOptions, sqlExecutionStep, metadataUpdatedEntityCollection, queryObject, parameterList, nonQueryOutput);
            if (!updateResultStatus.IsSuccessState())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch353",
                    $"Invalid result status '{updateResultStatus}'.");
            }

            // The row count is checked after the update has run. Zero rows means no row had that
            // Id, and more than one means the filter matched several rows; either case throws
            // itgendch716.
            if (rowsUpdated != 1)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch716",
                    $"Exactly one row should have updated been instead instead of {rowsUpdated:N0}.");
            }

            // The table-partitions metadata is refreshed with a change count of 1 after the
            // single-row update succeeds.
            RefreshMetadataTablePartitions(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partitions-change", 1L);

            // The cached record is changed only after the database update succeeds, and it mirrors
            // the same code and date columns.
            dataCacheTablePartition.SeedingApproach = targetSeedingApproach;

            switch (seedingApproach)
            {
                case DcUpdateStrategy.TrickleLoading:

                    dataCacheTablePartition.DateTrickleApproachActivatedLastUtc = dateNow;
                    // This keeps the in-memory record matching the null written to
                    // date_trickle_first_message.
                    dataCacheTablePartition.DateTrickleFirstMessageUtc          = null;

                    break;

                case DcUpdateStrategy.Default:

                    dataCacheTablePartition.DateCopyApproachActivatedLastUtc    = dateNow;

                    break;

                case DcUpdateStrategy.SmartSampling:

                    dataCacheTablePartition.DateSmartApproachActivatedLastUtc    = dateNow;

                    break;
                
                default:
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch422",
                        $"Unsupported seeding approach '{seedingApproach}'.");
            }
        }
        else
        {
            // An unchanged approach writes nothing to the metadata, but the webhook configuration
            // before and after this block still runs.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Seeding approach did not change for table partition '{dataCacheTablePartition.Label}' on table '{fullTableName}'.",
                "itgendci010");
        }

           // Configure the webhooks after maintenance to minimize risk.
        if (seedingApproach != DcUpdateStrategy.TrickleLoading)
        {
            // For copy and smart sampling, webhooks are configured only after the metadata step,
            // with the final flag set to false. Like the trickle case, this happens even when
            // nothing changed.
            ConfigureWebhooks(owner, executionOptions, sqlExecutionStep, manager
                , dataCacheTable.FullQualifiedName
                , dataContainer.Name, new String[] { dataCachePartition.Name }
                , agreementCode,
                false);
        }

        // This returns 1 whether the approach changed or not.
        return 1;
    }

    /// <summary>
    /// Converts a stored seeding-approach character back to the strategy enum and is the inverse of
    /// SeedingApproachCharForUpdateStrategy. 'T' maps to trickle loading, 'C' to Default (whose
    /// timestamp is date_copy_activated) and 'S' to smart sampling; any other character throws
    /// itgendch388.
    /// </summary>
    private DcUpdateStrategy UpdateStrategyForSeedingApproachChar(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        char seedingApproach)
    {
        switch (seedingApproach)
        {
            case 'T':

                return
                    DcUpdateStrategy.TrickleLoading;

            case 'C':

                return
                    DcUpdateStrategy.Default;

            case 'S':

                return
                    DcUpdateStrategy.SmartSampling;

            default:

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch388",
                    $"Unknown update strategy '{seedingApproach}'.");
        }
    }

    /// <summary>
    /// Produces the character stored in the seeding_approach column. A strategy without a mapping
    /// throws itgendch361 instead of returning a default character.
    /// </summary>
    private char SeedingApproachCharForUpdateStrategy(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DcUpdateStrategy seedingApproach)
    {
        switch (seedingApproach)
        {
            case DcUpdateStrategy.TrickleLoading:

                return
                    'T';

            case DcUpdateStrategy.Default:

                return
                    'C';

            case DcUpdateStrategy.SmartSampling:

                return
                    'S';

            default:

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch361",
                    $"Unknown update strategy '{seedingApproach}'.");
        }
    }
}
