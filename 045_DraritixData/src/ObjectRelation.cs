/*
 * Holds one foreign key link as seen from one table. ColumnNames hold this table's side of the key
 * and the Other members hold the far side, whichever way the key points.
 */
using System.Collections.Generic;

namespace Draritix.Data;

public sealed class ObjectRelation
{
    public ObjectRelation(
        ObjectRelationDirection direction,
        ForeignKeyDefinition foreignKey,
        IReadOnlyList<string> columnNames,
        ObjectDefinition otherObject,
        string otherTableName,
        IReadOnlyList<string> otherColumnNames)
    {
        Direction = direction;
        ForeignKey = foreignKey;
        ColumnNames = columnNames;
        OtherObject = otherObject;
        OtherTableName = otherTableName;
        OtherColumnNames = otherColumnNames;
    }

    public ObjectRelationDirection Direction { get; }

    public ForeignKeyDefinition ForeignKey { get; }

    public IReadOnlyList<string> ColumnNames { get; }

    /// <summary>
    /// Null when the far table was not found in the metadata; OtherTableName still carries a name
    /// then.
    /// </summary>
    public ObjectDefinition OtherObject { get; }

    public string OtherTableName { get; }

    public IReadOnlyList<string> OtherColumnNames { get; }
}
