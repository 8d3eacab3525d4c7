using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

public partial class DataDictionaryProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Yields one 49-slot row per tag on each partition of every active data source; a source or
  /// partition with no tags contributes no rows at all.
  /// </summary>
  private static IEnumerable<ISparseArray> GetRows(
    ObjectDefinition? objectDefinition,
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    QueryObject queryObject,
    SparseArrayPool sparseArrayPool)
  {
    // A null object definition leaves every column lookup below null, so each TryWhere gets no
    // column to filter on.
    var databaseColumnDefinition = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

    // Sources arrive in preference order and each TryWhere narrows them by one column (name,
    // description, short name, alias, container id, instance uid), so the row order follows that
    // preference order.
    var providersSorted = manager
      .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
      .TryWhere(owner, executionOptions, queryObject, databaseColumnDefinition?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true), ar => ar.Value.Name)
      .TryWhere(owner, executionOptions, queryObject, databaseColumnDefinition?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true), ar => ar.Value.Description)
      .TryWhere(owner, executionOptions, queryObject, databaseColumnDefinition?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true), ar => ar.Value.ShortName)
      .TryWhere(owner, executionOptions, queryObject, databaseColumnDefinition?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true), ar => ar.Value.DataContainerAlias)
      .TryWhere(owner, executionOptions, queryObject, databaseColumnDefinition?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true), ar => ar.Value.DataContainerId)
      .TryWhere(owner, executionOptions, queryObject, databaseColumnDefinition?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true), ar => ar.Value.ObjectId);

    // Evaluated once before the loop rather than per source, since the licence answer is the same
    // for every row of this query.
    var showOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

    foreach (
      var provider
      in providersSorted
    )
    {
      var value = provider.Value;
      // OS-level sources are dropped only when the licence denies access; with access they are
      // listed like any other source.
      if (   !showOsProperties
          && KnownProviders.IsOsLevelProvider(owner, executionOptions, value.Name))
      {
        continue;
      }

      /*
       ****************************************************
       ** Add a row for each partition label.
       ****************************************************
      */
      var partitionInfoResult = TryGetPartitions(owner, executionOptions, sqlExecutionStep, value, true);
      // Only the second item of the result is used; a null here means the source has no valid
      // partition info and yields no rows.
      var partitionInfo       = partitionInfoResult.Item2;

      if (partitionInfo == null)
      {
        continue;
      }

      foreach (var partitionInfoPartition in partitionInfo.Partitions)
      {
        // Partitions without a tag collection are skipped, so an untagged partition never shows up
        // in the dictionary even though it exists.
        if (partitionInfoPartition.Tags != null)
        {
          foreach (var partitionTag in partitionInfoPartition.Tags)
          {
            var codeRaw       = partitionTag.Code;
            // The runtime type name of the tag code goes into column 10; a null code gives a null
            // type name instead of throwing.
            var codeTypeName  = codeRaw == null ? null : codeRaw.GetType().Name;
            // The size 49 must match the number of values passed, slots 0 through 48; adding or
            // removing a column means changing this count and the column definitions together, or
            // values land in the wrong slot.
            var databaseRow   = SparseArray.CreateWithPooling(owner, executionOptions, 49, sparseArrayPool,
              /* |   0 */ value.Name,
              /* |   1 */ value.Description,
              /* |   2 */ value.ShortName,
              /* |   3 */ value.DataContainerAlias,
              /* |   4 */ value.DataContainerId,
              /* |   5 */ value.ObjectId,
              /* |   6 */ partitionInfoPartition.Code,        // Provider instance partition code.
              /* |   7 */ partitionTag.DomainCode,            // Partition tag label domain code. ✅
              /* |   8 */ partitionTag.Code,                  // Partition tag label code. ✅
              /* |   9 */ partitionTag.Description,           // Partition tag label's description. ✅
              /* |  10 */ codeTypeName,                       // Partition tag label's code type name. ✅
              /* |  11 */ partitionTag.SequenceNumber,        // Partition tag label's sequence number (sort order). ✅
              /* |  12 */ partitionTag.Created,               // Partition tag label's first created timestamp. ✅
              /* |  13 */ partitionTag.CreatorName,           // Partition tag label's creator. ✅
              /* |  14 */ partitionTag.Modified,              // Partition tag label's last modification timestamp. ✅
              /* |  15 */ partitionTag.ModifierName,          // Partition tag label's last modifier. ✅
              /* |  16 */ partitionInfoPartition.ShortName,   // Provider instance partition's short name.
              /* |  17 */ partitionInfoPartition.Name,        // Provider instance partition's name.
              /* |  18 */ partitionInfoPartition.Description, // Provider instance partition's description.
              /* |  19 */ partitionInfoPartition.Label,       // Provider instance partition's label.
              /* |  20 */ partitionInfoPartition.AllowWrite,                  // Is the provider instance partition possibly writeable?
              /* |  21 */ partitionInfoPartition.GetIsSelected(owner, executionOptions), // Is the provider instance partition selected.
              /* |  22 */ partitionInfoPartition.IsUsed,                      // Has the provider instance partition been used before?
              /* |  23 */ partitionInfoPartition.FirstUseDateUtc,             // When was the provider instance partition first used?
              /* |  24 */ partitionInfoPartition.MasterRollup,                // Variable are rolled up from the master.
              /* |  25 */ partitionInfoPartition.Rollup,                      // Variable are rolled up from those above.
              /* |  26 */ partitionInfoPartition.IsSelectedByDefault,         // Is the provider instance partition selected by default?
              /* |  27 */ partitionInfoPartition.CompanyName,         // Name of the company running this partition.
              /* |  28 */ partitionInfoPartition.CompanyAddressLine1, // Address line 1 of the company running this partition.
              /* |  29 */ partitionInfoPartition.CompanyCity,         // City (place) of the company running this partition.
              /* |  30 */ partitionInfoPartition.CompanyState,        // State (province) of the company running this partition.
              /* |  31 */ partitionInfoPartition.CompanyPostalCode,   // Postal code of the company running this partition.
              /* |  32 */ partitionInfoPartition.CompanyCountry, // Country of the company running this partition.
              /* |  33 */ partitionInfoPartition.CompanyEmailAddress, // E-mail address of the company running this partition.
              /* |  34 */ partitionInfoPartition.CompanyPhone,   // Phone number of the company running this partition.
              /* |  35 */ partitionInfoPartition.CompanyWebSite, // Website address of the company running this partition.
              /* |  36 */ partitionInfoPartition.CompanyServerMoveDateUtc, // Last server move of the company running this partition.
              /* |  37 */ partitionInfoPartition.CompanyCoCNumber, // Coc number of the company running this partition.
              /* |  38 */ partitionInfoPartition.CompanyIbanNumber, // IBAN number of the company running this partition.
              /* |  39 */ partitionInfoPartition.CompanyRsinNumber, // RSIN number of the company running this partition.
              /* |  40 */ partitionInfoPartition.CompanyWageTaxNumber, // Wage tax number of the company running this partition.
              /* |  41 */ partitionInfoPartition.CompanyVatNumber, // VAT number of the company running this partition.
              /* |  42 */ partitionInfoPartition.CompanyTwitterAccount, // Twitter account of the company running this partition.
              /* |  43 */ partitionInfoPartition.CreatedUtc,
              /* |  44 */ partitionInfoPartition.ModifiedUtc,
              /* |  45 */ partitionInfoPartition.ObjectId,            // Partition unique identification.
              /* |  46 */ partitionInfoPartition.SelectedLastModifiedUtc, // When was the provider instance partition selected last modified?
              /* |  47 */ partitionInfoPartition.SelectedLastSetUtc,    // When was the provider instance partition store last selected?
              /* |  48 */ partitionInfoPartition.SelectedLastUnsetUtc   // When was the provider instance partition store last unselected (made unavailable)?
            );
            // The row comes from the pool, so the consumer decides when it is reused; rows are
            // produced lazily, so the filters, the licence check and the partition lookups only
            // run as the caller enumerates.
            yield return databaseRow;
          }
        }
      }
    }
  }
}
