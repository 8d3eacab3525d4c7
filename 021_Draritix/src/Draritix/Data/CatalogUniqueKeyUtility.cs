using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Shared helpers for the unique keys selected from a unique key catalog view:
///
/// * <see cref="GetUniqueKeys"/> translates such rows into semantic unique key definitions
///   attached to their objects.
/// * <see cref="GetCompositePrimaryKeyFields"/> determines the fields of a composite primary
///   key.
/// </summary>
public static class CatalogUniqueKeyUtility
{
    #region Column positions of a unique key view row

    /// <summary>
    /// Zero-based column position of the schema of a key carrying object.
    /// </summary>
    public const int COLUMN_SCHEMA_NAME = 0;
    /// <summary>
    /// Zero-based column position of the name of a key carrying object.
    /// </summary>
    public const int COLUMN_TABLE_NAME = 1;
    /// <summary>
    /// Zero-based column position of the name of the unique key.
    /// </summary>
    public const int COLUMN_KEY_NAME = 2;
    /// <summary>
    /// Zero-based column position of the indication whether the unique key is the primary key
    /// of the object.
    /// </summary>
    public const int COLUMN_IS_PRIMARY_KEY = 3;
    /// <summary>
    /// Zero-based column position of the position of a column of the unique key.
    /// </summary>
    public const int COLUMN_KEY_POSITION = 4;
    /// <summary>
    /// Zero-based column position of the name of a column of the unique key.
    /// </summary>
    public const int COLUMN_COLUMN_NAME = 5;
    /// <summary>
    /// Zero-based column position of the indication whether the RDBMS enforces the unique key,
    /// when the RDBMS can tell.
    /// </summary>
    public const int COLUMN_IS_ENFORCED = 6;
    /// <summary>
    /// Zero-based column position of the number of columns of the unique key.
    /// </summary>
    public const int COLUMN_KEY_COLUMN_COUNT = 7;

    #endregion

    /// <summary>
    /// Constructs semantic unique key definitions from the rows of a unique key view.
    ///
    /// * A unique key is returned when its rows with an identical key name have consecutive
    ///   non-null positions starting at one, a key column count equal to the observed positions
    ///   when reported, and non-empty columns. Otherwise the unique key is omitted.
    /// * The columns are ordered by the constraint position order of the rows.
    /// * When <paramref name="catalogKeysAreEnforced"/> is set and all of its rows report
    ///   enforcement, the key guarantee is <paramref name="enforcedGuarantee"/>, otherwise
    ///   <see cref="KeyGuarantee.Declared"/>.
    /// </summary>
    /// <param name="owner">Draritix state keeper.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="rows">The rows of a unique key view.</param>
    /// <param name="catalogKeysAreEnforced">Indication whether the RDBMS is known to report the enforcement of particular unique keys.</param>
    /// <param name="enforcedGuarantee">Guarantee conveyed when the RDBMS reports the enforcement of a unique key.</param>
    public static Dictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>> GetUniqueKeys(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<ISparseArray> rows, bool catalogKeysAreEnforced, KeyGuarantee enforcedGuarantee)
    {
        // The primary key flag is part of the accumulation key, so rows of one key name with
        // differing flags accumulate separately, and each part must pass the position checks
        // alone. Example: position 1 flagged primary and position 2 not give a part starting at 2,
        // which is omitted.
        var accumulationByKey   = new Dictionary<(string schemaName, string tableName, string keyName, bool isPrimaryKey), UKAccumulator>();

        foreach (var row in rows)
        {
            // Mandatory text values of the object and key names.

            string schemaName      = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_SCHEMA_NAME]);
            string tableName       = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_TABLE_NAME]);
            string keyName         = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_KEY_NAME]);

            // A row that cannot be attributed to a key fails the whole call instead of being
            // skipped.
            if ( String.IsNullOrEmpty(schemaName) || String.IsNullOrEmpty(tableName) || String.IsNullOrEmpty(keyName) )
            // Remarkable anomaly: a key column without object or key name.
            {
                throw new Draritix.Basics.DraritixSystemException
                    ( owner, executionOptions
                    , "itgenase629"
                    , $"Missing schema, table or key name of a key column ('{schemaName}', '{tableName}', '{keyName}')."
                    );
            }

            int? position          = DataUtility.ConvertToInt32(owner, executionOptions, row[COLUMN_KEY_POSITION]);

            // Without a position the column order cannot be rebuilt, so the whole call fails.
            if ( !position.HasValue )
            // Remarkable anomaly: the RDBMS does not order the columns of a unique key.
            {
                throw new Draritix.Basics.DraritixSystemException
                    ( owner, executionOptions
                    , "itgenase630"
                    , $"Missing position of a column of key '{keyName}' of '{schemaName}.{tableName}'."
                    );
            }

            int          positionNonNull          = position.Value;
            // A null flag counts as not primary.
            bool         isPrimaryKey             = DataUtility.ConvertToBoolean(owner, executionOptions, row[COLUMN_IS_PRIMARY_KEY]) == true;

            var keyIdentification   = (schemaName, tableName, keyName, isPrimaryKey);

            if ( !accumulationByKey.TryGetValue(keyIdentification, out UKAccumulator? uniqueKey) )
            {
                uniqueKey = new UKAccumulator();
                accumulationByKey.Add(keyIdentification, uniqueKey);
            }

            string? columnName          = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_COLUMN_NAME]);

            // An empty name or a repeated position marks the whole key unusable. The row is not
            // recorded, so no gap is filled in.
            if ( String.IsNullOrEmpty(columnName) || uniqueKey.ColumnMappingByPosition.ContainsKey(positionNonNull) )
            // Unknown or duplicate columns: no editable unique key can be constructed.
            {
                uniqueKey.UsableForConstruction = false;
            }
            else
            {
                uniqueKey.ColumnMappingByPosition.Add(positionNonNull, columnName);
            }

            // Recorded for every row regardless of catalogKeysAreEnforced. That indication is
            // applied only when the guarantee is chosen below.
            bool? isEnforced            = DataUtility.ConvertToBoolean(owner, executionOptions, row[COLUMN_IS_ENFORCED]);

            if ( isEnforced != true )
            // Partial or unknown enforcement: all of them have to be enforced.
            {
                uniqueKey.RdbmsEnforced = false;
            }

            // The last non-null count read wins.
            int? keyColumnCount = DataUtility.ConvertToInt32(owner, executionOptions, row[COLUMN_KEY_COLUMN_COUNT]);

            if ( keyColumnCount.HasValue )
            // Number of columns reported by the RDBMS.
            {
                uniqueKey.KeyColumnCount   = keyColumnCount;
            }
        }

        // Translate completed rows into UniqueKeyDefinition, indexed per object.

        var uniqueKeyDefinitionsByObject = new Dictionary<(string schemaName, string tableName), List<UniqueKeyDefinition>>();

        foreach (var pair in accumulationByKey)
        {
            var         keyIdentification   = pair.Key;
            UKAccumulator uniqueKeyAccumulation    = pair.Value;
            int            columnCount  = uniqueKeyAccumulation.ColumnMappingByPosition.Count;

            // Sorted distinct positions with first 1 and last equal to the count are exactly 1..n.
            // For example, {1, 3} has count 2 and last 3, so the key is omitted.
            if (    uniqueKeyAccumulation.UsableForConstruction
                 && columnCount > 0
                 && uniqueKeyAccumulation.ColumnMappingByPosition.First().Key == 1     // Consecutive positions.
                 && uniqueKeyAccumulation.ColumnMappingByPosition.Last().Key == columnCount
                 && (!uniqueKeyAccumulation.KeyColumnCount.HasValue || uniqueKeyAccumulation.KeyColumnCount == columnCount)
               )
            {
                // Both must hold: the catalog is known to report enforcement, and every row of the
                // key reported true.
                KeyGuarantee guarantee = catalogKeysAreEnforced && uniqueKeyAccumulation.RdbmsEnforced
                                             ? enforcedGuarantee
                                             : KeyGuarantee.Declared;

                // The sorted dictionary yields its values in ascending position order, which gives
                // the columns in constraint order.
                UniqueKeyDefinition uniqueKeyDefinition              = new UniqueKeyDefinition
                    ( keyIdentification.keyName
                    , uniqueKeyAccumulation.ColumnMappingByPosition.Values.ToArray()
                    , keyIdentification.isPrimaryKey
                    , guarantee
                    );

                var referencingObject = (keyIdentification.schemaName, keyIdentification.tableName);

                if ( !uniqueKeyDefinitionsByObject.TryGetValue(referencingObject, out List<UniqueKeyDefinition>? uniqueKeyDefinitionsOfObject) )
                {
                    uniqueKeyDefinitionsOfObject = new List<UniqueKeyDefinition>();
                    uniqueKeyDefinitionsByObject.Add(referencingObject, uniqueKeyDefinitionsOfObject);
                }

                uniqueKeyDefinitionsOfObject.Add(uniqueKeyDefinition);
            }
        }

        // Stable deterministic sort: primary keys first, then by name.

        var uniqueKeysByObject          = new Dictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>>(uniqueKeyDefinitionsByObject.Count);

        foreach (var pair in uniqueKeyDefinitionsByObject)
        {
            // Descending on the boolean puts primary keys (true) first, and names then compare
            // ordinally, independent of culture. GetCompositePrimaryKeyFields and
            // ReorderToReferencedKeyOrder take the first matching entry of these lists.
            uniqueKeysByObject.Add(pair.Key, pair.Value.OrderByDescending(_c => _c.IsPrimaryKey).ThenBy(_c => _c.Name, StringComparer.Ordinal).ToArray());
        }

        return uniqueKeysByObject;
    }

    /// <summary>
    /// Looks up the unique keys of an object.
    /// </summary>
    /// <param name="uniqueKeys">The unique keys indexed by their object, as returned by <see cref="GetUniqueKeys"/>.</param>
    /// <param name="schemaName">Schema name of the object.</param>
    /// <param name="tableName">Table or view name of the object.</param>
    /// <returns>The unique keys of the object when known, otherwise <c>null</c>.</returns>
    public static IReadOnlyList<UniqueKeyDefinition>? GetUniqueKeysOfObject(IReadOnlyDictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>>? uniqueKeys, string? schemaName, string? tableName)
    {
        // Any null argument yields null, as for an unknown object.
        if ( uniqueKeys == null || schemaName == null || tableName == null )
        {
            return null;
        }

        return uniqueKeys.TryGetValue((schemaName, tableName), out var forKeys)
                   ? forKeys
                   : null;
    }

    /// <summary>
    /// Determines the fields of a composite primary key among unique key definitions: the columns
    /// of the primary key consisting of two or more columns, otherwise <c>null</c>.
    /// </summary>
    public static string[]? GetCompositePrimaryKeyFields(IReadOnlyList<UniqueKeyDefinition>? uniqueKeys)
    {
        // A null list yields null. In lists from GetUniqueKeys a primary key, when present, is the
        // first entry.
        var primaryKey = uniqueKeys?.FirstOrDefault(_c => _c.IsPrimaryKey);

        // A single-column primary key is not composite and also yields null.
        if ( primaryKey is null || primaryKey.ColumnNames.Count < 2 )
        {
            return null;
        }

        return primaryKey.ColumnNames.ToArray();
    }

    /// <summary>
    /// Accumulation of the rows of a single unique key during the translate of a
    /// key catalog view.
    /// </summary>
    private sealed class UKAccumulator
    {
        /// <summary>
        /// Column names of the unique key, by ordinal position.
        /// </summary>
        public SortedDictionary<int, string>    ColumnMappingByPosition = new SortedDictionary<int, string>();

        /// <summary>
        /// Indication whether the RDBMS enforces the unique key.
        /// </summary>
        public bool                             RdbmsEnforced = true;

        /// <summary>
        /// Indication whether the unique key accumulation can be translated into a semantic unique key: unambiguous column names.
        /// </summary>
        public bool                             UsableForConstruction = true;

        /// <summary>
        /// Number of columns of the unique key reported by the RDBMS.
        /// </summary>
        public int?                             KeyColumnCount;
    }
}
