/*
 * Changes the seeding approach stored for one table partition in the data cache metadata. The
 * public method resolves a data provider, then the cached data container, the table metadata, and
 * the cached table, partition and table-partition records, throwing a validation or system
 * exception as soon as any of them is missing. It turns the requested enum into a one-character
 * code, and only when that code differs from the cached one does it write the code and an
 * activation timestamp to the table-partitions table through the backing ANSI SQL provider, then
 * copy the same values onto the cached record. ConfigureWebhooks is called with true for trickle
 * loading before the write, and with false for the other approaches after it.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Returns 1 whenever it completes, whether or not the stored code changed; every failure is
    /// raised as an exception rather than returned. A null partitionName is looked up as "DEFAULT".
    /// </summary>
    public long SetTablePartitionSeedingApproach(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IProviderManager manager,
        string fullTableName,
        string partitionName,
        string? dataContainerAlias,
        DcUpdateStrategy seedingApproach,
        string agreementCode)
    {
        // The backing database is opened before any of the lookups or the later update run against
        // it.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        DraritixTrace.WriteLine(owner, executionOptions, $"Change table '{fullTableName}' partition '{partitionName}' seeding approach to {seedingApproach}. Agreement code is '{agreementCode}'.", "itgendci008", LoggingLevel.Debug);

        IDataProvider dataProvider;

        // A null or empty alias falls back to the manager's active connection; any other alias is
        // resolved by name.
        if (string.IsNullOrEmpty(dataContainerAlias))
        {
            dataProvider = manager.ActiveConnectionProvider;
        }
        else
        {
            dataProvider = manager.GetActiveProviderByConnectionAlias(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerAlias!,
                true);
        }

        // Either lookup can yield null, which is reported to the user as a validation error.
        if (dataProvider == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendch347",
                Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_dch347_user_message"));
        }

        // The container record is located by the provider's DataContainerId; a null result means
        // the cache has no container for that id.
        DcDataContainer? dataContainer =
            MaintainDataContainer(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataProvider.DataContainerId,
                false);

        if (dataContainer == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendch348",
                Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_dch348_user_message_par1")
                    .FormatSafe(dataProvider.DataContainerId));
        }

        dataContainer.Validate(owner, executionOptions);

        // The database metadata is needed to turn the table name into the ObjectDefinition that
        // the table and partition lookups take.
        var (status, metadata) = dataProvider.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);

        if (!status.IsSuccessState() || metadata == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch453",
                $"Could not retrieve metadata for the data container with name '{dataContainer.Name}', alias '{dataContainerAlias}' and ID '{dataContainer.Id}'; status '{status}'.");
        }

        // A null table name is rejected here with a system exception; the trace above only
        // interpolates it, so it does not fail.
        ObjectDefinition? objectDefinition =
            metadata!.GetObjectDefinitionByName(
                owner,
                executionOptions,
                sqlExecutionStep,
                fullTableName ?? throw new DraritixSystemException(owner, executionOptions, "itgendci476", "Missing table name.")
            );

        // An unknown table is reported through the provider's own error helper instead of a local
        // exception.
        if (objectDefinition == null)
        {
            dataProvider.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, fullTableName);
        }

        DcTable? table =
            MaintainTable(owner,
                executionOptions,
                sqlExecutionStep,
                dataContainer.Name,
                dataProvider,
                objectDefinition,
                false,
                null,
                false,
                out _);

        if (table == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendch350",
                Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_dch350_user_message_par2")
                    .FormatSafe(
                        dataContainerAlias,
                        fullTableName));
        }

        // The same "DEFAULT" substitution is used here and in MaintainTablePartition, so both
        // lookups address the same partition.
        DcPartition? partition =
            MaintainPartition(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainer.Name,
                partitionName ?? "DEFAULT",
                objectDefinition,
                false);

        if (partition == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendch351",
                Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_dch351_user_message_par2")
                .FormatSafe(
                    dataContainerAlias,
                    partitionName));
        }

        DcTablePartition? tablePartition =
            MaintainTablePartition(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainer.Name,
                dataProvider,
                partitionName ?? "DEFAULT",
                objectDefinition,
                null,
                false,
                out _,
                out _,
                out _);

        if (tablePartition == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendch352",
                Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_dch352_user_message_par3")
                    .FormatSafe(
                        dataContainerAlias,
                        fullTableName,
                        partitionName));
        }

        // Example: TrickleLoading maps to 'T', and an enum value outside the three handled cases
        // throws here, before anything is written.
        char newUpdateStrategy = FormatUpdateStrategyCode(owner, executionOptions, sqlExecutionStep, seedingApproach);

        DraritixTrace.WriteLine(owner, executionOptions, $"Update strategy changes from '{tablePartition.SeedingApproach}' to '{newUpdateStrategy}'.", "itgendci009", LoggingLevel.Debug);

        // Example: cached 'C' and requested SmartSampling ('S') gives true and leads to a write;
        // cached 'S' gives false and skips it.
        bool updateStrategyHasChanged = (tablePartition.SeedingApproach != newUpdateStrategy);

        // For trickle loading the webhooks are set up even when the code is unchanged, and before
        // the row is written, so a webhook failure leaves the stored approach as it was. Unlike
        // the call near the end, missing names throw here instead of being skipped.
        if (seedingApproach == DcUpdateStrategy.TrickleLoading)
        {
            if (string.IsNullOrEmpty(table.FullQualifiedName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendci359", "Missing full qualified name.");
            }

            if (string.IsNullOrEmpty(partition.Name))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendci360", "Missing partition name.");
            }

            ConfigureWebhooks(
                owner,
                executionOptions,
                sqlExecutionStep,
                manager,
                table.FullQualifiedName,
                dataContainerAlias,
                new [] { partition.Name },
                agreementCode,
                true);
        }

        // One timestamp is shared by the database row and the cached record so the two agree.
        DateTime now = DateTime.UtcNow;

        if (updateStrategyHasChanged)
        {
            // The field collection names only the columns this update touches in the
            // table-partitions table.
            EntityFieldCollection newEntityFields =
                CreateEntityFieldCollection(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    GetTablePartitionsTableName());

            DatabaseColumn primaryColumn = newEntityFields.Add(owner, executionOptions, PrimaryColumn(owner, executionOptions));

            DatabaseColumn seedingApproachColumn
                = newEntityFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_approach", "char"));

            DatabaseColumn dateTrickleFirstMessageColumn
                = newEntityFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_trickle_first_message", "datetime"));

            DatabaseColumn dateTrickleActivatedColumn
                = newEntityFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_trickle_activated", "datetime"));

            DatabaseColumn dateCopyActivatedColumn
                = newEntityFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_copy_activated", "datetime"));

            DatabaseColumn dateSmartActivatedColumn
                = newEntityFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_smart_activated", "datetime"));

            // The filter on the primary key equal to tablePartition.Id restricts the update to
            // this partition's row.
            QueryObject filterQueryObject = new QueryObject();

            filterQueryObject.AddFilter(
                owner,
                executionOptions,
                primaryColumn,
                CompareOperator.Equals,
                tablePartition.Id,
                null,
                LogicalOperator.And,
                EquationOperation.None);

            ParameterList newValueList = new ParameterList();

            newValueList.Add(owner, executionOptions, seedingApproachColumn.Name, "char", newUpdateStrategy);

            // Each approach stamps only its own activation column; the other date columns keep
            // their stored values.
            switch (seedingApproach)
            {
                case DcUpdateStrategy.TrickleLoading:
                    newValueList.Add(owner, executionOptions, dateTrickleActivatedColumn.Name, "datetime", now);
                    // Switching to trickle loading also resets the first-message date to null.
                    newValueList.Add(owner, executionOptions, dateTrickleFirstMessageColumn.Name, "datetime", null);
                    break;

                case DcUpdateStrategy.Default:
                    newValueList.Add(owner, executionOptions, dateCopyActivatedColumn.Name, "datetime", now);
                    break;

                case DcUpdateStrategy.SmartSampling:
                    newValueList.Add(owner, executionOptions, dateSmartActivatedColumn.Name, "datetime", now);
                    break;

                // This case cannot be reached with a value that FormatUpdateStrategyCode accepted,
                // since that method throws on anything else.
                default:
                    throw new DraritixSystemException(owner, executionOptions, "itgendch421", $"Unsupported seeding approach '{seedingApproach}'.");
            }

            AnsiSqlProviderBase ansiSqlProvider =
                RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

            // Both helpers get the same field and value lists, so whatever they add is sent as
            // part of the one update below.
            EnsureColumnsAndAddStringParameter(
                owner,
                executionOptions,
                sqlExecutionStep,
                ansiSqlProvider,
                newEntityFields,
                newValueList,
                "itgendch769");

            EnsureColumnsAndAddBoolParameter(
                owner,
                executionOptions,
                sqlExecutionStep,
                ansiSqlProvider,
                newEntityFields,
                newValueList,
                true);

            ResultSet _resultSet = null;

            // Update returns a tuple of the result status and the number of affected rows.
            var updateResult =
                ansiSqlProvider.Update(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    newEntityFields,
                    filterQueryObject,
                    newValueList,
                    _resultSet);

            ActionResultStatus actionResultStatus = updateResult.Item1;
            long rowsUpdated = updateResult.Item2;

            if (!actionResultStatus.IsSuccessState())
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch353", $"Invalid result status '{actionResultStatus}'.");
            }

            // Exactly one row must match: 0 means no row has this id, and more than 1 means the id
            // is not unique.
            if (rowsUpdated != 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch716", $"Exactly one row should have updated been instead instead of {rowsUpdated:N0}.");
            }

            // The statistic is counted only after the status and the row count have both been
            // checked.
            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partitions-change", 1);

            // Update locally cached status.
            tablePartition.SeedingApproach = newUpdateStrategy;

            // The cached record is changed only after the database write succeeded, so a failed
            // update leaves the cache matching the stored row.
            switch (seedingApproach)
            {
                case DcUpdateStrategy.TrickleLoading:
                    tablePartition.DateTrickleApproachActivatedLastUtc = now;
                    tablePartition.DateTrickleFirstMessageUtc = null;
                    break;

                case DcUpdateStrategy.Default:
                    tablePartition.DateCopyApproachActivatedLastUtc = now;
                    break;

                case DcUpdateStrategy.SmartSampling:
                    tablePartition.DateSmartApproachActivatedLastUtc = now;
                    break;

                default:
                    throw new DraritixSystemException(owner, executionOptions, "itgendch422", $"Unsupported seeding approach '{seedingApproach}'.");
            }
        }
        else
        {
            // Nothing is written and the cached record keeps its dates when the code is unchanged.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Seeding approach did not change for table partition '{tablePartition.Label}' on table '{fullTableName}'.",
                "itgendci010",
                LoggingLevel.Debug);
        }

        // Every non-trickle approach reaches this call, changed or not; if the qualified name or
        // partition name is empty the call is skipped silently.
        if (seedingApproach != DcUpdateStrategy.TrickleLoading && !string.IsNullOrEmpty(table.FullQualifiedName) && !string.IsNullOrEmpty(partition.Name))
        {
            ConfigureWebhooks(
                owner,
                executionOptions,
                sqlExecutionStep,
                manager,
                table.FullQualifiedName,
                dataContainerAlias,
                new[] { partition.Name },
                agreementCode,
                false);
        }

        return 1;
    }

    /// <summary>
    /// Maps a stored code back to the enum: 'C' gives Default, 'S' SmartSampling and 'T'
    /// TrickleLoading. The match is case-sensitive, so 'c' or any other character throws.
    /// </summary>
    private DcUpdateStrategy ParseUpdateStrategyCode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, char updateStrategy)
    {
        DcUpdateStrategy newUpdateStrategy;

        switch (updateStrategy)
        {
            case 'C':
                newUpdateStrategy = DcUpdateStrategy.Default;
                break;

            case 'S':
                newUpdateStrategy = DcUpdateStrategy.SmartSampling;
                break;

            case 'T':
                newUpdateStrategy = DcUpdateStrategy.TrickleLoading;
                break;

            default:
                throw new DraritixSystemException(owner, executionOptions, "itgendch388", $"Unknown update strategy '{updateStrategy}'.");
        }

        return newUpdateStrategy;
    }

    /// <summary>
    /// Inverse of ParseUpdateStrategyCode; its output is the code written to the seeding_approach
    /// column and compared with the cached value.
    /// </summary>
    private char FormatUpdateStrategyCode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, DcUpdateStrategy updateStrategy)
    {
        char newUpdateStrategy;

        switch (updateStrategy)
        {
            case DcUpdateStrategy.TrickleLoading:
                newUpdateStrategy = 'T';
                break;

            case DcUpdateStrategy.Default:
                newUpdateStrategy = 'C';
                break;

            case DcUpdateStrategy.SmartSampling:
                newUpdateStrategy = 'S';
                break;

            default:
                throw new DraritixSystemException(owner, executionOptions, "itgendch361", $"Unknown update strategy '{updateStrategy}'.");
        }

        return newUpdateStrategy;
    }

}
