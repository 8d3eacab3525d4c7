/*
 * Filters and orders a CatalogSnapshot's key and foreign-key columns by schema and table name.
 * IsPatternMatch is the shared per-field test: a null, empty or "%" argument matches every name,
 * and any other argument must equal the name ignoring case. HasTable looks up an exact
 * case-insensitive schema/table pair. Both column queries return lazy sequences that keep each
 * constraint's columns together in ordinal order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.UniversalSQL.Server.DataModel.Catalog;

namespace AddressBlocking
{
    internal static class CatalogFilters
    {
        /// <summary>
        /// Only the whole pattern "%" acts as a wildcard. "dbo%" is compared literally, so it
        /// matches only a name spelled "dbo%". A null value fails any non-wildcard pattern.
        /// </summary>
        public static bool IsPatternMatch(
            string pattern,
            string value) =>
            string.IsNullOrEmpty(pattern) ||
            pattern == "%" ||
            string.Equals(
                pattern,
                value,
                StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// True when any pair matches both names ignoring case. For example, ("DBO", "Orders")
        /// matches schema "dbo" and table "orders". An empty sequence gives false.
        /// </summary>
        public static bool HasTable(
            IEnumerable<(string SchemaName, string TableName)> tables,
            string schemaName,
            string tableName) =>
            tables.Any(_table =>
                string.Equals(_table.SchemaName, schemaName, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(_table.TableName, tableName, StringComparison.OrdinalIgnoreCase));

        public static IEnumerable<CatalogKeyColumn> GetKeyColumns(
            CatalogSnapshot snapshot,
            string schemaName,
            string tableName) =>
            snapshot.KeyColumns
                .Where(_column =>
                    IsPatternMatch(schemaName, _column.SchemaName) &&
                    IsPatternMatch(tableName, _column.TableName))
                .OrderBy(_column => _column.SchemaName, StringComparer.OrdinalIgnoreCase)
                .ThenBy(_column => _column.TableName, StringComparer.OrdinalIgnoreCase)
                .ThenBy(_column => _column.IsPrimaryKey ? 0 : 1)
                .ThenBy(_column => _column.ConstraintName, StringComparer.OrdinalIgnoreCase)
                .ThenBy(_column => _column.Ordinal);

        public static IEnumerable<CatalogForeignKeyColumn> GetForeignKeyColumns(
            CatalogSnapshot snapshot,
            string referencedSchemaName,
            string referencedTableName,
            string schemaName,
            string tableName) =>
            snapshot.ForeignKeyColumns
                .Where(_column =>
                    IsPatternMatch(referencedSchemaName, _column.ReferencedSchemaName) &&
                    IsPatternMatch(referencedTableName, _column.ReferencedTableName) &&
                    IsPatternMatch(schemaName, _column.SchemaName) &&
                    IsPatternMatch(tableName, _column.TableName))
                .OrderBy(_column => _column.SchemaName, StringComparer.OrdinalIgnoreCase)
                .ThenBy(_column => _column.TableName, StringComparer.OrdinalIgnoreCase)
                .ThenBy(_column => _column.ConstraintName, StringComparer.OrdinalIgnoreCase)
                .ThenBy(_column => _column.Ordinal);
    }
}
