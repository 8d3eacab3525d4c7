/*
 * Lists statistics for each partition of every active data container as rows for a data-dictionary
 * query. The manager supplies the containers and the query's filters on the provider columns
 * narrow them. OS-level providers are then dropped when the license check refuses access. Each
 * remaining provider's partitions are read, and every partition yields one summary row holding its
 * statistic count, followed by one row per statistic. Because the method is an iterator, no work
 * runs until the caller enumerates it, and rows are produced one at a time from the shared
 * sparseArrayPool.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Provider for the data dictionary. Preserves direct references for fast access.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Enumerate the providers.
  /// </summary>
  public IEnumerable<ISparseArray> GetFetchEnumerable(GlobalState       owner,
                                                               ExecutionOptions  executionOptions,
                                                               SqlExecutionStep  sqlExecutionStep,
                                                               IProviderManager  manager,
                                                               QueryObject       queryObject,
                                                               SparseArrayPool   sparseArrayPool,
                                                               ObjectDefinition? objectDefinition)
  {
    // Get partition statistics instead of aggregated statistics.

    var desiredFields = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

    // Each TryWhere stage pairs one provider column with a selector that reads the matching
    // provider property, so conditions in queryObject on that column can narrow the sequence. The
    // column definitions are looked up by name with the flag set to true. When objectDefinition is
    // null, desiredFields is null, so every stage receives a null column definition. The last
    // selector boxes ObjectId to object, because the other selectors return the provider's own
    // property values.
    IEnumerable<KeyValuePair<string, IDataProvider>> ps =
      manager.GetActiveDataContainersWithAliasSortedByPreference(owner,
                                                                 executionOptions,
                                                                 sqlExecutionStep)
             .TryWhere(owner,
                       executionOptions,
                       queryObject,
                       desiredFields
                         ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
                                                                         executionOptions,
                                                                         "PROVIDER_NAME",
                                                                         true),
                       pair => pair.Value.Name)
             .TryWhere(owner,
                       executionOptions,
                       queryObject,
                       desiredFields
                         ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
                                                                         executionOptions,
                                                                         "PROVIDER_DESCRIPTION",
                                                                         true),
                       pair => pair.Value.Description)
             .TryWhere(owner,
                       executionOptions,
                       queryObject,
                       desiredFields
                         ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
                                                                         executionOptions,
                                                                         "PROVIDER_SHORT_NAME",
                                                                         true),
                       pair => pair.Value.ShortName)
             .TryWhere(owner,
                       executionOptions,
                       queryObject,
                       desiredFields
                         ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
                                                                         executionOptions,
                                                                         "PROVIDER_DATA_CONTAINER_ALIAS",
                                                                         true),
                       pair => pair.Value.DataContainerAlias)
             .TryWhere(owner,
                       executionOptions,
                       queryObject,
                       desiredFields
                         ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
                                                                         executionOptions,
                                                                         "PROVIDER_DATA_CONTAINER_ID",
                                                                         true),
                       pair => pair.Value.DataContainerId)
             .TryWhere(owner,
                       executionOptions,
                       queryObject,
                       desiredFields
                         ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
                                                                         executionOptions,
                                                                         "PROVIDER_INSTANCE_UID",
                                                                         true),
                       pair => (object)pair.Value.ObjectId);

    // The license check runs once for the whole enumeration rather than once per provider. Its
    // result holds for every container visited below.
    bool osAllowed = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

    // Each pair carries a key and its provider. Only the provider value is used to build rows.
    foreach (KeyValuePair<string, IDataProvider> ar in ps)
    {
      IDataProvider p = ar.Value;

      // A provider is skipped only when both conditions hold: the license refuses OS properties
      // and the provider's name is recognised as OS level. In every other case its partitions are
      // listed.
      if ( !osAllowed && KnownProviders.IsOsLevelProvider(owner,executionOptions,p.Name))
      {
        // skip OS level properties if the license prohibits this.
        continue;
      }

      // Only the second item of the returned tuple is used here. The provider and the flag true
      // are passed through unchanged.
      var tuple = TryGetPartitions(owner,executionOptions,sqlExecutionStep,p,true);

      PartitionInfo? pi = tuple.Item2;

      // A provider without partition information contributes no rows at all, not even a summary
      // row. It is silently passed over.
      if (pi is null)
      {
        continue;
      }

      foreach (Partition part in pi.Partitions)
      {
        // This variable holds both the summary row and each statistic row in turn. A new pooled
        // array is assigned before every yield.
        SparseArray? gdc;

        // A partition with null Statistics still gets a summary row, with a count of 0. For
        // example, a partition with three statistics gives 3, and one with none or null gives 0.
        int count = part.Statistics?.Count ?? 0;

        // This builds the summary row. IsStandard is true, the code is "count", and the value and
        // reduced-accuracy value are both the count as text. The type name comes from
        // count.GetType().Name, which is "Int32" because count is an int, so three statistics
        // produce "3", "3", "Int32". part.CreatedUtc sits in the slot where statistic rows place
        // stat.CreatedUtc, and it is passed again later among the default properties. The argument
        // order must stay in step with the statistic row below, because both calls fill the same
        // positional columns, starting with the same size and the same six provider fields.
        gdc =
          SparseArray.CreateWithPooling(owner,
                                        executionOptions, 47, sparseArrayPool,
                                                 p.Name,
                                                 p.Description,
                                                 p.ShortName,
                                                 p.DataContainerAlias,
                                                 p.DataContainerId,
                                                 p.ObjectId,

                                                 part.Code,

                                                 // From defined partition
                                                 true,
                                                 "count",
                                                 "Number of registered statistics.",
                                                 $"{count}",
                                                 $"{count}",
                                                 count.GetType().Name,

                                                 // Default properties.
                                                 part.CreatedUtc,
                                                 part.ShortName,
                                                 part.Name,
                                                 part.Description,
                                                 part.Label,
                                                 part.AllowWrite,
                                                 part.GetIsSelected(owner, executionOptions),
                                                 part.IsUsed,
                                                 part.FirstUseDateUtc,
                                                 part.MasterRollup,
                                                 part.Rollup,
                                                 part.IsSelectedByDefault,
                                                 part.CompanyName,
                                                 part.CompanyAddressLine1,
                                                 part.CompanyCity,
                                                 part.CompanyState,
                                                 part.CompanyPostalCode,
                                                 part.CompanyCountry,
                                                 part.CompanyEmailAddress,
                                                 part.CompanyPhone,
                                                 part.CompanyWebSite,
                                                 part.CompanyServerMoveDateUtc,
                                                 part.CompanyCoCNumber,
                                                 part.CompanyIbanNumber,
                                                 part.CompanyRsinNumber,
                                                 part.CompanyWageTaxNumber,
                                                 part.CompanyVatNumber,
                                                 part.CompanyTwitterAccount,
                                                 part.CreatedUtc,
                                                 part.ModifiedUtc,
                                                 part.ObjectId,
                                                 part.SelectedLastModifiedUtc,
                                                 part.SelectedLastSetUtc,
                                                 part.SelectedLastUnsetUtc
                                                );
        // The summary row is yielded before Statistics is checked for null. It therefore always
        // comes first for a partition that exists, even one without statistics.
        yield return gdc;

        if (part.Statistics is null)
        {
          // A null Statistics collection ends the partition after its summary row, and the loop
          // moves on to the next partition.
          continue;
        }

        // Statistic rows follow the summary in the enumeration order of part.Statistics. None are
        // filtered or reordered here.
        foreach (PartitionStatistic stat in part.Statistics)
        {
          // The raw value is kept as an object so its runtime type can be reported. Its text form
          // is passed separately below.
          object? rawValue  = stat.Value;
          // typeName is null when the statistic's value is null. Otherwise it is the short runtime
          // type name, such as "Double" for a double value.
          var     typeName  = rawValue?.GetType().Name;

          // This builds one row per statistic. The provider fields and partition code match the
          // summary row. IsStandard, code, description, value, reduced-accuracy value and type
          // name come from the statistic, and stat.CreatedUtc fills the created slot. Unlike the
          // summary, the reduced-accuracy text here comes from its own property, so it can differ
          // from the plain value. The partition's default properties follow in the same order as
          // above, including GetIsSelected, which is called again for every row.
          gdc =
            SparseArray.CreateWithPooling(owner, executionOptions, 47, sparseArrayPool,
                                                   p.Name,
                                                   p.Description,
                                                   p.ShortName,
                                                   p.DataContainerAlias,
                                                   p.DataContainerId,
                                                   p.ObjectId,

                                                   part.Code,

                                                   // From defined partition
                                                   stat.IsStandard,
                                                   stat.Code,
                                                   stat.Description,
                                                   $"{stat.Value}",
                                                   $"{stat.ValueReducedAccuracy}",
                                                   typeName,
                                                   stat.CreatedUtc,

                                                   // Default properties.
                                                   part.ShortName,
                                                   part.Name,
                                                   part.Description,
                                                   part.Label,
                                                   part.AllowWrite,
                                                   part.GetIsSelected(owner, executionOptions),
                                                   part.IsUsed,
                                                   part.FirstUseDateUtc,
                                                   part.MasterRollup,
                                                   part.Rollup,
                                                   part.IsSelectedByDefault,
                                                   part.CompanyName,
                                                   part.CompanyAddressLine1,
                                                   part.CompanyCity,
                                                   part.CompanyState,
                                                   part.CompanyPostalCode,
                                                   part.CompanyCountry,
                                                   part.CompanyEmailAddress,
                                                   part.CompanyPhone,
                                                   part.CompanyWebSite,
                                                   part.CompanyServerMoveDateUtc,
                                                   part.CompanyCoCNumber,
                                                   part.CompanyIbanNumber,
                                                   part.CompanyRsinNumber,
                                                   part.CompanyWageTaxNumber,
                                                   part.CompanyVatNumber,
                                                   part.CompanyTwitterAccount,
                                                   part.CreatedUtc,
                                                   part.ModifiedUtc,
                                                   part.ObjectId,
                                                   part.SelectedLastModifiedUtc,
                                                   part.SelectedLastSetUtc,
                                                   part.SelectedLastUnsetUtc
                                                  );
          // Each statistic row is handed to the caller before the next one is built. Stopping the
          // enumeration early therefore leaves later statistics, partitions and providers unread.
          yield return gdc;
        }
      }
    }
  }

}
