/*
 * Carries one column pairing of a foreign-key constraint as read-only values. The pairing links a
 * constraint's id and name, the referencing schema, table and column, and the referenced schema,
 * table and column. It also holds the pair's ordinal, a trust flag and the name of the referenced
 * key. Every value is fixed at construction.
 */
namespace Draritix.UniversalSQL.Server.DataModel.Catalog
{
    /// <summary>
    /// Runtime metadata for one foreign-key column pair.
    /// </summary>
    public sealed class CatalogForeignKeyColumn
    {
        public CatalogForeignKeyColumn(
            int constraintObjectId,
            string constraintName,
            string schemaName,
            string tableName,
            string columnName,
            string referencedSchemaName,
            string referencedTableName,
            string referencedColumnName,
            int ordinal,
            bool isNotTrusted,
            string referencedKeyName)
        {
            // Arguments are stored as given, with no null, range or consistency checks, so callers
            // must supply coherent values.
            ConstraintObjectId = constraintObjectId;
            ConstraintName = constraintName;
            SchemaName = schemaName;
            TableName = tableName;
            ColumnName = columnName;
            ReferencedSchemaName = referencedSchemaName;
            ReferencedTableName = referencedTableName;
            ReferencedColumnName = referencedColumnName;
            // The ordinal is copied unchanged, so callers that build several pairs for one
            // constraint must number them consistently themselves.
            Ordinal = ordinal;
            IsNotTrusted = isNotTrusted;
            ReferencedKeyName = referencedKeyName;
        }

        public int ConstraintObjectId { get; }

        public string ConstraintName { get; }

        public string SchemaName { get; }

        public string TableName { get; }

        public string ColumnName { get; }

        public string ReferencedSchemaName { get; }

        public string ReferencedTableName { get; }

        public string ReferencedColumnName { get; }

        public int Ordinal { get; }

        /// <summary>
        /// The flag is stored in negative form, so true means not trusted and false means trusted.
        /// </summary>
        public bool IsNotTrusted { get; }

        public string ReferencedKeyName { get; }
    }
}
