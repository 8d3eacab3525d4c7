/*
 * Streams the rows of a seven-column internal table of variant values as pooled sparse arrays:
 * first one row per active data container with its usable partition count and any OAuth client ID
 * and redirect URL, then provider-level license rows. The method is an iterator, so the manager
 * and license calls run only as the caller enumerates. A single license check made at the start
 * decides whether operating-system level providers and most license rows appear. License detail
 * entries come last, with repeated name and value pairs dropped.
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Sql.V1;

namespace Draritix.Data;

/// <summary>
/// Virtual provider giving insight in the data dictionary.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Each row holds alias, provider name, object ID, property name, value, client ID and redirect
    /// URL; provider-level rows use DataContainerAlias and leave the provider, object and OAuth
    /// columns null.
    /// </summary>
    public IEnumerable<ISparseArray> GetVariantValueLists
    (IProviderManager manager
      , GlobalState   owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , ObjectDefinition objectDefinition
      , SparseArrayPool  sparseArrayPool
    )
    {
      // Matches the seven values that every CreateWithPooling call below passes after the pool.
      const int internalTableVariantColumnCount = 7;

      // Rows for containers are yielded in the order this sorted sequence returns them.
      var dataContainersWithAlias =
        manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep);

      // Evaluated once; it filters providers in the loop and gates every license row except the
      // join limit.
      var allowAccessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);
      var licenseInfo               = LicenseUtility.GetLicenseInfo(owner, executionOptions);

      var billingId = ((IBasicProviderManager)manager).GetBillingId(owner, executionOptions);

      // The manager's billing ID takes precedence; the license contract code is used only when it
      // is null or empty, and may itself be null.
      if (string.IsNullOrEmpty(billingId))
      {
        billingId = licenseInfo?.LicenseContractCode;
      }

      foreach (
        var dataContainerPair in
        dataContainersWithAlias)
      {
        var alias        = dataContainerPair.Key;
        var dataProvider = dataContainerPair.Value;

        // Without OS property access, OS-level providers produce no row at all.
        if (!allowAccessToOsProperties && KnownProviders.IsOsLevelProvider(owner, executionOptions, dataProvider.Name))
        {
          continue;
        }

        string clientId    = null;
        string redirectUrl = null;

        // Each OAuth getter is wrapped on its own, so a failure leaves only that value null and
        // the row is still produced.
        if (dataProvider is ISupportsOAuth supportsOAuth)
        {
          try
          {
            clientId = supportsOAuth.GetClientId(owner, executionOptions, sqlExecutionStep);
          }
          catch (Exception e)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception when trying to get the client ID from an exception: {e}", "itgenddr049", LoggingLevel.Debug);
          }

          try
          {
            redirectUrl = supportsOAuth.GetRedirectUrl(owner, executionOptions, sqlExecutionStep);
          }
          catch (Exception e)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception when trying to get the redirect URL from an exception: {e}", "itgenddr050", LoggingLevel.Debug);
          }
        }

        // A null billing ID is passed on as an empty string.
        var partitions = dataProvider.GetMaximumNumberOfUsablePartitions(owner, executionOptions, sqlExecutionStep, "DEFAULT", billingId ?? string.Empty, dataProvider.DataContainerId, manager, objectDefinition, clientId, redirectUrl);

        // The partition count is converted to text to fit the string value column.
        yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
          , alias
          , dataProvider.Name
          , dataContainerPair.Value.ObjectId
          , "maximum-number-usable-partitions"
          , DataBasicUtility.ConvertToString(owner, executionOptions, partitions)
          , clientId
          , redirectUrl
        );
      }

      // Licensee name and code are exposed only with OS property access.
      if (allowAccessToOsProperties)
      {
        yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
          , DataContainerAlias
          , null
          , null
          , "hard-licensee-name"
          , AssemblyInfo.GetTopLevelLicenseeName(owner, executionOptions)
          , null
          , null
        );

        yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
          , DataContainerAlias
          , null
          , null
          , "hard-license-code"
          , AssemblyInfo.GetTopLevelLicenseCode(owner, executionOptions)
          , null
          , null
        );
      }

      // This row is produced whether or not OS property access is allowed; the null-conditional
      // access passes null to the conversion when the left side is null.
      yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
        , DataContainerAlias
        , null
        , null
        , "sql-engine-licensed-maximum-number-joins"
        , DataBasicUtility.ConvertToString(owner, executionOptions, al_?.LicenseMaximumNumberOfJoins)
        , null
        , null
      );

      if (allowAccessToOsProperties)
      {
        // Read once so the agreement title and text below use the same language.
        var preferrredLanguage = LicenseUtility.GetPreferredLicenseLanguage(owner, executionOptions);

        yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
          , DataContainerAlias
          , null
          , null
          , "license-preferred-language"
          , preferrredLanguage.ToString()
          , null
          , null
        );

        yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
          , DataContainerAlias
          , null
          , null
          , "license-description"
          , licenseInfo?.OneLineDescription
          , null
          , null
        );

        yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
          , DataContainerAlias
          , null
          , null
          , "license-status-text"
          , licenseInfo?.GetStatusText(owner, executionOptions)
          , null
          , null
        );

        yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
          , DataContainerAlias
          , null
          , null
          , "license-agreement-title"
          , LicenseUtility.GetLicenseTitle(owner, executionOptions,                 preferrredLanguage)
          , null
          , null
        );

        yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
          , DataContainerAlias
          , null
          , null
          , "license-agreement-text"
          , LicenseUtility.GetLicenseText(owner, executionOptions, preferrredLanguage)
          , null
          , null
        );

        yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
          , DataContainerAlias
          , null
          , null
          , "license-variant-code"
          , licenseInfo?.VariantCode
          , null
          , null
        );

        yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
          , DataContainerAlias
          , null
          , null
          , "license-product-code"
          , licenseInfo?.ProductCode
          , null
          , null
        );
      }

      var details = licenseInfo?.GetDetailsEntries(owner, executionOptions);

      // Detail rows need both a non-null detail list and OS property access.
      if (details != null
          && allowAccessToOsProperties
         )
      {
        var done = new HashSet<string>(StringComparer.Ordinal);

        foreach (var detail in details)
        {
          // Type and name are lowercased and spaces in the name become hyphens, so type "Feature"
          // and name "Max Users" give the property "soft-feature-max-users"; a null type gives
          // "soft--max-users".
          var type = detail.Type?.ToLower();
          var name = detail.Name?.ToLower().Replace(" ", "-");
          var valu = DataBasicUtility.ConvertToString(owner, executionOptions, detail.Value);

          // The key joins property name and value with a NUL character, so the same name with a
          // different value still yields a row, while an exact repeat of both is skipped; ordinal
          // comparison makes this case-sensitive, though names are already lowercased.
          if (!done.Add($"soft-{type}-{name}\0{valu}"))
          {
            continue;
          }

          yield return SparseArray.CreateWithPooling(owner, executionOptions, internalTableVariantColumnCount, sparseArrayPool
            , DataContainerAlias
            , null
            , null
            , $"soft-{type}-{name}"
            , valu
            , null
            , null
          );
        }
      }
    }
}
