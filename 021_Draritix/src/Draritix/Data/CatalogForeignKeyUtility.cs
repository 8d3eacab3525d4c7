/*
 * Turns catalog rows, whose values are read by the fixed column indexes below, into foreign key
 * definitions grouped by owning schema and table. GetForeignKeys makes two passes. The first
 * merges rows into one ForeignKeyBuilder per schema, table and key name, and marks a builder
 * invalid on missing names, repeated positions or a change of referenced table. The second drops
 * invalid or gapped keys, may reorder column pairs to follow a matching unique key of the
 * referenced table, and sorts each table's keys by name. GetForeignKeysOfObject then reads that
 * result for one table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;

public static class CatalogForeignKeyUtility
{
    /// <summary>
    /// Fixed indexes into each ISparseArray row, so every row must put its values at these
    /// positions.
    /// </summary>
    public const int COLUMN_SCHEMA_NAME = 0;
    public const int COLUMN_TABLE_NAME = 1;
    public const int COLUMN_KEY_NAME = 2;
    public const int COLUMN_KEY_POSITION = 3;
    public const int COLUMN_COLUMN_NAME = 4;
    public const int COLUMN_REFERENCED_SCHEMA_NAME = 5;
    public const int COLUMN_REFERENCED_TABLE_NAME = 6;
    public const int COLUMN_REFERENCED_COLUMN_NAME = 7;
    public const int COLUMN_KEY_COLUMN_COUNT = 8;
    public const int COLUMN_IS_ENFORCED = 9;

    /// <summary>
    /// Develops foreign key definitions from catalog rows.
    /// 
    /// * Keys where the columns of each member and the referenced key have different length, are skipped.
    /// * Keys with duplicate columns where the value on one column differs between rows, is skipped.
    /// * Keys where referenced key or member column is null or empty, are skipped.
    /// * Keys where a column is duplicate, are skipped.
    /// * Order of column pairs of the new key follow the referenced key order.
    /// </summary>
    public static Dictionary<(string SchemaName, string TableName), IReadOnlyList<ForeignKeyDefinition>> GetForeignKeys(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<ISparseArray> rows,
        bool catalogTellsEnforcement,
        IReadOnlyDictionary<(string SchemaName, string TableName), IReadOnlyList<UniqueKeyDefinition>> uniqueKeys)
    {
        // Each row describes one column of a key, so all rows with the same schema, table and key
        // name merge into a single builder here.
        Dictionary<(string SchemaName, string TableName, string KeyName), ForeignKeyBuilder> keys = new();
        foreach (ISparseArray row in rows)
        {
            string schemaName = owner.ConvertToString(executionOptions:executionOptions, value: row[COLUMN_SCHEMA_NAME]);
            string tableName = owner.ConvertToString(executionOptions:executionOptions, value: row[COLUMN_TABLE_NAME]);
            string keyName = owner.ConvertToString(executionOptions:executionOptions, value: row[COLUMN_KEY_NAME]);
            // A row whose own schema, table or key name is missing throws instead of being
            // skipped, because it can't be assigned to any key.
            if (string.IsNullOrEmpty(schemaName) || string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(keyName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenase636", $"Missing schema, table or constraint name of a foreign key column ('{schemaName}', '{tableName}', '{keyName}').");
            }

            // The position becomes the key of a sorted dictionary, and the second pass expects
            // positions to run from 1 upward.
            int? keyPosition = owner.ConvertToInt32(executionOptions:executionOptions, value:row[COLUMN_KEY_POSITION]);
            if (keyPosition is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenase637", $"Missing position of a column of foreign key '{keyName}' of '{schemaName}.{tableName}'.");
            }

            int pPosition = keyPosition.Value;
            (string, string, string) kKey = (schemaName, tableName, keyName);
            if (!keys.TryGetValue(key:kKey, out ForeignKeyBuilder? pair))
            {
                pair = new ForeignKeyBuilder();
                keys.Add(key: kKey, value: pair);
            }

            string? iColumnName = owner.ConvertToString(executionOptions, value: row[COLUMN_COLUMN_NAME]);
            string? iReferencedSchemaName = owner.ConvertToString(executionOptions, value: row[COLUMN_REFERENCED_SCHEMA_NAME]);
            string? iReferencedTableName = owner.ConvertToString(executionOptions, value: row[COLUMN_REFERENCED_TABLE_NAME]);
            string? iReferencedColumnName = owner.ConvertToString(executionOptions, value: row[COLUMN_REFERENCED_COLUMN_NAME]);
            // A missing member column, referenced column or referenced table name marks the whole
            // key invalid, as does a repeated position. For example, two rows both at position 2
            // leave only the first pair stored and the key is later dropped.
            if (string.IsNullOrEmpty(iColumnName) || string.IsNullOrEmpty(iReferencedColumnName)
                || string.IsNullOrEmpty(iReferencedTableName)
                || pair.Columns.ContainsKey(key: pPosition))
            {
                pair.IsValid = false;
            }
            else
            {
                pair.Columns.Add(key: pPosition, value: (Item1: iColumnName, Item2: iReferencedColumnName));
            }

            // Every row of a key must name the same referenced schema and table as the first row;
            // any difference marks the key invalid.
            if (pair.ReferencedTable is not null
                && pair.ReferencedTable != (iReferencedSchemaName, iReferencedTableName))
            {
                pair.IsValid = false;
            }

            {
                // The first row's referenced schema and table are recorded even when empty, so
                // later rows are compared against that value.
                if (!pair.ReferencedTable.HasValue)
                {
                    (string, string)? eReferencedSchemaTable = (Item1: iReferencedSchemaName, Item2: iReferencedTableName);

                    pair.ReferencedTable = eReferencedSchemaTable;
                }
            }

            // Each row with a non-null count overwrites the previous one, so the last non-null
            // count is the one compared in the second pass.
            int? columnCountFromCatalog = owner.ConvertToInt32(executionOptions, value: row[COLUMN_KEY_COLUMN_COUNT]);
            if (columnCountFromCatalog is not null)
            {
                pair.KeyColumnCount = columnCountFromCatalog;
            }

            // IsEnforced starts true and is combined by AND across rows. Only a row that reports
            // true skips the clearing step. When the catalog gives no enforcement data, every row
            // clears it.
            if (catalogTellsEnforcement)
            {
                if (DataUtility.ConvertToBoolean(owner, executionOptions, row[COLUMN_IS_ENFORCED]) ??
                    false)
                {
                    continue;
                }
            }

            pair.IsEnforced = false;
        }

        Dictionary<(string SchemaName, string TableName), List<ForeignKeyDefinition>> candidateForeignKeys = new();
        foreach (KeyValuePair<(string, string, string), ForeignKeyBuilder> kvp in keys)
        {
            ForeignKeyBuilder keyColumnPos = kvp.Value;
            int columnMemberCount = keyColumnPos.Columns.Count;

            // Because the sorted dictionary's keys are distinct and ascending, a first key of 1
            // and a last key equal to the count means positions are exactly 1..n. Positions
            // {1,2,3} pass; {1,3} fail because the last key is 3, not 2. A catalog count, when
            // present, must also equal n.
            if (!(keyColumnPos.IsValid
                 && columnMemberCount > 0 
                  && keyColumnPos.ReferencedTable is not null 
                  && keyColumnPos.Columns.First().Key == 1
                  && keyColumnPos.Columns.Last().Key == columnMemberCount
                  && (keyColumnPos.KeyColumnCount is null || keyColumnPos.KeyColumnCount == columnMemberCount)))

                // Columns exist and have a starting position of '1'.
            {
                continue;
            }

            {
                (string, string)? referencedSchemaTableOptional = keyColumnPos.ReferencedTable;
                // These checks also skip a key whose stored referenced table name is null.
                if (referencedSchemaTableOptional is null) continue;

                (string eReferencedSchemaName, string eReferencedTableName) = referencedSchemaTableOptional.Value;
                if (eReferencedTableName is null) continue;

                (string, string)[] pairs = keyColumnPos.Columns.Values.ToArray();

                // Pairs arrive in position order from the sorted dictionary and are reordered only
                // if a matching unique key is found.
                pairs = GetSortedPairsOrderedOnReferencedUniqueKeyIfExists(pairs, eReferencedSchemaName, eReferencedTableName, uniqueKeys);
                
                // Member and referenced names come from the same ordered array, so they stay
                // aligned pair by pair. Enforcement becomes Guaranteed or Unknown, never a
                // definite "not enforced".
                ForeignKeyDefinition foreignKeyDefinition = new(keyName: kvp.Key.Item3,
                    memberColumnNames: pairs.Select(_pair => _pair.Item1).ToArray(),
                    referencedSchemaName: eReferencedSchemaName,
                    referencedTableName: eReferencedTableName,
                    referencedColumnNames: pairs.Select(_pair => _pair.Item2).ToArray(),
                    isEnforced: keyColumnPos.IsEnforced ? KeyGuarantee.Guaranteed : KeyGuarantee.Unknown);

                (string SchemaName, string TableName) kSchemaTable = (SchemaName: kvp.Key.Item1, TableName: kvp.Key.Item2);
                // Keys are grouped by the table that owns them, not by the referenced table.
                if (!candidateForeignKeys.TryGetValue(kSchemaTable, out List<ForeignKeyDefinition>? candidates))
                {
                    candidates = new List<ForeignKeyDefinition>();
                    candidateForeignKeys.Add(kSchemaTable, candidates);
                }
                candidates.Add(foreignKeyDefinition);
            }
        }

        // Copies each table's list into a name-sorted array.
        Dictionary<(string SchemaName, string TableName), IReadOnlyList<ForeignKeyDefinition>> foreignKeys = new Dictionary<(string SchemaName,string TableName), IReadOnlyList<ForeignKeyDefinition>>(candidateForeignKeys.Count);

        foreach (KeyValuePair<(string SchemaName, string TableName), List<ForeignKeyDefinition>> kvp in candidateForeignKeys)
        {
            // Ordinal sorting by key name makes the output order independent of the order in which
            // rows and dictionary entries were visited.
            foreignKeys.Add(kvp.Key, kvp.Value.OrderBy(c => c.Name, StringComparer.Ordinal).ToArray());
        }

        return foreignKeys;
    }

    /// <summary>
    /// Gets the foreign keys of an object.
    /// </summary>
    /// <param name="foreignKeys">Lookup table of foreign keys, returned by GetForeignKeys.</param>
    /// <param name="schemaName">Schema name of the table.</param>
    /// <param name="tableName">Table name of the table.</param>
    /// <returns>Foreign key definitions for given schema and table.</returns>
    public static IReadOnlyList<ForeignKeyDefinition>? GetForeignKeysOfObject(
        IReadOnlyDictionary<(string SchemaName, string TableName), IReadOnlyList<ForeignKeyDefinition>> foreignKeys,
        string schemaName, string tableName)
    {
        // Null arguments return null, the same result as a table with no foreign keys, so callers
        // can't tell these cases apart.
        if (foreignKeys is null || schemaName is null || tableName is null)
        {
            return null;
        }

        if (!foreignKeys.TryGetValue((schemaName, tableName), out IReadOnlyList<ForeignKeyDefinition>? foreignKeyDefinitions))
        {
            return null;
        }

        return foreignKeyDefinitions;
    }

    /// <summary>
    /// Reorders member/referenced column pairs to match the ordering of a referenced unique key when available.
    /// </summary>
    private static (string , string )[] GetSortedPairsOrderedOnReferencedUniqueKeyIfExists((string, string)[] pairs, string referencedSchemaName, string referencedTableName, IReadOnlyDictionary<(string SchemaName, string TableName), IReadOnlyList<UniqueKeyDefinition>> uniqueKeys)
    {
        IReadOnlyList<UniqueKeyDefinition>? referencedUniqueKeys = CatalogUniqueKeyUtility.GetUniqueKeysOfObject(uniqueKeys,
            referencedSchemaName, referencedTableName);

        // Chooses the first unique key of the referenced table that has the same column count and
        // whose every column matches, ordinally, a referenced column in the pairs. For example,
        // pairs referencing (b, a) match a unique key [a, b].
        UniqueKeyDefinition? referencedKey = referencedUniqueKeys != null
            ? referencedUniqueKeys.FirstOrDefault(_ =>
                _.ColumnNames.Count == pairs.Length && _.ColumnNames.All(columnName =>
                {
                    string _column = columnName;
                    return pairs.Any(_pair => string.Equals(_pair.Item2, _column, StringComparison.Ordinal));
                }))
            : null;

        if (referencedKey is null)
        {
            // No unique key on referenced table - keep the position order.

            return pairs;
        }

        // Sorts pairs by the index of their referenced column within the unique key, so pairs (b,
        // a) become (a, b). Each pair's member column moves with it.
        return pairs.OrderBy(_pair => referencedKey.ColumnNames.ToList().IndexOf(_pair.Item2)).ToArray();
    }
    /// <summary>
    /// Mutable state for one key, built up across its rows and read once in the second pass.
    /// </summary>
    private sealed class ForeignKeyBuilder
    {
        /// <summary>
        /// Maps position to (member column, referenced column); being sorted, its Values come out
        /// in position order.
        /// </summary>
        public SortedDictionary<int, (string, string)> Columns { get; } = new();
        /// <summary>
        /// FK candidate for each member key integrity hold. AND operator.
        /// </summary>
        public bool IsValid { get; set; } = true;
        /// <summary>
        /// Holds the referenced schema and table taken from the key's first row.
        /// </summary>
        public (string, string)? ReferencedTable { get; set; }
        public int? KeyColumnCount { get; set; }
        /// <summary>
        /// Enforced or not returned 'No'. AND operator.
        /// </summary>
        public bool IsEnforced { get; set; } = true;
    }
}
