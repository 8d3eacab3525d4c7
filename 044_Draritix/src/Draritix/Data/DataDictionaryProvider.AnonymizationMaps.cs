/*
 * Turns the engine's registered anonymization maps and the metadata of active data containers into
 * rows of pooled sparse arrays. Each method walks a nested collection lazily with yield return, so
 * a row is built only when the caller asks for the next one. The length of each row's values array
 * sets the width of its sparse array, and each value's position is its column index. Three methods
 * read SqlEngine.AnonymizationMaps at different grains; the fourth filters and expands data
 * providers per catalog.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Sql.V1;

namespace Draritix.Data;

public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Yields one row per string mapping of every map, with the owning map's type name, code and
    /// statistics repeated on each row.
    /// </summary>
    public IEnumerable<ISparseArray> StreamFromAnonymizationMaps(
        GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        // Enumerating a ConcurrentDictionary does not throw when maps are added at the same time,
        // but a map added mid-walk may or may not appear.
        foreach(KeyValuePair<Type, ConcurrentDictionary<string, IAnonymizationMapGeneric>> typeToMap in SqlEngine.AnonymizationMaps)
        foreach(KeyValuePair<string, IAnonymizationMapGeneric> keyToMap in typeToMap.Value)
        {
            IAnonymizationMapGeneric map = keyToMap.Value;

            var stringsToMap = map.StringMappings;

            // A map with no string mappings yields no rows here, though it still shows up in the
            // statistics stream.
            foreach (KeyValuePair<string, string> pair in stringsToMap)
            {
                object[] values =
                [
                    pair.Key
                    , pair.Value
                    , typeToMap.Key.Name
                    , map.Code
                    , map.Description
                    , map.NumberOfMappings
                    , map.NumberOfAnonymizations
                    , map.DurationTotalTicks
                    , map.DurationMinTicks
                    , map.DurationMaxTicks
                    , map.NumberOfMappingGenerationRetries
                ];

                // With eleven values the row is eleven columns wide, and the first two columns
                // hold the source string and its mapped value.
                ISparseArray sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, values.Length, sparseArrayPool, values);

                yield return sparseArray;
            }
        }
    }

    /// <summary>
    /// Yields one row per map whatever its mapping count, with the same nine columns that end each
    /// row of the mapping stream.
    /// </summary>
    public IEnumerable<ISparseArray> StreamFromAnonymizationMapStatistics(
        GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        foreach(KeyValuePair<Type, ConcurrentDictionary<string, IAnonymizationMapGeneric>> typeToMap in SqlEngine.AnonymizationMaps)
        foreach(KeyValuePair<string, IAnonymizationMapGeneric> keyToMap in typeToMap.Value)
        {
            IAnonymizationMapGeneric map = keyToMap.Value;

            object[] values =
            [
                typeToMap.Key.Name
                , map.Code
                , map.Description
                , map.NumberOfMappings
                , map.NumberOfAnonymizations
                , map.DurationTotalTicks
                , map.DurationMinTicks
                , map.DurationMaxTicks
                , map.NumberOfMappingGenerationRetries
            ];

            ISparseArray sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, values.Length, sparseArrayPool, values);

            yield return sparseArray;
        }
    }

    public IEnumerable<ISparseArray> StreamFromPredefinedAnonymizationMaps(
        GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        // Only the type name, the code and Item1 are emitted; the Type held in Item2 is never read
        // here.
        foreach(KeyValuePair<Type, Dictionary<string, Tuple<string, Type>>> keyToCode in SqlEngine.AnonymizationMaps.PredefinedAnonymizationMaps)
        foreach(KeyValuePair<string, Tuple<string, Type>> codeToMap in keyToCode.Value)
        {
            object[] values =
            [
                keyToCode.Key.Name
                , codeToMap.Key
                , codeToMap.Value.Item1
            ];

            ISparseArray sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, values.Length, sparseArrayPool, values);

            yield return sparseArray;
        }
    }

    /// <summary>
    /// Yields one row per pair of a visible provider and a catalog name in that provider's
    /// metadata.
    /// </summary>
    public IEnumerable<ISparseArray> StreamFromDataSources(
        ObjectDefinition objectDefinition
        , GlobalState owner, ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager
        , QueryObject queryObject, SparseArrayPool sparseArrayPool
    )
    {
        // When objectDefinition is null, fields is null too, so every column definition passed to
        // TryWhere below becomes null.
        var fields = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);
        // Each TryWhere pairs one PROVIDER_* column with the provider property it compares against
        // the query, for six filters in a chain.
        var filter = manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep).TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true), ar => ar.Value.Name).TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true), ar => ar.Value.Description).TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true), ar => ar.Value.ShortName).TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true), ar => ar.Value.DataContainerAlias).TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true), ar => ar.Value.DataContainerId).TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true), ar => ar.Value.ObjectId);

        // The license check runs once, before the loop, rather than once for each provider.
        bool hasOsAccess = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        foreach (var pair in filter)
        {
            var provider = pair.Value;

            // Without OS access, providers known to be OS-level are skipped and give no rows.
            if (!hasOsAccess && KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name))
            {
                continue;
            }

            var objectDefinitionsByCatalogName = TryGetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, provider)?.Values;

            // A provider whose metadata lookup gives null adds no rows.
            if (objectDefinitionsByCatalogName == null)
            {
                continue;
            }

            // Object definitions are grouped by CatalogName, so one catalog yields one row however
            // many objects it holds.
            var groups = objectDefinitionsByCatalogName.GroupBy(ar => ar.CatalogName).ToList();

            // Comparer<string>.Default compares culture-sensitively and puts null first. For
            // example, catalogs b, a and b give two groups, ordered a then b.
            groups.Sort((ar, datum) => Comparer<string>.Default.Compare(ar.Key, datum.Key));

            foreach (var objectDefinitions in groups)
            {
                var provider1 = pair.Value;
                object[] values =
                [
                    provider1.Name
                    , provider1.Description
                    , provider1.ShortName
                    , provider1.DataContainerAlias
                    , provider1.DataContainerId
                    , provider1.ObjectId
                    , objectDefinitions.Key
                ];

                ISparseArray sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, values.Length, sparseArrayPool, values);

                yield return sparseArray;
            }
        }
    }
}
