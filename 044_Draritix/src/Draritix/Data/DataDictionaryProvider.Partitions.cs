    /*
     * Produces rows for two virtual tables. The first has one row per partition of each active
     * data container. The second has one row per cached projection entry. For the partition table,
     * the active providers are filtered against the query's conditions on six provider columns.
     * Providers the license does not permit are skipped, as are providers whose partition lookup
     * gives no info. Each remaining partition, plus a provider's optional rate-limit default
     * partition, is flattened together with its session I/O statistics and rate-limit figures.
     * Both methods are iterators, so no work happens until the caller enumerates the result, and
     * each row is taken from the supplied pool.
     */
    using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

#nullable enable

namespace Draritix.Data;

/// <summary>
/// Provider for data dictionary.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    #pragma warning disable IDE0060 // Remove unused parameter
    /// <summary>
    /// Yields one pooled row per provider partition, and the query can narrow the set of providers
    /// before any partitions are read. The rows are produced lazily, so the provider list, the
    /// license check and each partition lookup run on the first enumeration rather than at call
    /// time, and again on every later enumeration.
    /// </summary>
    public IEnumerable < ISparseArray > Enumerate(
        GlobalState?      owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ObjectDefinition  objectDefinition,
        IProviderManager  manager,
        SparseArrayPool   sparseArrayPool,
        QueryObject       queryObject
    )
    #pragma warning restore IDE0060 // Remove unused parameter
    {
        // Field definitions of the table being queried, used only to look up the column
        // definitions for the provider filters below. The null-conditional makes sso null when
        // objectDefinition is null, and every column lookup then passes null to TryWhere.
        var sso =
            objectDefinition
                ?.GetFields(
                      owner,
                      executionOptions,
                      sqlExecutionStep
                  );

        // Evaluated once before the loop, so the license is checked a single time per enumeration
        // and not once per provider.
        var allowOsLevel =
            LicenseUtility.AllowAccessToOsProperties(
                owner,
                executionOptions
            );

        // Each TryWhere receives the query, the definition of one provider column found by name,
        // and a selector that reads the matching provider property. These filters can drop
        // providers before their partitions are read. The six filters are chained, so a provider
        // must pass every one to be reported. The alias half of each pair is discarded because the
        // provider's own DataContainerAlias is written into the row instead.
        foreach (var ( _, provider ) in manager
                                       .GetActiveDataContainersWithAliasSortedByPreference(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep
                                        )
                                       .TryWhere(
                                            owner,
                                            executionOptions,
                                            queryObject,
                                            sso?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                                                owner,
                                                executionOptions,
                                                "PROVIDER_NAME",
                                                true
                                            ),
                                            ar => ar.Value
                                                    .Name
                                        )
                                       .TryWhere(
                                            owner,
                                            executionOptions,
                                            queryObject,
                                            sso?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                                                owner,
                                                executionOptions,
                                                "PROVIDER_DESCRIPTION",
                                                true
                                            ),
                                            ar => ar.Value
                                                    .Description
                                        )
                                       .TryWhere(
                                            owner,
                                            executionOptions,
                                            queryObject,
                                            sso?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                                               owner,
                                                executionOptions,
                                                "PROVIDER_SHORT_NAME",
                                                true
                                            ),
                                            ar => ar     .Value
                                                         .ShortName
                                        )
                                       .TryWhere(
                                            owner,
                                            executionOptions,
                                            queryObject,
                                            sso?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                                                owner,
                                                executionOptions,
                                                "PROVIDER_DATA_CONTAINER_ALIAS",
                                                true
                                            ),
                                            ar => ar     .Value
                                                         .DataContainerAlias
                                        )
                                       .TryWhere(
                                            owner,
                                            executionOptions,
                                            queryObject,
                                            sso?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                                                owner,
                                                executionOptions,
                                                "PROVIDER_DATA_CONTAINER_ID",
                                                true
                                            ),
                                            ar => ar     .Value
                                                         .DataContainerId
                                        )
                                       .TryWhere(
                                            owner,
                                            executionOptions,
                                            queryObject,
                                            sso?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                                                owner,
                                                executionOptions,
                                                "PROVIDER_INSTANCE_UID",
                                                true
                                            ),
                                            ar => ar     .Value
                                                         .ObjectId
                                        ))
        {
            // OS-level providers are reported only when the license allows access to OS
            // properties. Otherwise they are skipped whole, with no partition lookup and no rows.
            if (!allowOsLevel
                && KnownProviders.IsOsLevelProvider(
                    owner,
                    executionOptions,
                    provider.Name
                ))
            {
                continue;
            }

            // Only the second element of the returned tuple is used. The provider itself and the
            // flag true are passed along with the execution context.
            var info = TryGetPartitions(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            provider,
                            true
                        )
                       .Item2;

            // A provider whose partition info cannot be obtained produces no rows at all, not even
            // a row with empty partition columns, and enumeration carries on with the next
            // provider.
            if (info is null)
            {
                continue;
            }

            // Typed as an IEnumerable so that the rate-limit partition can be appended below
            // without changing the list held by info.
            IEnumerable<Partition> tablesToReportOn = info.Partitions;

            // Only GenericProvider instances can contribute an extra partition. For any other
            // provider type the reported set is exactly info.Partitions.
            if (provider is GenericProvider genericProvider
                && genericProvider.DefaultPartitionForRateLimits is not null)
            {
                // Append returns a new lazy sequence and leaves info.Partitions as it is, so the
                // rate-limit partition is reported last for this provider. No duplicate check is
                // made, so if the same partition is already in info.Partitions it yields two rows.
                tablesToReportOn = tablesToReportOn.Append(genericProvider.DefaultPartitionForRateLimits);
            }

            // One row per partition. The provider columns repeat on every row of the same
            // provider, so a provider with three partitions yields three rows that share their
            // first six cells.
            foreach (var table in tablesToReportOn)
            {
                // All four statistic lookups are keyed by the partition code. A partition with no
                // recorded I/O gets the default instead, and the ?. accesses in the row then turn
                // every I/O cell for that category into null.
                var statOverall = provider.SessionIOStatisticByPartition.TryGetValueOrDefault(table.Code);
                // Read, write and other are tracked in separate dictionaries from the overall
                // figures. Each lookup can miss on its own, so a partition may have overall
                // statistics but null read cells.
                var statRead = provider.SessionIOStatisticReadByPartition.TryGetValueOrDefault(table.Code);
                var statWrite = provider.SessionIOStatisticWriteByPartition.TryGetValueOrDefault(table.Code);
                var statOther = provider.SessionIOStatisticOtherByPartition.TryGetValueOrDefault(table.Code);

                // After the context and the pool, the arguments are the row's cells in positional
                // order: the provider columns, then the partition and company columns, then the
                // four I/O groups, then the rate-limit figures, then a later block of company
                // columns. Inserting or removing an argument shifts every later cell, so the
                // argument order must stay aligned with the column definitions. New values placed
                // at the end keep all earlier positions unchanged. Used quota is derived as
                // DailyLimit minus DailyLastRemaining. With nullable arithmetic, a limit of 5000
                // and 1200 remaining gives 3800, and the result is null when either value or the
                // statistics are missing.
                yield return SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    117,
                    sparseArrayPool,
                    provider.Name,
                    provider.Description,
                    provider.ShortName,
                    provider.DataContainerAlias,
                    provider.DataContainerId,
                    provider.ObjectId,
                    table.Code,
                    table.ShortName,
                    table.Name,
                    table.Description,
                    table.Label,
                    table.AllowWrite,
                    table.GetIsSelected(
                        owner,
                        executionOptions
                    ),
                    table.IsUsed,
                    table.FirstUseDateUtc,
                    table.MasterRollup,
                    table.Rollup,
                    table.IsSelectedByDefault,
                    table.IsActive,
                    table.IsArchived,
                    table.CompanyName,
                    table.CompanyAddressLine1,
                    table.CompanyCity,
                    table.CompanyState,
                    table.CompanyPostalCode,
                    table.CompanyCountry,
                    table.CompanyEmailAddress,
                    table.CompanyPhone,
                    table.CompanyWebSite,
                    table.CompanyServerMoveDateUtc,
                    table.CompanyCoCNumber,
                    table.CompanyIbanNumber,
                    table.CompanyRsinNumber,
                    table.CompanyWageTaxNumber,
                    table.CompanyVatNumber,
                    table.CompanyTwitterAccount,
                    table.OwnerCompanyCode,
                    table.OwnerCompanyGuid,
                    table.OwnerCompanyId,
                    table.OwnerCompanyName,
                    table.OwnerCompanyCountry,
                    table.OwnerCompanyVatNumber,
                    table.OwnerCompanyCity,
                    table.OwnerCompanyWebSite,
                    table.OwnerCompanyPostalCode,
                    table.OwnerCompanyEmailAddress,
                    table.OwnerCompanyCocNumber,
                    table.OwnerCompanyPhone,
                    table.OwnerCompanyAddressLine1,
                    table.OwnerCompanyAddressLine2,
                    table.OwnerCompanyAddressLine3,
                    table.OwnerCompanySbiCode,
                    table.OwnerCompanyLegalForm,
                    table.CreatedUtc,
                    table.ModifiedUtc,
                    table.ObjectId,
                    table.SelectedLastModifiedUtc,
                    table.SelectedLastSetUtc,
                    table.SelectedLastUnsetUtc,
                    statOverall?.IOExecutionCount,
                    statOverall?.IOExecutionBytesSent,
                    statOverall?.IOExecutionBytesReceived,
                    statOverall?.IOExecutionDurationClockMs,
                    statRead?.IOExecutionCount,
                    statRead?.IOExecutionBytesSent,
                    statRead?.IOExecutionBytesReceived,
                    statRead?.IOExecutionDurationClockMs,
                    statWrite?.IOExecutionCount,
                    statWrite?.IOExecutionBytesSent,
                    statWrite?.IOExecutionBytesReceived,
                    statWrite?.IOExecutionDurationClockMs,
                    statOther?.IOExecutionCount,
                    statOther?.IOExecutionBytesSent,
                    statOther?.IOExecutionBytesReceived,
                    statOther?.IOExecutionDurationClockMs,
                    table.Statistics?.RateLimitInfo
                         ?.ConsumptionLastCall,
                    table.Statistics?.RateLimitInfo
                         ?.DailyLimit,
                    table.Statistics?.RateLimitInfo
                         ?.DailyLimit
                    - table.Statistics?.RateLimitInfo
                           ?.DailyLastRemaining,
                    table.Statistics?.RateLimitInfo
                         ?.DailyLastRemaining,
                    table.Statistics?.RateLimitInfo
                         ?.DailyResetDateUtc,
                    table.Statistics?.RateLimitInfo
                         ?.MinutelyLimit,
                    table.Statistics?.RateLimitInfo
                         ?.MinutelyLastRemaining,
                    table.Statistics?.RateLimitInfo
                         ?.MinutelyResetDateUtc,
                    table.Statistics?.RateLimitInfo
                         ?.LastEstablishedUtc,
                    table.Statistics?.RateLimitInfo
                         ?.FirstDailyLimitRemaining,
                    table.Statistics?.RateLimitInfo
                         ?.FirstMinutelyLimitRemaining,
                    table.Statistics?.RateLimitInfo
                         ?.FirstEstablishedUtc,
                    table.Statistics?.RateLimitInfo
                         ?.UpdateCount,
                    table.Statistics?.RateLimitInfo
                         ?.UpdateWithChangeCount,
                    table.Statistics?.RateLimitInfo
                         ?.PreviousDailyLimitRemaining,
                    table.Statistics?.RateLimitInfo
                         ?.PreviousMinutelyLimitRemaining,
                    table.Statistics?.RateLimitInfo
                         ?.PreviousEstablishedUtc,
                    table.Statistics?.RateLimitInfo
                         ?.PreviousMinuteDailyLimitRemaining,
                    table.Statistics?.RateLimitInfo
                         ?.PreviousMinuteDailyLimitTimestampUtc,
                    table.Statistics?.RateLimitInfo
                         ?.PreviousHourDailyLimitRemaining,
                    table.Statistics?.RateLimitInfo
                         ?.PreviousHourDailyLimitTimestampUtc,
                    table.Statistics?.RateLimitInfo
                         ?.PreviousDayDailyLimitRemaining,
                    table.Statistics?.RateLimitInfo
                         ?.PreviousDayDailyLimitTimestampUtc,
                    table.Statistics?.RateLimitInfo
                         ?.LastUpdateRequestId,
                    table.Statistics?.RateLimitInfo
                         ?.LastUpdateRemoteCorrelationIds,
                    table.CompanyAddressLine2,
                    table.CompanyAddressLine3,
                    table.CompanyBicCode,
                    table.CompanyCurrencyCode,
                    table.CompanyGlnNumber,
                    table.CompanyId,
                    table.CompanyLegalForm,
                    table.CompanyPaypalIdentifier,
                    table.CompanyTradenames,
                    table.OwnerCompanyBic,
                    table.OwnerCompanyCurrencyCode,
                    table.OwnerCompanyGlnNumber,
                    table.OwnerCompanyIbanNumber,
                    table.OwnerCompanyPaypalIdentifier,
                    table.OwnerCompanyRsinNumber,
                    table.OwnerCompanySiretNumber,
                    table.OwnerCompanyWageTaxNumber
                );
            }
        }
    }

    /// <summary>
    /// Enumerates the projection cache as a table.
    /// </summary>
    /// <param name="owner">Security scope under which the query runs.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="sparseArrayPool">Pool of reusable instances.</param>
    /// <returns>Enumeration of the cache as a table.</returns>
    public IEnumerable<ISparseArray> EnumerateProjectionCache(
        GlobalState?      owner,
        ExecutionOptions? executionOptions, SparseArrayPool sparseArrayPool)
    {
        // When either reference in this chain is null the method yields nothing, so the caller
        // sees an empty table rather than an error.
        if (al_?.z_
            is not null)
        {
            // The rows are read from the live dictionary values while the caller enumerates. The
            // order follows the dictionary's own enumeration order, and entries added or removed
            // in the meantime can affect the enumeration.
            foreach (var cacheEntry in
                     al_.z_
                         .Values)
            {

                // One pooled row per cache entry. The seven cells are, in order, the id, the cache
                // key, the first registration and last usage moments in UTC, the usage count, the
                // first source code and the debug view.
                yield return SparseArray
                             .CreateWithPooling(
                                  owner,
                                  executionOptions,
                                  7,
                                  sparseArrayPool,
                                  cacheEntry.Id,
                                  cacheEntry.CacheKey,
                                  cacheEntry.InitialRegistrationMomentUtc,
                                  cacheEntry.LastUsageUtc,
                                  cacheEntry.UsageCounter,
                                  cacheEntry.FirstSourceCode,
                                  cacheEntry.DebugView
                              );
            }

        }
    }
}
