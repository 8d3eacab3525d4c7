/*
 * Builds the rows of a data dictionary view of a provider manager's active providers, one pooled
 * sparse array per provider. Providers come in the manager's preference order and are narrowed by
 * the query's conditions on six identifying columns. OS-level providers are then dropped unless
 * the license allows access to OS properties. Each row combines the provider's descriptive
 * properties, limits and capabilities, optional OAuth client settings, HTTP fetch and cache
 * counters, and session IO statistics for total, read, write and other traffic. The values appear
 * in the view's column order, with the default flag and billing id worked out per enumeration.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Basics.KnownProviders;

#pragma warning disable 169
#pragma warning disable 108
#pragma warning disable 114

namespace Draritix.Data;

public partial class DataDictionaryProvider
   : GenericServiceDataProvider
{
   /// <summary>
   /// Emits one row per visible active provider, lazily: nothing runs until the caller enumerates,
   /// and each row is produced only when the next one is requested.
   /// </summary>
   public IEnumerable<ISparseArray> GetSparseResults(
      GlobalState          owner
      , ExecutionOptions   executionOptions
      , SqlExecutionStep?  sqlExecutionStep
      , IProviderManager   manager
      , SparseArrayPool    sparseArrayPool
      , ObjectDefinition   objectDefinition
      , QueryObject        queryObject
   )
   {
      // Like everything before the first yield, this runs when enumeration starts, and again on
      // every new enumeration of the result.
      DatabaseColumnDefinitionCollection? columnDefinitions = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

      // Local to one enumeration, so enumerating the result again numbers the rows from 1 again.
      int rowNumber = 1;

      // Rows come out in this preference order. An exception thrown by the manager surfaces at the
      // first MoveNext, not when GetSparseResults is called.
      var foundProviders =
         manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep);

      // Each TryWhere narrows the providers by the query's conditions on one column, using the
      // matching selector. When the object definition is null, every column definition passed is
      // null too.
      var providerAndColumnDefinitionsPairs =
         foundProviders
            .TryWhere(owner, executionOptions, queryObject, columnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "NAME"               , true), ap => ap.Name)
            .TryWhere(owner, executionOptions, queryObject, columnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "DESCRIPTION"        , true), ap => ap.Description)
            .TryWhere(owner, executionOptions, queryObject, columnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "SHORT_NAME"         , true), ap => ap.ShortName)
            .TryWhere(owner, executionOptions, queryObject, columnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "DATA_CONTAINER_ALIAS", true), ap => ap.DataContainerAlias)
            .TryWhere(owner, executionOptions, queryObject, columnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "DATA_CONTAINER_ID"   , true), ap => ap.DataContainerId)
            .TryWhere(owner, executionOptions, queryObject, columnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true), ap => ap.ObjectId);

      // Evaluated once before the loop, so every provider in the same enumeration is judged
      // against the same license answer.
      bool allowOsAccess = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

      // Fetched once per enumeration and passed to every provider's partition limit, as an empty
      // string when neither source yields one.
      string? billingId = manager.GetBillingId(owner, executionOptions);

      // The manager's billing id wins; the license contract code is consulted only when that id is
      // null or empty, and the result may still be null.
      if (String.IsNullOrEmpty(billingId))
      {
         var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

         // A null license info leaves the billing id null, which the partition call later replaces
         // with an empty string.
         billingId = licenseInfo?.LicenseContractCode;
      }

      foreach (var eachProvider in providerAndColumnDefinitionsPairs)
      {
         // The license check runs after the column filters, so a hidden OS-level provider can
         // still match a filter on its name but never appears as a row.
         if (!allowOsAccess &&
             IsOsLevelProvider(owner, executionOptions, eachProvider.Name))
         {
            // Skipping here also skips the yield and the row number increment.
            continue;
         }

         // Worked out from the manager for each provider and written to the row as its own column.
         bool isDefaultProvider =
            IsDefaultProvider(manager, eachProvider);

         var isServiceProvider = eachProvider.IsServiceProvider;

         // The total, read, write and other IO statistics are read once here and each supplies
         // four values to the row below.
         var sessionIOStatisticTotal =
            eachProvider.SessionIOStatistic;
         var sessionIOStatisticRead =
            eachProvider.SessionIOStatisticRead;
         var sessionIOStatisticWrite =
            eachProvider.SessionIOStatisticWrite;
         var sessionIOStatisticOther =
            eachProvider.SessionIOStatisticOther;

         // One statistics object supplies 29 HTTP request and cache values, each read through its
         // own getter when the row is built.
         var httpFetchAndCacheStatistics =
            eachProvider.HttpFetchAndCacheStatistics;

         // Both stay null unless the OAuth lookups below succeed.
         string? clientId = null;
         string? redirectUrl = null;

         // OAuth settings are optional per provider; a provider without OAuth support leaves both
         // values null in its row.
         if (eachProvider is ISupportsOAuth supportsOAuth)
         {
            // Each lookup is guarded separately, so a failure reading the client id still lets the
            // redirect URL be read, and the row is produced either way with null for the failed
            // value.
            try
            {
               // The client id and redirect URL are also arguments to the partition limit below. A
               // failed lookup therefore changes that call's input as well as the row's OAuth
               // columns.
               clientId = supportsOAuth.GetClientId(owner, executionOptions, sqlExecutionStep);
            }
            catch (Exception e)
            {
               // The full exception text is traced at Info level, and the row is still built.
               DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception when trying to get the client ID from an exception: {e}", "itgenddr053", traceLevel: LoggingLevel.Info);
            }

            try
            {
               redirectUrl = supportsOAuth.GetRedirectUrl(owner, executionOptions, sqlExecutionStep);
            }
            catch (Exception e)
            {
               // Same handling as for the client id: trace at Info level and continue with a null
               // redirect URL.
               DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception when trying to get the redirect URL from an exception: {e}", "itgenddr054", traceLevel: LoggingLevel.Info);
            }
         }

         // The argument order must match the view's column order; inserting or moving a value here
         // shifts every later column.
         var sparseArray =
            SparseArray.CreateWithPooling(
               owner
               , executionOptions
               , 111
               , sparseArrayPool
               , rowNumber
               , eachProvider.Name
               , eachProvider.Description
               , eachProvider.MainCategory
               , eachProvider.ShortName
               , eachProvider.DataContainerAlias
               , eachProvider.DataContainerId
               , eachProvider.ObjectId
               , eachProvider.IsProductionUseAllowed
               , eachProvider.IsPublicDataSource
               , eachProvider.IsCommunityEdition
               , eachProvider.IsInfluencerMaximumNumberOfJoins
               , eachProvider.PlatformTechnicalDocumentationURL
               , eachProvider.PlatformTechnicalSupportEmailAddress
               , eachProvider.PlatformTechnicalSupportUrl
               , eachProvider.PlatformTechnicalSupportPhoneNumber
               , eachProvider.PlatformTechnicalSupportDiscordCommunity
               , eachProvider.PlatformFunctionalDocumentationURL
               , eachProvider.PlatformFunctionalSupportEmailAddress
               , eachProvider.PlatformFunctionalSupportUrl
               , eachProvider.PlatformFunctionalSupportPhoneNumber
               , eachProvider.PlatformFunctionalSupportDiscordCommunity
               , eachProvider.DownloadImplementationURL
               , eachProvider.DocumentationURL
               , eachProvider.PlatformMarketplaceUrl
               , isDefaultProvider
               , isServiceProvider
               , eachProvider.Documentation
               , eachProvider.GetCurrentMaximumNumberOfParallelNativeCallRequests(owner, executionOptions)
               , eachProvider.GetDefaultMaximumNumberOfParallelNativeCallRequests(owner, executionOptions)
               , eachProvider.GetMaximumNumberOfUsablePartitions(owner, executionOptions, sqlExecutionStep, "DEFAULT", billingId ?? String.Empty,
                  eachProvider.DataContainerId, manager, objectDefinition, clientId, redirectUrl)
               , eachProvider.Abbreviation
               , eachProvider.BulkInsertCount
               , eachProvider.BulkInsertDurationMaxMs
               , eachProvider.BulkInsertDurationTotalMs
               , eachProvider.BulkInsertPageCount
               , eachProvider.BulkInsertRowCount
               , eachProvider.ConnectionOpenedAtUtc
               , eachProvider.DatabasePoolDescription
               , eachProvider.DatabasePricingTier
               , eachProvider.DatabaseServiceTier
               , eachProvider.GetDatabaseVersion(owner, executionOptions)
               , eachProvider.GetDatabaseVersionNumber(owner, executionOptions)
               , eachProvider.DefaultConnectionId
               , eachProvider.DefaultSlotbasedRateLimitLengthMs
               , eachProvider.DefaultSlotbasedRateLimitSlots
               , eachProvider.DisplayName
               , eachProvider.CommercialName
               , eachProvider.IconResourceName16
               , eachProvider.IsCatalogUsedInFullQualifiedName
               , eachProvider.IsSchemaUsedInFullQualifiedName
               , eachProvider.PartitionCodeColumnName
               , eachProvider.GetPartitionsLabelSingular(owner, executionOptions)
               , eachProvider.SlotbasedRateLimitLengthMs
               , eachProvider.SlotbasedRateLimitSlots
               , eachProvider.SqlPrefixParameter.ToString()
               , eachProvider.StringComparisonIsCaseSensitive
               , eachProvider.SupportsColumnFiltering
               , eachProvider.SupportsNativeScalarRequests
               , eachProvider.SupportsNativeSql
               , eachProvider.SupportsOrdering
               , eachProvider.SupportsSimpleFilterDelete
               , eachProvider.SupportsSimpleFilterUpdate
               , clientId
               , redirectUrl
               , httpFetchAndCacheStatistics.GetHttpRequestsExecuted(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheHits(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheIncorrectContentHits(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheMisses(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheReadBytes(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheReadDecompressedBytes(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheReadDecompressOperations(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptedBytes(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptOperations(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptDurationMs(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheReadOperations(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheUnsupportedEncryptionHits(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheUnsupportedFormatHits(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheWriteBytes(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheWriteCompressedBytes(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheWriteCompressOperations(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptedBytes(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptOperations(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptDurationMs(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpDiskCacheWriteOperations(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpMemoryCacheCount(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpMemoryCacheHits(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpMemoryCacheIncorrectContentHits(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpMemoryCacheMisses(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsMax(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsMin(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsTotal(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpMemoryCacheSize(owner, executionOptions)
               , httpFetchAndCacheStatistics.GetHttpMemoryCacheUnsupportedFormatHits(owner, executionOptions)
               , sessionIOStatisticTotal.IOExecutionCount
               , sessionIOStatisticTotal.IOExecutionBytesSent
               , sessionIOStatisticTotal.IOExecutionBytesReceived
               , sessionIOStatisticTotal.IOExecutionDurationClockMs
               , sessionIOStatisticRead.IOExecutionCount
               , sessionIOStatisticRead.IOExecutionBytesSent
               , sessionIOStatisticRead.IOExecutionBytesReceived
               , sessionIOStatisticRead.IOExecutionDurationClockMs
               , sessionIOStatisticWrite.IOExecutionCount
               , sessionIOStatisticWrite.IOExecutionBytesSent
               , sessionIOStatisticWrite.IOExecutionBytesReceived
               , sessionIOStatisticWrite.IOExecutionDurationClockMs
               , sessionIOStatisticOther.IOExecutionCount
               , sessionIOStatisticOther.IOExecutionBytesSent
               , sessionIOStatisticOther.IOExecutionBytesReceived
               , sessionIOStatisticOther.IOExecutionDurationClockMs
               , eachProvider.DriverLastDiscretionReviewOn);

         // The caller receives this row before any later provider's statistics are read, so each
         // row's values reflect the moment that row is requested.
         yield
            return
               sparseArray;

         // Incremented after the yield so row numbers stay consecutive from 1; skipped OS-level
         // providers do not consume a number, because the continue jumps past this line.
         rowNumber++;
      }
   }
}
