/*
 * Builds a lazily enumerated table of data provider metadata, with one pooled sparse row for each
 * registered provider, in the manager's preference order. Before the loop it works out, once per
 * enumeration, whether OS-level providers may be shown and which billing identifier applies; if
 * the manager gives none, it falls back to the license contract code. For each provider it then
 * gathers partition selection state, default and service flags, known-provider properties and
 * optional OAuth client settings. It packs these with the provider's own properties into a
 * fixed-width row. Failures while reading partitions or OAuth settings turn into empty values
 * rather than stopping the enumeration.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;

  public partial class DataDictionaryProvider
    : GenericServiceDataProvider
  {
    /// <summary>
    /// Because this is an iterator, none of the body runs until the caller starts enumerating, and
    /// it runs again on each new enumeration. Rows are drawn from sparseArrayPool, so their reuse
    /// is governed by that pool.
    /// </summary>
    private static IEnumerable<ISparseArray> EnumerateDataProviderRows(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ObjectDefinition objectDefinition) {
      // Read once before the loop. When false, providers that KnownProviders classifies as
      // OS-level are skipped entirely and yield no row.
      bool allowAccessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);
      string? billingId = manager.GetBillingId(owner, executionOptions);
      // An empty string counts as missing, just like null, so the license contract code is used in
      // both cases. licenseInfo may itself be null, which leaves billingId null.
      if (string.IsNullOrEmpty(billingId)) {
        LicenseInfo licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);
        billingId = licenseInfo?.LicenseContractCode;
      }

      // Rows are yielded in this order, so the output follows the manager's preference order.
      foreach (IDataProvider provider in manager.GetAllRegisteredDataProvidersSortedByPreference(owner, executionOptions)) {
        if (!allowAccessToOsProperties && KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name)) {
          continue;
        }

        (ActionResultStatus partitionsStatus, PartitionInfo partitionInfo) = provider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false, true);
        bool allPartitionsSelected;
        string? selectedElementsLabel;
        // Partition values are used only when the cached lookup reports success and returns info.
        // Any other outcome sets allPartitionsSelected to false and the label to null instead of
        // failing the row.
        if (ActionResultStatusExtensionMethods.IsSuccessState(partitionsStatus) && partitionInfo != null) {
          allPartitionsSelected = partitionInfo.AllPartitionsSelected;
          selectedElementsLabel = partitionInfo.GetPreferredUiLabelSelectedElements(owner, executionOptions);
        } else {
          allPartitionsSelected = false;
          selectedElementsLabel = null;
        }
        bool isDefaultProvider = IsDefaultProvider(manager, provider);
        bool isServiceProvider = provider.IsServiceProvider;
        // May be null for providers that KnownProviders does not know. Every column taken from it
        // below is then null through the null-conditional operators, including the license check.
        Provider providerProperties = KnownProviders.GetPropertiesForProvider(owner, executionOptions, provider.Name);
        string? clientId = null;
        string? redirectUrl = null;
        // Only providers that implement ISupportsOAuth get clientId and redirectUrl; for all
        // others both columns stay null.
        ISupportsOAuth? oauthProvider = provider as ISupportsOAuth;
        if (oauthProvider != null) {
          // Each lookup is guarded separately, so a failing client ID lookup still lets the
          // redirect URL be read. The exception is only traced as a warning.
          try {
            clientId = oauthProvider.GetClientId(owner, executionOptions, sqlExecutionStep);
          } catch (Exception ex) {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception when trying to get the client ID from an exception: {ex}", "itgenddr051", LoggingLevel.Warning);
          }
          try {
            redirectUrl = oauthProvider.GetRedirectUrl(owner, executionOptions, sqlExecutionStep);
          } catch (Exception ex) {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception when trying to get the redirect URL from an exception: {ex}", "itgenddr052", LoggingLevel.Warning);
          }
        }

        // The width 79 equals the number of values in the list, and each value's position defines
        // its column. Adding, removing or reordering entries must therefore keep the width and any
        // consumer's column mapping in step. When no billing ID was found, an empty string is
        // passed to the partition limit call.
        yield return SparseArray.CreateWithPooling(owner, executionOptions, 79, sparseArrayPool,
        [
          provider.Name,
          provider.Description,
          provider.MainCategory,
          provider.ShortName,
          provider.ShortNameResource,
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
          provider.DataContainerAlias,
          provider.DataContainerId,
          provider.ObjectId,
          isDefaultProvider,
          isServiceProvider,
          provider.GetDefaultMaximumNumberOfParallelNativeCallRequests(owner, executionOptions),
          provider.GetMaximumNumberOfUsablePartitions(owner, executionOptions, sqlExecutionStep, "DEFAULT", billingId ?? string.Empty, provider.DataContainerId, manager, objectDefinition, clientId, redirectUrl),
          provider.Documentation,
          provider.Abbreviation,
          provider.DefaultConnectionId,
          provider.DefaultSlotbasedRateLimitLengthMs,
          provider.DefaultSlotbasedRateLimitSlots,
          provider.DisplayName,
          provider.CommercialName,
          provider.IconResourceName16,
          provider.IsCatalogUsedInFullQualifiedName,
          provider.IsSchemaUsedInFullQualifiedName,
          provider.PartitionCodeColumnName,
          provider.GetPartitionsLabelSingular(owner, executionOptions),
          provider.SlotbasedRateLimitLengthMs,
          provider.SlotbasedRateLimitSlots,
          provider.SqlPrefixParameter.ToString(),
          provider.StringComparisonIsCaseSensitive,
          provider.SupportsColumnFiltering,
          provider.SupportsNativeScalarRequests,
          provider.SupportsNativeSql,
          provider.SupportsOrdering,
          provider.SupportsSimpleFilterDelete,
          provider.SupportsSimpleFilterUpdate,
          provider.SupportsPartitions,
          provider.SupportsMultipleSelectedPartitions,
          provider.SupportsNoSelectedPartitions,
          allPartitionsSelected,
          provider.GetPartitionsLabelSingular(owner, executionOptions),
          provider.GetPartitionsLabelPlural(owner, executionOptions),
          provider.GetPartitionsRollupLabel(owner, executionOptions),
          provider.GetPartitionsMasterRollupLabel(owner, executionOptions),
          provider.GetPreferredUiLabelSingular(owner, executionOptions),
          provider.GetPreferredUiLabelPlural(owner, executionOptions),
          provider.GetPreferredUiLabelSelector(owner, executionOptions),
          selectedElementsLabel,
          providerProperties?.CommercialNameShort,
          providerProperties?.LicenseModule,
          providerProperties?.IsEssential,
          StringifyFormat.JoinNull(", ", providerProperties?.Tags?.OrderBy(x => x)),
          StringifyFormat.JoinNull(", ", providerProperties?.CommercialNameShortAlternatives?.OrderBy(x => x)),
          providerProperties?.ForumsTag,
          providerProperties?.HandlingOrder,
          providerProperties != null ? LicenseUtility.IsProviderAllowed(owner, executionOptions, providerProperties.LicenseModule) : (bool?)null,
          providerProperties?.ProductPhase?.ToString(),
          providerProperties?.VisionPropertyName,
          clientId,
          redirectUrl,
          providerProperties?.Connectivity.ToString(),
          providerProperties?.ConnectsThroughCloud,
          providerProperties?.ConnectsLocally,
          provider.DriverLastDiscretionReviewOn
        ]);
      }
    }
  }
