/*
 * Turns a source table column name into a view column name that the backing database provider
 * accepts, and builds the result set for one cache table partition. The name mapping applies
 * forced casing and then the provider's standard casing. It then tries up to three alternatives in
 * order while the name is a reserved word: an underscore suffix, a hash-suffixed shortening, and
 * the prefix plus a hash. Finally it shortens over-long names. The partition method either hands
 * off to trickle loading or reads the source provider and keeps only the partition's rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    ///   Provider for tables in a data cache.
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Returns the mapped column name, or throws when the name is missing, every reserved-word
        /// alternative fails, or the result ends up empty.
        /// </summary>
        public string MapFactsColumnNameToUnescapedViewColumnName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string nonStandardizedSourceTableColumnName
            )
        {
            // The catch below covers every step, including the backing provider lookup, so any
            // failure leaves the method carrying the source column name in its exception data.
            try
            {
                // The lookup runs before the empty-name check, so a failed lookup is reported
                // ahead of a missing column name.
                var adoProviderBase =
                    LookupBackingDatabaseProvider(
                        owner,
                        executionOptions,
                        sqlExecutionStep);

                // Null and empty names are rejected here, because every later step derives from
                // this value.
                if (string.IsNullOrEmpty(nonStandardizedSourceTableColumnName))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch113", "Original table column name missing.");
                }

                // apply forced casing if needed.
                var nonStandardizedManuallyCasedSourceTableColumnName =
                    (
                        !String.IsNullOrEmpty(this.ForcedCasingLogicalViewColumnName)
                        ? ((DatabaseIdentifierNameCasing)this.ForcedCasingLogicalViewColumnName)
                        : DatabaseIdentifierNameCasing.Unset
                    ).GetIdentifierWithCasing(owner, executionOptions, nonStandardizedSourceTableColumnName);

                // The limit is the smaller of the database limit and the configured
                // MaximumLengthIdentifiers. For example, a database limit of 128 and a configured
                // 30 gives 30; a null setting keeps 128.
                var maximumIdentifierLength = adoProviderBase.GetSqlIdentifierMaximumLength(owner, executionOptions);

                if (MaximumLengthIdentifiers != null)
                {
                    maximumIdentifierLength = Math.Min(maximumIdentifierLength, MaximumLengthIdentifiers.Value);
                }

                // Standardized casing is applied on top of the manually cased name, and the
                // reserved-word checks run on that result.
                var mappedF =
                    adoProviderBase.GetIdentifierWithStandardizedCasing(
                         owner,
                         executionOptions,
                         nonStandardizedManuallyCasedSourceTableColumnName
                     );

                var reserved =
                    adoProviderBase.IsReservedWord(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        mappedF);

                if (reserved)
                {
                    // First alternative: append an underscore. If the suffixed name is also
                    // reserved, mappedF and reserved keep their old values, so the next stage
                    // starts again from the unsuffixed name.
                    var mappedFAlternative = mappedF + "_";

                    var reservedAlternative =
                        adoProviderBase
                        .IsReservedWord(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            mappedFAlternative);

                    if (!reservedAlternative)
                    {
                        mappedF = mappedFAlternative;
                        reserved = reservedAlternative;
                    }
                }

                // Same casing choice as the one used above, here kept as a value so it can case
                // the prefix and the hashes that follow; it is Unset when no forced casing is
                // configured.
                var databaseNamingStandard = 
                    !String.IsNullOrEmpty(this.ForcedCasingLogicalViewColumnName)
                    ? ((DatabaseIdentifierNameCasing)this.ForcedCasingLogicalViewColumnName)
                    : DatabaseIdentifierNameCasing.Unset;

                // The prefix is "c" in the chosen casing and is placed in front of hashed names in
                // the later stages.
                var prefix = databaseNamingStandard.GetIdentifierWithCasing(owner, executionOptions, "c");

                if (reserved)
                {
                    // Second alternative: shorten the current name with CutOutWithEllipsis to the
                    // limit, passing a cased hash of the manually cased source name (last argument
                    // 10). The hash is taken from the source name, so two long names that share a
                    // start can still end up different.
                    var mappedFAlternative = mappedF;

                    // Avoid errors about duplicates when cutting off.
                    mappedFAlternative = mappedFAlternative
                                         .CutOutWithEllipsis(
                                              maximumIdentifierLength,
                                              databaseNamingStandard
                                                .GetIdentifierWithCasing(
                                                  owner,
                                                  executionOptions,
                                                  GetMd5Hash(
                                                      owner, 
                                                      executionOptions, 
                                                      sqlExecutionStep, 
                                                      nonStandardizedManuallyCasedSourceTableColumnName, 
                                                      10
                                                  )
                                              )
                                          );

                    // The shortened name is checked again; mappedF is replaced only when this
                    // check passes.
                    reserved =
                        adoProviderBase
                           .IsReservedWord(
                               owner,
                               executionOptions,
                               sqlExecutionStep,
                               mappedFAlternative);

                    if (!reserved)
                    {
                        mappedF = mappedFAlternative;
                    }
                }

                if (reserved)
                {
                    // Third alternative: the prefix followed by a cased hash of the source name,
                    // with the room left after the prefix (limit minus prefix length) passed as
                    // the hash's last argument.
                    var mappedFAlternative =
                        prefix +
                        databaseNamingStandard
                               .GetIdentifierWithCasing(
                                   owner,
                                   executionOptions,
                                   GetMd5Hash(
                                       owner,
                                       executionOptions,
                                       sqlExecutionStep,
                                       nonStandardizedManuallyCasedSourceTableColumnName,
                                       maximumIdentifierLength
                                          - prefix.Length));

                    reserved =
                        adoProviderBase
                            .IsReservedWord(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                mappedFAlternative);

                    if (!reserved)
                    {
                        mappedF = mappedFAlternative;
                    }
                }

                // Reaching here means the plain name and all three alternatives were reserved
                // words.
                if (reserved)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch390", $"Could not map the column name '{nonStandardizedSourceTableColumnName}' to a valid database column name.");
                }

                // Length fitting runs after the reserved-word handling.
                if (mappedF.Length > maximumIdentifierLength)
                {
                    // This restarts from the manually cased source name, so the standardized
                    // casing and any reserved-word alternative chosen above are discarded. The
                    // name replacements are then applied before measuring again.
                    mappedF = ReplaceFieldNameExceptions(nonStandardizedManuallyCasedSourceTableColumnName);

                    // The two branches differ only in the hash argument passed: 6 when the
                    // replaced name is still too long, 3 when it now fits. Both pass the limit
                    // minus one to CutOutWithEllipsis, leaving one character for the prefix.
                    if (mappedF.Length > maximumIdentifierLength)
                    {
                        mappedF =
                            prefix
                            + mappedF
                              .CutOutWithEllipsis(
                                  maximumIdentifierLength - 1,
                                  databaseNamingStandard
                                     .GetIdentifierWithCasing(
                                         owner,
                                         executionOptions,
                                         GetMd5Hash(
                                             owner,
                                             executionOptions,
                                             sqlExecutionStep,
                                             mappedF,
                                             6
                                         )
                                     )
                              );
                    }
                    else
                    {
                        mappedF =
                            prefix
                            + mappedF
                              .CutOutWithEllipsis(
                                  maximumIdentifierLength - 1,
                                  databaseNamingStandard
                                     .GetIdentifierWithCasing(
                                         owner,
                                         executionOptions,
                                         GetMd5Hash(
                                             owner,
                                             executionOptions,
                                             sqlExecutionStep,
                                             mappedF,
                                             3
                                         )
                                     )
                              );
                    }
                }

                // Final guard, because the replacement step can turn the name into an empty
                // string.
                if (String.IsNullOrEmpty(mappedF))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch408", $"The view column name could not be determined for the table column '{nonStandardizedSourceTableColumnName}'.");
                }

                return mappedF;
            }
            catch (Exception e)
            {
                // The original, unmapped column name is attached to the exception's data under a
                // fixed key. `throw;` then rethrows the same exception object.
                e.Data
                 .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-map-field-name",
                    nonStandardizedSourceTableColumnName
                 );

                throw;
            }
        }

        /// <summary>
        /// Applies each entry of nameReplacements in its enumeration order, so a later entry sees
        /// the output of earlier ones. Null or empty input is returned unchanged.
        /// </summary>
        string ReplaceFieldNameExceptions(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return value;
            }

            foreach (var instruction in nameReplacements)
            {
                // Only keys found in the current value trigger Replace, and every occurrence of
                // that key is replaced.
                if(value.Contains(instruction.Key))
                {
                    value = value.Replace(instruction.Key, instruction.Value);
                }
            }

            return value;
        }

        
        /// <summary>
        /// Builds the partition's result set and sets ack, retrieved and resultSetWasCached on
        /// every path; the trickle-loading call or the fallback branch assigns them.
        /// </summary>
        Lazy<YieldedResultSet> GetResultSetForTablePartition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager providerManager,
            decimal tablePartitionId,
            String objectNameFull,
            String partitionCode,
            IDataProvider dataSourceProvider,
            ObjectDefinition objectDefinition,
            DcTable table,
            DcTablePartition tablePartition,
            DcTablePartitionVersion? tablePartitionVersion,
            SqlExecutionStep sqlExecutionStep,
            out long? ack,
            out bool retrieved,
            out bool resultSetWasCached
        )
        {
            Lazy<YieldedResultSet> partitionResultSet;

            // The partition's SeedingApproach code is parsed into the update strategy that picks
            // the path below.
            var updateStrategy =
                ParseUpdateStrategyCode(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tablePartition.SeedingApproach
                );

            // Without an active partition version, any non-default strategy is replaced by
            // Default, which the trace calls 'Copy'.
            if (tablePartitionVersion == null && updateStrategy != DcUpdateStrategy.Default)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"There is no active table partition version, change update strategy from '{updateStrategy}' to 'Copy'.", "itgendci113");
                updateStrategy = DcUpdateStrategy.Default;
            }

            // Trickle loading hands off entirely to RefreshTablePartitionTrickleLoading, which
            // supplies the result set and all out values.
            if (updateStrategy == DcUpdateStrategy.TrickleLoading)
            {
                RefreshTablePartitionTrickleLoading(
                    owner,
                    executionOptions,
                    providerManager,
                    tablePartitionId,
                    objectNameFull,
                    partitionCode,
                    dataSourceProvider,
                    objectDefinition,
                    table,
                    tablePartition,
                    tablePartitionVersion,
                    sqlExecutionStep,
                    out ack,
                    out partitionResultSet,
                    out retrieved,
                    out resultSetWasCached
                );
            }
            else
            {
                // Other strategies start with no result set and no acknowledgement, which sends
                // them into the fetch below.
                partitionResultSet = null;
                ack                = null;
                retrieved          = false;

                resultSetWasCached = false;
            }

            // The fetch also runs after trickle loading when that returned no result set and
            // reported nothing retrieved.
            if (partitionResultSet == null && !retrieved)
            {
                // For partition-specific objects the filter is the partition code. Otherwise it is
                // null, which matches only rows whose PartitionCode is null.
                var partitionCodeFilter =
                    objectDefinition.IsPartitionSpecific
                    ? partitionCode
                    : null;

                // A partition-specific fetch is limited to that single partition; a null list
                // leaves partitions unrestricted.
                var partitions =
                    (
                       objectDefinition.IsPartitionSpecific
                       ? new[]
                         {
                             partitionCodeFilter
                         }
                       : null
                    );

                // Derived options for this read only: disk caching follows
                // DevelopmentUseHttpDiskCache, and the HTTP memory cache is neither read nor
                // written.
                var e =
                    new ExecutionOptions(
                        executionOptions,
                        nameof(GetResultSetForTablePartition)
                    )
                    {
                        Partitions                        = partitions,
                        RetrieveFromDiskCache             = DevelopmentUseHttpDiskCache,
                        RetrieveFromHttpMemoryCache       = false,
                        StoreInDiskCache                  = DevelopmentUseHttpDiskCache,
                        StoreInHttpMemoryCache            = false
                    };

                // Every field of the object is requested through DynamicEntityFieldCollection
                // built from the full object name.
                var (fetchResultState, ySet) =
                    ((IDmlProvider)dataSourceProvider)
                        .FetchYieldUnfiltered(
                            owner,
                            e,
                            sqlExecutionStep,
                            new DynamicEntityFieldCollection(
                                objectNameFull
                            ),
                            null,
                            null,
                            false,
                            false,
                            0,
                            false
                        );

                // Any non-success fetch state aborts with an error naming the table.
                if (!fetchResultState.IsSuccessState())
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch119", $"Could not read current data for table '{objectNameFull}'.");
                }

                // SingleOrDefault throws when more than one data entry has the partition code.
                // When none matches, the result set below holds a single null entry.
                var filteredPartitionData =
                    ySet
                       .Data
                       .Where(
                            data =>
                                data.PartitionCode == partitionCodeFilter
                        ).SingleOrDefault();

                // The new set copies the fetched set's fields, page size and parallel partition
                // limit, so only its data differs.
                var filteredResultSet =
                    new YieldedResultSet(
                        owner,
                        executionOptions,
                        providerManager,
                        ySet.PageSize,
                        ySet.MaximumNumberOfParallelPartitions
                    )
                    {
                        Fields = ySet.Fields,
                        Data   = new[] { filteredPartitionData }
                    };

                // The Lazy only wraps an already built set; the fetch itself has already run by
                // this point.
                partitionResultSet =
                    new Lazy<YieldedResultSet>(
                        () =>
                            filteredResultSet
                    );

                // On this path retrieved is reported as false and ack as null, even though data
                // was fetched.
                retrieved = false;

                DraritixTrace.WriteLine(owner, executionOptions, $"Update strategy is other: '{updateStrategy}': {objectNameFull} for table partition ID {tablePartitionId:N0}.", "itgendci114");

                ack = null;
            }

            return
                partitionResultSet;
        }






    }
}
