/*
 * Describes one row of a key view, linking one column to its constraint, table and schema. Rows
 * record whether the constraint is a primary key, plus an ordinal and an index id. All values are
 * fixed at construction.
 */
namespace Draritix.UniversalSQL.Server.DataModel.Catalog
{
    /// <summary>
    /// Runtime metadata for one key-view row. Callers build one row per key column.
    /// </summary>
    public sealed class CatalogKeyColumn
    {
        public CatalogKeyColumn(
            string schemaName,
            string tableName,
            string constraintName,
            bool isPrimaryKey,
            string columnName,
            int ordinal,
            int indexId)
        {
            // Values are stored as given without validation, so ordinal and index id must be kept
            // consistent across the rows of one constraint by the caller that builds them.
            SchemaName = schemaName;
            TableName = tableName;
            ConstraintName = constraintName;
            IsPrimaryKey = isPrimaryKey;
            ColumnName = columnName;
            Ordinal = ordinal;
            IndexId = indexId;
        }

        public string SchemaName { get; }

        public string TableName { get; }

        public string ConstraintName { get; }

        public bool IsPrimaryKey { get; }

        public string ColumnName { get; }

        public int Ordinal { get; }

        public int IndexId { get; }
    }
}
