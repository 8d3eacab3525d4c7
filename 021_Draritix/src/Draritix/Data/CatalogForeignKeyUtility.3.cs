/*
 * Groups catalog query rows into one foreign key per schema, table and constraint name, then emits
 * the keys that passed every check, grouped by owning table. The first pass folds each row into a
 * per-key builder, collecting position-to-column pairs, the referenced table, the recorded column
 * count and the enforcement flag. The second pass keeps only keys whose positions run contiguously
 * from 1 and agree with that count. Each kept key's columns go through DetermineThemAll together
 * with the supplied unique keys before the definition is built. Tables then receive their keys
 * sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data
{
	/// <summary>
	/// Utility for foreign keys via catalog schema queries.
	/// </summary>
	public static partial class CatalogForeignKeyUtility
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
		/// Ordinal of key position column.
		/// </summary>
		public const Int32 COLUMN_KEY_POSITION = 3;

		/// <summary>
		/// Ordinal of column name column.
		/// </summary>
		public const Int32 COLUMN_COLUMN_NAME = 4;

		/// <summary>
		/// Ordinal of referenced schema name column.
		/// </summary>
		public const Int32 COLUMN_REFERENCED_SCHEMA_NAME = 5;

		/// <summary>
		/// Ordinal of referenced table name column.
		/// </summary>
		public const Int32 COLUMN_REFERENCED_TABLE_NAME = 6;

		/// <summary>
		/// Ordinal of referenced column name column.
		/// </summary>
		public const Int32 COLUMN_REFERENCED_COLUMN_NAME = 7;

		/// <summary>
		/// Ordinal of key column count column.
		/// </summary>
		public const Int32 COLUMN_KEY_COLUMN_COUNT = 8;

		/// <summary>
		/// Ordinal of is enforced column.
		/// </summary>
		public const Int32 COLUMN_IS_ENFORCED = 9;

		/// <summary>
		/// Returns the foreign key definition from catalog query rows.
		/// </summary>
		public static Dictionary<(String schemaName, String tableName), IReadOnlyList<ForeignKeyDefinition>> GetForeignKeys(
		    Draritix.Basics.GlobalState owner,
		    Draritix.Basics.ExecutionOptions executionOptions,
		    IEnumerable<ISparseArray> rows,
		    Boolean catalogTellsEnforcement,
		    IReadOnlyDictionary<(String schemaName, String tableName), IReadOnlyList<UniqueKeyDefinition>> uniqueKeys)
		{
			// Rows of one constraint can arrive spread over the input, so every row is folded into
			// the builder for its (schema, table, name) triple, and nothing is judged until all
			// rows are read.
			var aggregates = new Dictionary<(String schemaName, String tableName, String fkName), ForeignKeyBuilder>();

			foreach (var row in rows)
			{
				// Indexes 0 to 9 used in this loop match the COLUMN_* ordinals declared above.
				var schemaName = DataBasicUtility.ConvertToString(owner, executionOptions, row[0]);
				var tableName = DataBasicUtility.ConvertToString(owner, executionOptions, row[1]);
				var fkName = DataBasicUtility.ConvertToString(owner, executionOptions, row[2]);

				if (String.IsNullOrEmpty(schemaName) || String.IsNullOrEmpty(tableName)
				                                     || String.IsNullOrEmpty(fkName))
				{
					// A row that cannot be attributed to a constraint aborts the whole call,
					// whereas bad column data further down only drops the affected key.
					throw new DraritixSystemException(owner, executionOptions, "itgenase636"
					                                 , $"Missing schema, table or constraint name of a foreign key column ('{schemaName}', '{tableName}', '{fkName}').");
				}

				var pos = DataBasicUtility.ConvertToInt32(owner, executionOptions, row[3]);

				if (!pos.HasValue)
				{
					throw new DraritixSystemException(owner, executionOptions, "itgenase637"
					                                 , $"Missing position of a column of foreign key '{fkName}' of '{schemaName}.{tableName}'.");
				}

				var key = (schemaName, tableName, fkName);

				if (!aggregates.TryGetValue(key, out var a))
				{
					a  = new ForeignKeyBuilder();
					aggregates.Add(key, a);
				}

				var column    = DataBasicUtility.ConvertToString(owner, executionOptions, row[4])!;
				var refSchema = DataBasicUtility.ConvertToString(owner, executionOptions, row[5])!;
				var refTable  = DataBasicUtility.ConvertToString(owner, executionOptions, row[6])!;
				var refColumn = DataBasicUtility.ConvertToString(owner, executionOptions, row[7])!;

				// A missing column or referenced name, or a position already seen for this key,
				// marks the builder invalid instead of throwing. One bad row therefore silently
				// excludes the entire foreign key from the result.
				if (String.IsNullOrEmpty(column) || String.IsNullOrEmpty(refColumn)
				                                 || String.IsNullOrEmpty(refTable) ||
				                                 a.ColumnPairs.ContainsKey(pos.Value))
				{
					a.IsValid = false;
				}
				else
				{
					a.ColumnPairs.Add(pos.Value, (column, refColumn));
				}

				// All rows of one constraint must point at the same referenced schema and table; a
				// row that disagrees with the first one recorded invalidates the key.
				if (a.ReferencedTable.HasValue && (a.ReferencedTable.Value.Item1 != refSchema || a.ReferencedTable.Value.Item2 != refTable))
				{
					a.IsValid = false;
				}

				if (!a.ReferencedTable.HasValue)
				{
					a.ReferencedTable = (refSchema, refTable);
				}

				// The recorded column count is optional, and a later non-null row overwrites an
				// earlier one. When present, it must equal the number of collected pairs in the
				// second pass.
				var recordedCount = DataBasicUtility.ConvertToInt32(owner, executionOptions, row[8]);

				if (recordedCount.HasValue)
				{
					a.ColumnCount = recordedCount.Value;
				}

				// Enforcement is only ever cleared here. Any row whose flag is false or null, or a
				// catalog that reports no enforcement at all, makes the key Estimated rather than
				// Enforced.
				if (catalogTellsEnforcement)
				{
					var isEnforced = DataUtility.ConvertToBoolean(owner, executionOptions, row[9]);

					if (!isEnforced.GetValueOrDefault())
					{
						a.IsEnforced = false;
					}
				}
				else
				{
					a.IsEnforced = false;
				}
			}

			var bag = new Dictionary<(String schemaName, String tableName), List<ForeignKeyDefinition>>();

			foreach (var kvp in aggregates)
			{
				ForeignKeyBuilder a     = kvp.Value;
				Int32             count = a.ColumnPairs.Count;

				// The check needs the first position key to be 1 and the last to equal the pair
				// count. For example, positions 1, 2, 3 give count 3 and pass, while positions 1
				// and 3 give count 2 with last key 3 and fail.
				if (a.IsValid && count > 0 && a.ColumnPairs.Keys.First() == 1
				        && a.ColumnPairs.Keys.Last() == count
				        && a.ReferencedTable.HasValue
				        && (!a.ColumnCount.HasValue || a.ColumnCount.Value == count))
				{
					var owningRefTable = a.ReferencedTable.Value;

					var toSchemaName = owningRefTable.Item1;
					var toTableName  = owningRefTable.Item2;

					if (toTableName == null)
					{
						continue;
					}

					var orderedFk = a.ColumnPairs.Values.ToArray();

					// The pairs are passed in the order of the builder's position keys, and the
					// definition's from-columns and to-columns are taken from DetermineThemAll's
					// returned pairs, not straight from the builder.
					var allMapping = DetermineThemAll(orderedFk, toSchemaName, toTableName, uniqueKeys);

					var definition = new ForeignKeyDefinition(kvp.Key.fkName, allMapping.Select(_pair => _pair.Item1).ToArray(), toSchemaName, toTableName, allMapping.Select(_pair => _pair.Item2).ToArray(),
					                                          a.IsEnforced ? KeyGuarantee.Enforced : KeyGuarantee.Estimated);

					var tableIdentifier = (kvp.Key.schemaName, kvp.Key.tableName);

					if (!bag.TryGetValue(tableIdentifier, out var foreignKeys))
					{
						foreignKeys = new List<ForeignKeyDefinition>();
						bag.Add(tableIdentifier, foreignKeys);
					}

					foreignKeys.Add(definition);
				}
			}

			// Tables with no surviving key get no entry at all. Within each table, keys are
			// ordered by ordinal name comparison, so output order does not depend on row or
			// dictionary order.
			var result = new Dictionary<(String schemaName, String tableName), IReadOnlyList<ForeignKeyDefinition>>(bag.Count);
			foreach (var kvp in bag)
			{
				result.Add(kvp.Key, kvp.Value.OrderBy(d => d.Name, StringComparer.Ordinal).ToArray());
			}

			return result;
		}
	}
}
