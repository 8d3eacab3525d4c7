/*
 * Produces the rows for two data dictionary tables about the active data providers: one row per
 * sample SQL statement of each provider, and one row per used slot of each provider's slot-based
 * rate limiters. Both methods take the same path. They fetch the active providers sorted by
 * preference and narrow them with a chain of TryWhere calls that bind table columns to provider
 * properties. Providers that KnownProviders marks as OS-level are dropped when the license does
 * not allow access to OS properties, and the remaining rows are built with the caller's sparse
 * array pool. Both are iterators, so none of this runs until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;


namespace Draritix.Data;

/// <summary>
/// Provides a data dictionary based on the metadata from the Draritix SQL engine.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Rows with the active data providers, one per sample SQL statement.
    /// </summary>
    /// <param name="owner">Global variables.</param>
    /// <param name="executionOptions">Execution options like timeout.</param>
    /// <param name="sqlExecutionStep">Step in formulating the SQL statement for debugging.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="sparseArrayPool">Pool for the rows.</param>
    /// <param name="objectDefinition">Definition of the table.</param>
    /// <param name="queryObject">Query used to filter the providers.</param>
    private static IEnumerable<ISparseArray> ExecuteTableDataProviders(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, SparseArrayPool sparseArrayPool, ObjectDefinition objectDefinition, QueryObject queryObject)
    {
        // When objectDefinition is null, ddFields is null, and so is every column definition
        // passed to TryWhere below.
        var ddFields = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

        // Each TryWhere pairs one table column with the provider property that supplies its value,
        // letting queryObject filter the providers before any row is built; PROVIDER_UID is bound
        // to ObjectId.
        IEnumerable<IDataProvider> providers1 =
            manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true), _ => _.Name)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true), _ => _.Description)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true), _ => _.ShortName)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true), _ => _.DataContainerAlias)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true), _ => _.DataContainerId)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_UID", true), _ => _.ObjectId);

        // The license check runs once, before the loop, instead of once per provider.
        bool isOsAllowed =
            LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        foreach (var provider in providers1)
        {
            if (!isOsAllowed)
            {
                // Skipped providers produce no rows at all, not rows with blanked values.
                if (KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name))
                {
                    continue;
                }
            }

            // A provider with no sample statements adds no row, and one with three statements adds
            // three rows that repeat the same provider columns.
            foreach (string sampleSqlStatement in provider.GetSampleSqlStatements(owner, executionOptions, sqlExecutionStep, 100))
            {
                // The 24 passed before the pool equals the number of values that follow
                // (twenty-three provider properties plus the sample statement), so the count and
                // the value list must change together.
                yield return
                    SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        24,
                        sparseArrayPool,
                        provider.Name,
                        provider.Description,
                        provider.ShortName,
                        provider.DataContainerAlias,
                        provider.DataContainerId,
                        provider.ObjectId,
                        provider.IsProductionUseAllowed,
                        provider.IsPublicDataSource,
                        provider.IsCommunityEdition,
                        provider.IsInfluencerMaximumNumberOfJoins,
                        provider.PlatformTechnicalDocumentationURL,
                        provider.PlatformTechnicalSupportEmailAddress,
                        provider.PlatformTechnicalSupportUrl,
                        provider.PlatformTechnicalSupportPhoneNumber,
                        provider.PlatformTechnicalSupportDiscordCommunity,
                        provider.PlatformFunctionalDocumentationURL,
                        provider.PlatformFunctionalSupportEmailAddress,
                        provider.PlatformFunctionalSupportUrl,
                        provider.PlatformFunctionalSupportPhoneNumber,
                        provider.PlatformFunctionalSupportDiscordCommunity,
                        provider.DownloadImplementationURL,
                        provider.DocumentationURL,
                        provider.PlatformMarketplaceUrl,
                        sampleSqlStatement
                    );
            }
        }
    }

    /// <summary>
    /// Rows with the slot-based rate limits of the active data providers, one per used slot.
    /// </summary>
    /// <param name="owner">Global variables.</param>
    /// <param name="executionOptions">Execution options like timeout.</param>
    /// <param name="sqlExecutionStep">Step in formulating the SQL statement for debugging.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="sparseArrayPool">Pool for the rows.</param>
    /// <param name="objectDefinition">Definition of the table.</param>
    /// <param name="queryObject">Query used to filter the providers.</param>
    private static IEnumerable<ISparseArray> ExecuteTableDataProviderRateLimits(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, SparseArrayPool sparseArrayPool, ObjectDefinition objectDefinition, QueryObject queryObject)
    {
        // As in the sample statement table, a null objectDefinition makes every column definition
        // handed to TryWhere null.
        var ddFields = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

        // Same filter chain as the sample statement table, except that the last column is
        // PROVIDER_INSTANCE_UID, still bound to ObjectId.
        IEnumerable<IDataProvider> providers1 =
            manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true), _ => _.Name)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true), _ => _.Description)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true), _ => _.ShortName)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true), _ => _.DataContainerAlias)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true), _ => _.DataContainerId)
                .TryWhere(owner, executionOptions, queryObject, ddFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true), _ => _.ObjectId);

        // Evaluated once, before any provider is examined.
        bool isOsAllowed =
            LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        foreach (var provider in providers1)
        {
            if (!isOsAllowed)
            {
                if (KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name))
                {
                    continue;
                }
            }

            // A provider with several slot-based limiters contributes the rows of each limiter in
            // turn, and a provider with none contributes nothing.
            foreach (var rateLimit in provider.GetSlotBasedRateLimiters(owner, executionOptions))
            {
                // Position restarts at zero for every limiter and becomes the slot index column of
                // each row.
                long position = 0;

                // Slot start moments are nullable, and a null value is passed into the row
                // unchanged.
                foreach (DateTime? startOfSlotUtc in rateLimit.SlotStartMomentsUtc)
                {
                    // Only the first SlotsHit entries are emitted. With SlotsHit 3 and ten slot
                    // moments, positions 0, 1 and 2 are yielded and the loop stops at position 3.
                    // With SlotsHit 0 the limiter yields no row.
                    if (position >= rateLimit.SlotsHit)
                    {
                        break;
                    }

                    // The 15 equals the number of values that follow: six provider columns, seven
                    // limiter columns (Type is turned into its string name), the position and the
                    // slot start.
                    yield return
                        SparseArray.CreateWithPooling(
                            owner,
                            executionOptions,
                            15,
                            sparseArrayPool,
                            provider.Name,
                            provider.Description,
                            provider.ShortName,
                            provider.DataContainerAlias,
                            provider.DataContainerId,
                            provider.ObjectId,
                            rateLimit.Type.ToString(),
                            rateLimit.Code,
                            rateLimit.Label,
                            rateLimit.NumberOfSlotsInPeriod,
                            rateLimit.DurationPeriodMs,
                            rateLimit.FirstFreeSlot,
                            rateLimit.LastContext,
                            position,
                            startOfSlotUtc
                        );

                    // Incremented after the yield, so the first row of each limiter carries
                    // position 0 and the SlotsHit check above compares against the count of rows
                    // already produced.
                    position += 1;
                }
            }
        }
    }
}
