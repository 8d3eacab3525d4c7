using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Shared helpers for the foreign keys selected from a foreign key catalog view:
///
/// * <see cref="GetForeignKeys"/> translates such rows into semantic foreign key definitions
///   attached to their referencing objects.
/// </summary>
public static class CatalogForeignKeyUtility
{
    #region Column positions of a foreign key key view row

    /// <summary>
    /// Zero-based column position of the schema of the table referencing a foreign key.
    /// </summary>
    public const int COLUMN_SCHEMA_NAME = 0;
    /// <summary>
    /// Zero-based column position of the name of the table referencing a foreign key.
    /// </summary>
    public const int COLUMN_TABLE_NAME = 1;
    /// <summary>
    /// Zero-based column position of the name of the foreign key.
    /// </summary>
    public const int COLUMN_KEY_NAME = 2;
    /// <summary>
    /// Zero-based column position of the position of a column of the foreign key.
    /// </summary>
    public const int COLUMN_KEY_POSITION = 3;
    /// <summary>
    /// Zero-based column position of the name of a column of the foreign key.
    /// </summary>
    public const int COLUMN_COLUMN_NAME = 4;
    /// <summary>
    /// Zero-based column position of the schema of the table referenced to by the foreign key.
    /// </summary>
    public const int COLUMN_REFERENCED_SCHEMA_NAME = 5;
    /// <summary>
    /// Zero-based column position of the name of the table referenced to by the foreign key.
    /// </summary>
    public const int COLUMN_REFERENCED_TABLE_NAME = 6;
    /// <summary>
    /// Zero-based column position of the name of the referenced column.
    /// </summary>
    public const int COLUMN_REFERENCED_COLUMN_NAME = 7;
    /// <summary>
    /// Zero-based column position of the number of columns of the foreign key.
    /// </summary>
    public const int COLUMN_KEY_COLUMN_COUNT = 8;
    /// <summary>
    /// Zero-based column position of the indication whether the RDBMS enforces
    /// the foreign key, when the RDBMS can tell.
    /// </summary>
    public const int COLUMN_IS_ENFORCED = 9;

    #endregion

    /// <summary>
    /// Constructs semantic foreign key definitions from the rows of a foreign key key view.
    ///
    /// * A foreign key is returned when its rows with an identical constraint name have
    ///   consecutive non-null positions starting at one, a key column count equal to the observed
    ///   positions when reported, a consistent pair of referenced schema and table names, and
    ///   non-empty columns on both sides. Otherwise the foreign key is omitted.
    /// * The referenced columns are ordered by the referenced unique key of the referenced
    ///   object obtained from <paramref name="uniqueKeys"/> when one exists, otherwise by the
    ///   constraint position order of the rows.
    /// * The key guarantee is <see cref="KeyGuarantee.Enforced"/> only when
    ///   <paramref name="catalogTellsEnforcement"/> is set and every row reports enforcement;
    ///   otherwise <see cref="KeyGuarantee.Declared"/>.
    ///
    /// The result indexes the foreign keys by the schema and name of their referencing object.
    /// </summary>
    /// <param name="owner">Draritix state keeper.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="rows">The rows of a foreign key key view.</param>
    /// <param name="catalogTellsEnforcement">Indication whether the RDBMS is known to report the enforcement of its foreign keys at all.</param>
    /// <param name="uniqueKeys">
    /// The unique keys available to order the referenced columns, indexed by schema and name of
    /// the object carrying the unique keys.
    /// </param>
    public static Dictionary<(string schemaName, string tableName), IReadOnlyList<ForeignKeyDefinition>> GetForeignKeys(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<ISparseArray> rows, bool catalogTellsEnforcement, IReadOnlyDictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>> uniqueKeys)
    {
        // The key includes schema and table, so equal constraint names on different tables
        // accumulate separately.
        var accumulationByKey = new Dictionary<(string schemaName, string tableName, string keyName), FKAccumulator>();

        foreach (var row in rows)
        {
            // Mandatory text values of the object and key names.

            string schemaName      = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_SCHEMA_NAME]);
            string tableName       = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_TABLE_NAME]);
            string keyName         = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_KEY_NAME]);

            // A row without these names cannot be attributed to any key, so the whole call fails
            // instead of skipping the row.
            if ( String.IsNullOrEmpty(schemaName) || String.IsNullOrEmpty(tableName) || String.IsNullOrEmpty(keyName) )
            // Remarkable anomaly: a foreign key column without object or constraint name.
            {
                throw new Draritix.Basics.DraritixSystemException
                    ( owner, executionOptions
                    , "itgenase636"
                    , $"Missing schema, table or constraint name of a foreign key column ('{schemaName}', '{tableName}', '{keyName}')."
                    );
            }

            // The required position in the foreign key column order.

            int? position          = DataUtility.ConvertToInt32(owner, executionOptions, row[COLUMN_KEY_POSITION]);

            // Without a position the column order cannot be rebuilt. This fails the whole call,
            // unlike the column checks below, which only drop one key.
            if ( !position.HasValue )
            // Remarkable anomaly: the RDBMS does not order the columns of a foreign key.
            {
                throw new Draritix.Basics.DraritixSystemException
                    ( owner, executionOptions
                    , "itgenase637"
                    , $"Missing position of a column of foreign key '{keyName}' of '{schemaName}.{tableName}'."
                    );
            }

            int          positionNonNull          = position.Value;

            var keyIdentification = (schemaName, tableName, keyName);

            if ( !accumulationByKey.TryGetValue(keyIdentification, out FKAccumulator? foreignKey) )
            {
                foreignKey = new FKAccumulator();
                accumulationByKey.Add(keyIdentification, foreignKey);
            }

            string? referencingColumnName   = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_COLUMN_NAME]);
            string? referencedSchemaName    = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_REFERENCED_SCHEMA_NAME]);
            string? referencedTableName     = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_REFERENCED_TABLE_NAME]);
            string? referencedColumnName    = DataBasicUtility.ConvertToString(owner, executionOptions, row[COLUMN_REFERENCED_COLUMN_NAME]);

            // A failing row is not recorded but marks the whole key unusable, so one missing name
            // or a repeated position drops the key instead of leaving a gap. An empty referenced
            // table name also lands here, so a usable key always has a non-empty referenced table.
            if ( String.IsNullOrEmpty(referencingColumnName) || String.IsNullOrEmpty(referencedColumnName) || String.IsNullOrEmpty(referencedTableName) || foreignKey.ColumnMappingByPosition.ContainsKey(positionNonNull) )
            // Unknown or duplicate columns: no editable foreign key can be constructed.
            {
                foreignKey.UsableForConstruction = false;
            }
            else
            {
                foreignKey.ColumnMappingByPosition.Add(positionNonNull, (referencingColumnName, referencedColumnName));
            }

            (string? referencedSchemaName, string referencedTableName)? referencedObjectPair   = foreignKey.ReferencedObjectPair;

            // Names compare by ordinal string equality, and a null referenced schema matches only
            // another null. A single differing row makes the whole key unusable.
            if ( referencedObjectPair.HasValue && (referencedObjectPair.Value.referencedSchemaName != referencedSchemaName || referencedObjectPair.Value.referencedTableName != referencedTableName) )
            // Inconsistent referencing or referenced objects.
            {
                foreignKey.UsableForConstruction = false;
            }

            // Only the first row of a key sets the pair, even when that row was marked unusable
            // above, and every later row is compared with it.
            foreignKey.ReferencedObjectPair ??= (referencedSchemaName, referencedTableName);

            // A null count keeps the value of an earlier row. Otherwise the last non-null count
            // read wins, and only that one is compared with the observed positions.
            int? keyColumnCount = DataUtility.ConvertToInt32(owner, executionOptions, row[COLUMN_KEY_COLUMN_COUNT]);

            if ( keyColumnCount.HasValue )
            // Number of columns reported by the RDBMS.
            {
                foreignKey.KeyColumnCount   = keyColumnCount;
            }

            // Enforcement is an all or nothing indication.

            if ( !catalogTellsEnforcement
                 ||
                 DataUtility.ConvertToBoolean(owner, executionOptions, row[COLUMN_IS_ENFORCED]) != true
               )
            {
                foreignKey.RdbmsEnforced   = false;
            }
        }

        // Translate completed rows into ForeignKeyDefinition, indexed per referencing table.

        var foreignKeyDefinitionsByObject = new Dictionary<(string schemaName, string tableName), List<ForeignKeyDefinition>>();

        foreach (var pair in accumulationByKey)
        {
            var             k           = pair.Value;
            int             columnCount = k.ColumnMappingByPosition.Count;

            // The positions sit in a sorted dictionary of distinct integers, so a first key of 1
            // and a last key equal to the count mean exactly 1..n. Example: positions {1, 2, 4}
            // give count 3 but last key 4, so the key is omitted, and {0, 1, 2} fail on the first
            // key. A reported count of 3 for 2 observed positions also omits the key.
            if ( !k.UsableForConstruction
                 ||
                 columnCount <= 0
                 ||
                 !k.ReferencedObjectPair.HasValue
                 ||
                 k.ColumnMappingByPosition.First().Key != 1                // Observed positions are 1..n consecutive.
                 ||
                 k.ColumnMappingByPosition.Last().Key  != columnCount
                 ||
                 (k.KeyColumnCount.HasValue && k.KeyColumnCount != columnCount)
                 ||
                 k.ReferencedObjectPair.Value.referencedTableName == null
               )
            {
                // Omitted.
            }
            else
            {
                (string? referencedSchemaName, string referencedTableName) referencedObjectPair = k.ReferencedObjectPair.Value;

                // The defining pair order of the referenced carrying key (when known) is
                // authoritative for the referenced columns; when unknown, the pairs follow the
                // constraint position order.

                (string? referencingColumnName, string? referencedColumnName)[] pairsInReferencingKeyOrder = k.ColumnMappingByPosition.Values.ToArray();

                // The pairs are permuted as whole units, so each referencing column stays with its
                // referenced column.
                pairsInReferencingKeyOrder = ReorderToReferencedKeyOrder(pairsInReferencingKeyOrder, referencedObjectPair.referencedSchemaName, referencedObjectPair.referencedTableName, uniqueKeys);

                // Both column arrays come from the same ordered pairs, so index i on either side
                // belongs to one column pair.
                ForeignKeyDefinition foreignKeyDefinition = new ForeignKeyDefinition
                    ( pair.Key.keyName
                    , pairsInReferencingKeyOrder.Select(_pair => _pair.referencingColumnName).ToArray()
                    , referencedObjectPair.referencedSchemaName
                    , referencedObjectPair.referencedTableName
                    , pairsInReferencingKeyOrder.Select(_pair => _pair.referencedColumnName).ToArray()
                    , k.RdbmsEnforced
                          ? KeyGuarantee.Enforced
                          : KeyGuarantee.Declared
                    );

                var referencingObject = (pair.Key.schemaName, pair.Key.tableName);

                if ( !foreignKeyDefinitionsByObject.TryGetValue(referencingObject, out List<ForeignKeyDefinition>? foreignKeyDefinitionsOfObject) )
                {
                    foreignKeyDefinitionsOfObject = new List<ForeignKeyDefinition>();
                    foreignKeyDefinitionsByObject.Add(referencingObject, foreignKeyDefinitionsOfObject);
                }

                foreignKeyDefinitionsOfObject.Add(foreignKeyDefinition);
            }
        }

        // Stable deterministic sort by name.

        var foreignKeysByObject = new Dictionary<(string schemaName, string tableName), IReadOnlyList<ForeignKeyDefinition>>(foreignKeyDefinitionsByObject.Count);

        foreach (var pair in foreignKeyDefinitionsByObject)
        {
            // Ordinal comparison keeps the order independent of the current culture.
            foreignKeysByObject.Add(pair.Key, pair.Value.OrderBy(_fk => _fk.Name, StringComparer.Ordinal).ToArray());
        }

        return foreignKeysByObject;
    }

    /// <summary>
    /// Looks up the foreign keys of an object.
    /// </summary>
    /// <param name="foreignKeys">The foreign keys indexed by their referencing object, as returned by <see cref="GetForeignKeys"/>.</param>
    /// <param name="schemaName">Schema name of the referencing object.</param>
    /// <param name="tableName">Table or view name of the referencing object.</param>
    /// <returns>The foreign keys of the object when known, otherwise <c>null</c>.</returns>
    public static IReadOnlyList<ForeignKeyDefinition>? GetForeignKeysOfObject(IReadOnlyDictionary<(string schemaName, string tableName), IReadOnlyList<ForeignKeyDefinition>>? foreignKeys, string? schemaName, string? tableName)
    {
        // Any null argument yields null, the same as an unknown object.
        if ( foreignKeys == null || schemaName == null || tableName == null )
        {
            return null;
        }

        // The tuple lookup uses default string equality, so names must match exactly, case
        // included.
        return foreignKeys.TryGetValue((schemaName, tableName), out var forKeys)
                   ? forKeys
                   : null;
    }

    /// <summary>
    /// Orders the pairs of a foreign key referencing columns with the defining pair order of the
    /// referenced carrying key, when that key is known among <paramref name="uniqueKeys"/>.
    /// </summary>
    private static (string? referencingColumnName, string? referencedColumnName)[] ReorderToReferencedKeyOrder(
        (string? referencingColumnName, string? referencedColumnName)[] pairs,
        string? referencedSchemaName,
        string referencedTableName,
        IReadOnlyDictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>>? uniqueKeys)
    {
        var referencedKeys         = CatalogUniqueKeyUtility.GetUniqueKeysOfObject(uniqueKeys, referencedSchemaName, referencedTableName);

        // Takes the first key in list order that has the same column count and whose every column
        // is among the referenced columns. In lists from GetUniqueKeys primary keys come first, so
        // a matching primary key wins. Example: referenced columns (b, a) match a key (a, b) but
        // not a key (a, b, c).
        var referencedKey          = referencedKeys?.FirstOrDefault(_k => _k.ColumnNames.Count == pairs.Length
                                                                          &&
                                                                          _k.ColumnNames.All(_column => pairs.Any(_pair => string.Equals(_pair.referencedColumnName, _column, StringComparison.Ordinal)))
                                                                   );

        if ( referencedKey is null )
        // The carrying key is unknown at this level.
        {
            return pairs;
        }

        var referencedColumnNames  = referencedKey.ColumnNames.ToList();

        // Every referenced column occurs in the matched key, so IndexOf never yields -1, and
        // accepted keys have non-empty referenced names. Example: pairs (x→b), (y→a) with key
        // columns (a, b) become (y→a), (x→b).
        return pairs.OrderBy(_pair => referencedColumnNames.IndexOf(_pair.referencedColumnName!)).ToArray();
    }

    /// <summary>
    /// Accumulation of the rows of a single foreign key during the translate of a
    /// key catalog view.
    /// </summary>
    private sealed class FKAccumulator
    {
        /// <summary>
        /// Column pairs of a foreign key, by ordinal position of the referencing column.
        /// </summary>
        public SortedDictionary<int, (string? referencingColumnName, string? referencedColumnName)> ColumnMappingByPosition
            = new SortedDictionary<int, (string? referencingColumnName, string? referencedColumnName)>();

        /// <summary>
        /// Schema name and table name of the object referenced to by the foreign key.
        /// </summary>
        public (string? referencedSchemaName, string referencedTableName)? ReferencedObjectPair;

        /// <summary>
        /// Number of columns of the foreign key reported by the RDBMS.
        /// </summary>
        public int? KeyColumnCount;

        /// <summary>
        /// Indication whether the foreign keys of the RDBMS are enforced.
        /// </summary>
        public bool RdbmsEnforced                       = true;

        /// <summary>
        /// Indication whether the foreign key accumulation can be translated into a semantic foreign key.
        /// </summary>
        public bool UsableForConstruction               = true;
    }
}
