/*
 * Builds unique-key definitions per table from catalog query rows in two passes. The first pass
 * groups rows by schema, table, key name and primary flag, and records per key its
 * position-to-column map, enforcement and any recorded column count. The second pass discards keys
 * with bad or gapped positions or a count mismatch and assigns each survivor a guarantee. Each
 * table's list is then returned with the primary key first and the rest in ordinal name order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

public static partial class CatalogUniqueKeyUtility
{
    /// <summary>
    /// Ordinal of schema name column.
    /// </summary>
    public const Int32 COLUMN_SCHEMA_NAME = 0;

    /// <summary>
    /// Ordinal of table name column.
    /// </summary>
    public const Int32 COLUMN_TABLE_NAME = 1;

    /// <summary>
    /// Ordinal of key name column.
    /// </summary>
    public const Int32 COLUMN_KEY_NAME = 2;

    /// <summary>
    /// Ordinal of is primary key column.
    /// </summary>
    public const Int32 COLUMN_IS_PRIMARY_KEY = 3;

    /// <summary>
    /// Ordinal of key position column.
    /// </summary>
    public const Int32 COLUMN_KEY_POSITION = 4;

    /// <summary>
    /// Ordinal of column name column.
    /// </summary>
    public const Int32 COLUMN_COLUMN_NAME = 5;

    /// <summary>
    /// Ordinal of is enforced column.
    /// </summary>
    public const Int32 COLUMN_IS_ENFORCED = 6;

    /// <summary>
    /// Ordinal of key column count column.
    /// </summary>
    public const Int32 COLUMN_KEY_COLUMN_COUNT = 7;

    /// <summary>
    /// Returns the unique key definition from catalog query rows.
    /// </summary>
    public static Dictionary<(String schemaName, String tableName), IReadOnlyList<UniqueKeyDefinition>> GetUniqueKeys(
                Draritix.Basics.GlobalState owner,
                Draritix.Basics.ExecutionOptions executionOptions,
                IEnumerable<ISparseArray> rows,
                Boolean catalogKeysAreEnforced,
                KeyGuarantee enforcedGuarantee)
    {
        // The primary flag is part of the grouping key, so rows sharing a key name but differing
        // in that flag build two separate keys.
        var aggregates = new Dictionary<(String schemaName, String tableName, String pkName, Boolean isPrimary), UniqueKeyBuilder>();

        foreach (var row in rows)
        {
            String? schemaName = DataBasicUtility.ConvertToString(owner, executionOptions, row[0]);
            String? tableName  = DataBasicUtility.ConvertToString(owner, executionOptions, row[1]);
            String? keyName    = DataBasicUtility.ConvertToString(owner, executionOptions, row[2]);

            if (String.IsNullOrEmpty(schemaName) || String.IsNullOrEmpty(tableName)
                                                 || String.IsNullOrEmpty(keyName))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenase629",
                    $"Missing schema, table or key name of a key column ('{schemaName}', '{tableName}', '{keyName}').");
            }

            // The position comes from ordinal 4 (COLUMN_KEY_POSITION), not from the slot right
            // after the key name, because ordinal 3 holds the primary flag.
            Int32? pos = DataBasicUtility.ConvertToInt32(owner, executionOptions, row[4]);

            if (!pos.HasValue)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenase630",
                    $"Missing position of a column of key '{keyName}' of '{schemaName}.{tableName}'.");
            }

            // A null or unconvertible primary flag counts as false, so such rows are grouped as a
            // non-primary unique key.
            var isPrimary = DataUtility.ConvertToBoolean(owner, executionOptions, row[COLUMN_IS_PRIMARY_KEY]).GetValueOrDefault();

            var key = (schemaName, tableName, keyName, isPrimary);

            if (!aggregates.TryGetValue(key, out var a))
            {
                a = new ();
                aggregates.Add(key, a);
            }

            String? columnName = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_COLUMN_NAME]);

            // An empty column name or a repeated position invalidates the key without an
            // exception, and the key is later dropped from the result.
            if (String.IsNullOrEmpty(columnName) || a.Columns.ContainsKey(pos.Value))
            {
                a.IsValid = false;
            }
            else
            {
                a.Columns.Add(pos.Value, columnName!);
            }

            // A single row whose enforced flag is false or null is enough to clear enforcement for
            // the whole key.
            if (!DataUtility.ConvertToBoolean(owner, executionOptions, row[COLUMN_IS_ENFORCED]).GetValueOrDefault())
            {
                a.IsEnforced = false;
            }

            // When present, the recorded column count is checked against the collected columns,
            // and the last non-null value read wins.
            Int32? recordedCount = DataBasicUtility.ConvertToInt32(owner, executionOptions, row[COLUMN_KEY_COLUMN_COUNT]);

            if (recordedCount.HasValue)
            {
                a.ColumnCount = recordedCount.Value;
            }
        }

        var bag = new Dictionary<(String schemaName, String tableName), List<UniqueKeyDefinition>>();

        foreach (var kvp in aggregates)
        {
            var a     = kvp.Value;
            Int32 count = a.Columns.Count;

            // Positions must start at 1 and the last position key must equal the column count. For
            // example, positions 1 and 2 give count 2 and pass, while positions 2 and 3 fail
            // because the first key is not 1.
            if (a.IsValid && count > 0 && a.Columns.Keys.First() == 1
                        && a.Columns.Keys.Last() == count
                        && (!a.ColumnCount.HasValue || a.ColumnCount.Value == count))
            {
                // The caller's enforcedGuarantee applies only when the catalog is trusted to
                // report enforcement and no row cleared the flag. Otherwise the key is Estimated.
                var guarantee = (catalogKeysAreEnforced && a.IsEnforced)
                                    ? enforcedGuarantee
                                    : KeyGuarantee.Estimated;
                var definition = new UniqueKeyDefinition(kvp.Key.pkName,
                                                         a.Columns.Values.ToArray(),
                                                         kvp.Key.isPrimary,
                                                         guarantee);

                var tableIdentifier = (kvp.Key.schemaName, kvp.Key.tableName);

                if (!bag.TryGetValue(tableIdentifier, out var uniqueKeys))
                {
                    uniqueKeys = new List<UniqueKeyDefinition>();
                    bag.Add(tableIdentifier, uniqueKeys);
                }

                uniqueKeys.Add(definition);
            }
        }

        var result = new Dictionary<(String schemaName, String tableName), IReadOnlyList<UniqueKeyDefinition>>(bag.Count);
        foreach (var kvp in bag)
        {
            // For keys UQ_b, PK_x (primary) and UQ_a, the output is PK_x, UQ_a, UQ_b, because
            // primary keys sort first and the rest follow by ordinal name.
            result.Add(kvp.Key, kvp.Value.OrderByDescending(d => d.IsPrimaryKey)
                                  .ThenBy(d => d.Name, StringComparer.Ordinal)
                                  .ToArray());
        }

        return result;
    }
}
