/*
 * Builds data dictionary rows that describe the predefined code tables of the active data
 * containers. One generator yields a row for each code table, and the other yields a row for each
 * code/value pair inside those tables. Both start from the active containers sorted by preference
 * and narrow them with the query's conditions on six provider columns. They skip OS-level
 * providers unless the license allows access to OS properties, and they create each row from the
 * sparse array pool. Rows are produced lazily with yield return, so no filtering or table lookup
 * runs until the caller enumerates.
 */
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// A provider for meta data.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Yields the predefined code tables of the active data containers.
  /// </summary>
  /// <param name="objectDefinition">Definition of the table queried.</param>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="manager">Provider manager.</param>
  /// <param name="queryObject">Query used to filter the data containers.</param>
  /// <param name="sparseArrayPool">Pool to create the rows from.</param>
  /// <returns>Results.</returns>
  private static IEnumerable<ISparseArray> _predefinedDomainsProvider(
      ObjectDefinition objectDefinition
    , GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , IProviderManager manager
    , QueryObject queryObject
    , SparseArrayPool sparseArrayPool)
  {
    // When objectDefinition is null, the collection is null, and every column lookup below passes
    // null to TryWhere.
    var databaseColumnDefinitionCollection = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

    // Each TryWhere pairs a column looked up by name with the provider property that column shows.
    // This lets the query's conditions on that column narrow the containers before any code tables
    // are read. Each result feeds the next TryWhere in turn.
    var databaseContainers = manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
      .TryWhere(owner, executionOptions, queryObject
          , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true)
          , p => p.Value.Name
      )
      .TryWhere(owner, executionOptions, queryObject
        , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true)
        , p => p.Value.Description
      )
      .TryWhere(owner, executionOptions, queryObject
        , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true)
        , p => p.Value.ShortName
      )
      .TryWhere(owner, executionOptions, queryObject
        , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true)
        , p => p.Value.DataContainerAlias
      )
      .TryWhere(owner, executionOptions, queryObject
        , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true)
        , p => p.Value.DataContainerId
      )
      .TryWhere(owner, executionOptions, queryObject
        , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true)
        , p => p.Value.ObjectId
      )
      ;

    // Counts rows across all containers and tables, not per container. For example, if container A
    // has two tables they get 0 and 1, and container B's first table gets 2.
    int rowIndex = 0;
    // Evaluated once, before the loop, and applied to every container.
    bool allowOs = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

    foreach (var p in databaseContainers)
    {
      var provider = p.Value;

      // A skipped container adds no rows and does not advance rowIndex.
      if (!allowOs && KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name))
        continue;

      // A null result means the provider has no predefined tables, so it contributes no rows.
      var predefinedCodeValueTables = provider.GetPredefinedCodeValueTables(owner, executionOptions);
      if (predefinedCodeValueTables != null)
      {
        // The Key of each entry in Values is the table code, and it drives the label lookups
        // below.
        foreach (var predefinedCodeValueList in predefinedCodeValueTables.Values)
        {
          string predefinedTableCode = predefinedCodeValueList.Key;

          var tableName = predefinedCodeValueTables.GetTableName(owner, executionOptions, predefinedTableCode);
          var tableLabelPlural = predefinedCodeValueTables.GetTableLabelPlural(owner, executionOptions, predefinedTableCode);
          var tableDescription = predefinedCodeValueTables.GetTableDescription(owner, executionOptions, predefinedTableCode);
          var tableExample = predefinedCodeValueTables.GetTableExample(owner, executionOptions, predefinedTableCode);
          // Catalog and schema come from the collection as a whole, so every table of one provider
          // gets the same two values.
          var tableCatalog = predefinedCodeValueTables.CatalogName;
          var tableSchema = predefinedCodeValueTables.SchemaName;

          // The count of 14 matches the positional values that follow: six provider fields, the
          // row index, the table code, catalog, schema, name, plural label, description and
          // example.
          yield return SparseArray.CreateWithPooling(
            owner,
            executionOptions,
            14,
            sparseArrayPool,
              provider.Name
            , provider.Description
            , provider.ShortName
            , provider.DataContainerAlias
            , provider.DataContainerId
            , provider.ObjectId
            , rowIndex
            , predefinedTableCode
            , tableCatalog
            , tableSchema
            , tableName
            , tableLabelPlural
            , tableDescription
            , tableExample
          );

          // Incremented after the yield, so the first row carries 0.
          rowIndex++;
        }
      }
    }
  }

  /// <summary>
  /// Yields the codes and values of the predefined code tables of the active data containers.
  /// </summary>
  /// <param name="objectDefinition">Definition of the table queried.</param>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="manager">Provider manager.</param>
  /// <param name="queryObject">Query used to filter the data containers.</param>
  /// <param name="sparseArrayPool">Pool to create the rows from.</param>
  /// <returns>Results.</returns>
  private static IEnumerable<ISparseArray> _predefinedDomainValuesProvider(
      ObjectDefinition objectDefinition
    , GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , IProviderManager manager
    , QueryObject queryObject
    , SparseArrayPool sparseArrayPool)
  {
    // As in the table generator, a null objectDefinition leaves the collection null, and each
    // column lookup then passes null.
    var databaseColumnDefinitionCollection = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

    // Counts every code/value row across all containers and tables. A provider with tables of
    // three and two codes yields indexes 0 to 4.
    int rowIndex = 0;

    var databaseContainers = manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
      .TryWhere(owner, executionOptions, queryObject
          , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true)
          , p => p.Value.Name
      )
      .TryWhere(owner, executionOptions, queryObject
        , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true)
        , p => p.Value.Description
      )
      .TryWhere(owner, executionOptions, queryObject
        , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true)
        , p => p.Value.ShortName
      )
      .TryWhere(owner, executionOptions, queryObject
        , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true)
        , p => p.Value.DataContainerAlias
      )
      .TryWhere(owner, executionOptions, queryObject
        , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true)
        , p => p.Value.DataContainerId
      )
      .TryWhere(owner, executionOptions, queryObject
        , databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true)
        , p => p.Value.ObjectId
      )
      ;

    bool allowOs = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

    foreach (var p in databaseContainers)
    {
      var provider = p.Value;

      // Filtered-out OS-level providers add no rows and leave rowIndex unchanged.
      if (!allowOs && KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name))
        continue;

      var predefinedCodeValueTables = provider.GetPredefinedCodeValueTables(owner, executionOptions);
      // A provider without predefined tables is skipped here instead of being wrapped in an if
      // block.
      if (predefinedCodeValueTables == null)
        continue;

      // The Key of q is the table code, and its Value holds that table's code/value pairs.
      foreach (var q in predefinedCodeValueTables.Values)
      {
        var predefinedTableCode = q.Key;

        // r.Key is the code and r.Value is its value. A table with no pairs yields no rows.
        foreach (var r in q.Value)
        {
          // The resource code is derived from the provider's ShortNameResource, the table code and
          // the individual code, so each code in each table of each provider gets its own resource
          // code.
          var resourceCode = PredefinedDomainValues.GetResourceCode(owner, executionOptions, provider.ShortNameResource, predefinedTableCode, r.Key);

          // The count of 11 matches the positional values: the same six provider fields, the row
          // index, the table code, then the code, its value and the resource code.
          yield return SparseArray.CreateWithPooling(
            owner,
            executionOptions,
            11,
            sparseArrayPool,
            provider.Name
            , provider.Description
            , provider.ShortName
            , provider.DataContainerAlias
            , provider.DataContainerId
            , provider.ObjectId
            , rowIndex
            , predefinedTableCode
            , r.Key
            , r.Value
            , resourceCode
          );

          // Incremented after the yield, so numbering starts at 0 and continues across tables and
          // providers.
          rowIndex += 1;
        }
      }
    }
  }
}
