/*
 * Holds the name, type name and nullability of one result column, fixed at construction, and
 * renders them as a column definition string.
 */
namespace Draritix.UniversalSQL.Server.DataModel.Catalog
{
    /// <summary>
    /// Runtime metadata for a single result column.
    /// </summary>
    public sealed class CatalogColumn
    {
        public CatalogColumn(string name, string typeName, bool nullable)
        {
            Name = name;
            TypeName = typeName;
            Nullable = nullable;
        }

        public string Name { get; }

        public string TypeName { get; }

        public bool Nullable { get; }

        public override string ToString()
        {
            // For example, name "Id", type "int" and nullable false give "Id int not null".
            return Name + " " + TypeName + (Nullable ? " null" : " not null");
        }
    }
}
