/*
 * Lazily yields one key-column row per key column of each table in each active data container,
 * using a KeyColumnRowBuilder set up once per call. The foreignKeys flag picks what is listed:
 * foreign key columns, or primary and unique key columns. Providers are narrowed by TryWhere on
 * the provider columns, then tables are narrowed by TryWhere on the table columns. Providers that
 * are OS-level (when OS properties are not allowed) or that have no data container metadata are
 * skipped. Being an iterator, nothing runs until the result is enumerated, and rows come out in
 * provider order, then by catalog, schema and table name.
 */
using Draritix.Basics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data;

/// <summary>
/// Provider for metadata about data sources.
/// </summary>
public partial class DataDictionaryProvider: GenericServiceDataProvider
{
  /// <summary>
  /// Get items.
  /// </summary>
  /// <param name="owner">Owner of the request.</param>
  /// <param name="executionOptions">Options used.</param>
  /// <param name="sqlExecutionStep">Step executed.</param>
  /// <param name="objectDefinition">Table description.</param>
  /// <param name="queryObject">Query with objects.</param>
  /// <param name="foreignKeys">Flag FOREIGN_KEYS is requested.</param>
  /// <param name="sparseArrayPool">Pool to allocate sparse array from.</param>
  /// <returns>Next answer.</returns>

  protected IEnumerable<ISparseArray> GetItems(GlobalState     owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, SparseArrayPool sparseArrayPool, ObjectDefinition objectDefinition, QueryObject queryObject, bool foreignKeys)
  {
    // Foreign-key mode builds 22-column rows and other modes build 20; the count goes to the
    // builder, so it must match what CreateRow fills.
    var                           columns            = foreignKeys ? 22 : 20;
    var builder = new KeyColumnRowBuilder(owner, executionOptions, sqlExecutionStep, sparseArrayPool, columns, foreignKeys);
    // When objectDefinition is null this stays null, and every column lookup below passes null to
    // TryWhere.
    DatabaseColumnDefinitionCollection dcsDatabaseColumns = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

    var i = 0;

    // Each TryWhere gets the definition of one provider column, looked up with aliasMustMatch, and
    // a selector for the matching provider value.
    var dcsDatabaseProviderRange =
      manager
        .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
        .TryWhere(owner, executionOptions, queryObject, dcsDatabaseColumns?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, @"PROVIDER_NAME", aliasMustMatch: true), ar => ar.Value.Name)
        .TryWhere(owner, executionOptions, queryObject, dcsDatabaseColumns?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, @"PROVIDER_DESCRIPTION", aliasMustMatch: true), ar => ar.Value.Description)
        .TryWhere(owner, executionOptions, queryObject, dcsDatabaseColumns?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, @"PROVIDER_SHORT_NAME", aliasMustMatch: true), ar => ar.Value.ShortName)
        .TryWhere(owner, executionOptions, queryObject, dcsDatabaseColumns?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, @"PROVIDER_DATA_CONTAINER_ALIAS", aliasMustMatch: true), ar => ar.Value.DataContainerAlias)
        .TryWhere(owner, executionOptions, queryObject, dcsDatabaseColumns?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, @"PROVIDER_DATA_CONTAINER_ID", aliasMustMatch: true), ar => ar.Value.DataContainerId)
        .TryWhere(owner, executionOptions, queryObject, dcsDatabaseColumns?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, @"PROVIDER_INSTANCE_UID", aliasMustMatch: true), ar => ar.Value.ObjectId);

    // Evaluated once per call, not once per provider.
    var currentUserHasAccessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

    // All providers in the schema.
    foreach (var dcProviderKeyValue in dcsDatabaseProviderRange)
    {
      var provider = dcProviderKeyValue.Value;
      // Without OS property access, OS-level providers contribute no rows at all.
      if (!currentUserHasAccessToOsProperties && KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name))
      {
        continue;
      }

      // All data containers in the provider.
      var dcDcDatabase = TryGetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, provider);
      // A provider without data container metadata is skipped rather than failing the whole
      // enumeration.
      if (dcDcDatabase == null)
      {
        continue;
      }

      // Database objects per data container.
      var dcoDatabaseContainerDefinitionRange =
        dcDcDatabase
          .Values
          .TryWhere(owner, executionOptions, queryObject, dcsDatabaseColumns?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, @"TABLE_NAME", aliasMustMatch: true), ar => ar.TableName)
          .TryWhere(owner, executionOptions, queryObject, dcsDatabaseColumns?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, @"TABLE_TYPE", aliasMustMatch: true), ar => ar.TableType)
          .TryWhere(owner, executionOptions, queryObject, dcsDatabaseColumns?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, @"TABLE_FULL_QUALIFIED_NAME", aliasMustMatch: true), ar => ar.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
          .TryWhere(owner, executionOptions, queryObject, dcsDatabaseColumns?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, @"TABLE_CATALOG_NAME", aliasMustMatch: true), ar => ar.CatalogName)
          .TryWhere(owner, executionOptions, queryObject, dcsDatabaseColumns?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, @"TABLE_SCHEMA_NAME", aliasMustMatch: true), ar => ar.SchemaName)
          .OrderBy(ar => ar.CatalogName)
          .ThenBy(ar => ar.SchemaName)
          .ThenBy(ar => ar.TableName);

      // Tables come out sorted by catalog, then schema, then table name, after TryWhere on the
      // table columns.
      foreach (var dcDatabaseObjectDefinition in dcoDatabaseContainerDefinitionRange)
      {
        // Copied to a local because a foreach iteration variable is read-only and cannot be passed
        // by ref to MyItem.
        var dcDatabaseObject = dcDatabaseObjectDefinition;
        // Computed once per table and reused for every row of that table.
        var fullQualifiedName = dcDatabaseObject.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        if (foreignKeys)
        {
          // A null ForeignKeys collection is treated as empty, so the table yields no rows.
          var dcsFirstKeyList = dcDatabaseObject.ForeignKeys ?? [];

          foreach (var keyDefinition in dcsFirstKeyList)
          {
            // One row per key column, with a 1-based position. If a key has 2 columns but only 1
            // referenced column, the row at position 2 gets a null referenced column.
            for (var kix = 0; kix < keyDefinition.ColumnNames.Count; kix++)
            {
              // Foreign-key rows pass a null key type, unlike the "primary" and "unique" rows
              // below.
              yield return
                MyItem
                (
                  keyDefinition.Name,
                  null,
                  keyDefinition.Guarantee,
                  keyDefinition.ColumnNames.Count,
                  kix + 1,
                  keyDefinition.ColumnNames[kix],
                  keyDefinition.ReferencedSchemaName,
                  keyDefinition.ReferencedTableName,
                  kix < keyDefinition.ReferencedColumnNames.Count ? keyDefinition.ReferencedColumnNames[kix] : null,
                  keyDefinition.Kind.ToString(),
                  keyDefinition.Description,
                  ref provider, ref dcDatabaseObject, ref fullQualifiedName
                );
            }
          }
          // Skips the primary and unique key rows, so one call yields either foreign-key rows or
          // primary/unique rows, never both.
          continue;
        }

        // A null UniqueKeys collection is treated as empty.
        var dcUnique = dcDatabaseObject.UniqueKeys ?? [];

        // The fallback runs only when no unique key is both primary and of kind Key. A primary
        // entry of another kind does not stop the fallback.
        if (!dcUnique.Any(ar => ar is { IsPrimaryKey: true, Kind: UniqueKeyKind.Key }))
        {
          // The fallback takes its primary key columns from ObjectColumnsLookup instead of the
          // table's key definitions.
          var dcsColumnName = ObjectColumnsLookup.GetPrimaryKeyColumns(dcDatabaseObject);

          // A null lookup result means the table yields no fallback rows.
          if (dcsColumnName != null)
          {
            // One row per column at 1-based positions. For example, columns [A, B] give positions
            // 1 and 2, each with a column count of 2.
            for (var cix = 0; cix < dcsColumnName.Count; cix++)
            {
              // Fallback rows have no key name or description, use the table's
              // PrimaryKeyGuarantee, and are typed "primary" with kind "Key".
              yield return
                MyItem
                (
                  null,
                  "primary",
                  dcDatabaseObject.PrimaryKeyGuarantee,
                  dcsColumnName.Count,
                  cix + 1,
                  dcsColumnName[cix],
                  null,
                  null,
                  null,
                  "Key",
                  null,
                  ref provider, ref dcDatabaseObject, ref fullQualifiedName
                );
            }
          }
        }

        // Sorting on the boolean descending puts primary keys first. LINQ ordering is stable, so
        // other keys keep their original order.
        var keyDefinitionCollection =
          dcUnique
            .OrderByDescending(ar => ar.IsPrimaryKey);

        foreach (var keyDefinition in keyDefinitionCollection)
        {
          // Same per-column expansion as for foreign keys, but with no referenced columns to line
          // up.
          for (var kix = 0; kix < keyDefinition.ColumnNames.Count; kix++)
          {
            // The key type is "primary" or "unique" depending on IsPrimaryKey, and the referenced
            // schema, table and column are null.
            yield return
              MyItem
              (
                keyDefinition.Name,
                keyDefinition.IsPrimaryKey ? @"primary" : @"unique",
                keyDefinition.Guarantee,
                keyDefinition.ColumnNames.Count,
                kix + 1,
                keyDefinition.ColumnNames[kix],
                null,
                null,
                null,
                keyDefinition.Kind.ToString(),
                keyDefinition.Description,
                ref provider, ref dcDatabaseObject, ref fullQualifiedName
              );
          }
        }
      }
    }

    // One row of a key column; the referenced schema, table and column are those of a foreign key.
    SparseArray MyItem(string keyName, string keyType, KeyGuarantee guarantee, int columnCount, int position, string columnName, string referencedSchemaName, string referencedTableName, string referencedColumnName, string kind, string description, ref IDataProvider provider, ref ObjectDefinition objectDefinition, ref string fullQualifiedName)
      => builder.CreateRow(keyName, keyType, guarantee, columnCount, position, columnName, referencedSchemaName, referencedTableName, referencedColumnName, kind, description, provider, objectDefinition, fullQualifiedName);
  }
}
