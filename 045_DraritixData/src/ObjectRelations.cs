/*
 * Lists the foreign key links that touch one table in a metadata set: the keys the table owns,
 * then the keys other tables point at it with. Tables are matched on catalog, schema and table
 * name, case-insensitively, and a null catalog or schema equals an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data;

public static class ObjectRelations
{
    public static IReadOnlyList<ObjectRelation> Get(
        DataContainerMetadata metadata,
        ObjectDefinition objectDefinition)
    {
        var objects = metadata.Values.ToArray();
        // Prefers the metadata's own copy of the table, because that copy's ForeignKeys are read
        // below. If several objects match, the first one wins; if none matches, the passed
        // definition is used as it is.
        var self = objects.FirstOrDefault(
                       candidate =>
                           Equals(
                               candidate,
                               objectDefinition.CatalogName,
                               objectDefinition.SchemaName,
                               objectDefinition.TableName))
                   ?? objectDefinition;
        var relations = new List<ObjectRelation>();

        foreach (var foreignKey in self.ForeignKeys ?? [])
        {
            // A key without a referenced schema points into the owning table's schema, and the
            // catalog is taken from the owner. For example, dbo.Order with a key to Customer looks
            // up dbo.Customer in Order's catalog.
            var referencedSchemaName = foreignKey.ReferencedSchemaName ?? self.SchemaName ?? string.Empty;
            var referencedObject = objects.FirstOrDefault(
                candidate =>
                    Equals(
                        candidate,
                        self.CatalogName,
                        referencedSchemaName,
                        foreignKey.ReferencedTableName));

            // referencedObject stays null when the target is not in the metadata; the relation
            // then keeps the key's own referenced table name.
            relations.Add(
                new ObjectRelation(
                    ObjectRelationDirection.References,
                    foreignKey,
                    foreignKey.ColumnNames,
                    referencedObject,
                    referencedObject?.TableName ?? foreignKey.ReferencedTableName,
                    foreignKey.ReferencedColumnNames));
        }

        var referencedBy = new List<ObjectRelation>();
        // Every object is scanned, self included. A table whose key points to itself therefore
        // gets one entry in each group, provided the table is present in the metadata.
        foreach (var owner in objects)
        {
            foreach (var foreignKey in owner.ForeignKeys ?? [])
            {
                var referencedSchemaName = foreignKey.ReferencedSchemaName ?? owner.SchemaName ?? string.Empty;
                if (!Equals(
                        self,
                        owner.CatalogName,
                        referencedSchemaName,
                        foreignKey.ReferencedTableName))
                    continue;

                // The column lists are swapped here so that ColumnNames stay on this table's side,
                // as in the outgoing entries.
                referencedBy.Add(
                    new ObjectRelation(
                        ObjectRelationDirection.ReferencedBy,
                        foreignKey,
                        foreignKey.ReferencedColumnNames,
                        owner,
                        owner.TableName,
                        foreignKey.ColumnNames));
            }
        }

        // Sorting is ordinal and case-insensitive, first on the far table name. Ties among
        // outgoing links are broken on this table's comma-joined columns, and ties among incoming
        // links on the far table's columns.
        return relations
            .OrderBy(relation => relation.OtherTableName, StringComparer.OrdinalIgnoreCase)
            .ThenBy(relation => string.Join(",", relation.ColumnNames), StringComparer.OrdinalIgnoreCase)
            .Concat(referencedBy
                .OrderBy(relation => relation.OtherTableName, StringComparer.OrdinalIgnoreCase)
                .ThenBy(relation => string.Join(",", relation.OtherColumnNames), StringComparer.OrdinalIgnoreCase))
            .ToList();
    }

    private static bool Equals(
        ObjectDefinition objectDefinition,
        string catalogName,
        string schemaName,
        string tableName) =>
        string.Equals(objectDefinition.TableName, tableName, StringComparison.OrdinalIgnoreCase) &&
        string.Equals(objectDefinition.SchemaName ?? string.Empty, schemaName ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
        string.Equals(objectDefinition.CatalogName ?? string.Empty, catalogName ?? string.Empty, StringComparison.OrdinalIgnoreCase);
}
