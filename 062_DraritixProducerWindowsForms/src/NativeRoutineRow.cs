/*
 * Immutable row naming one native routine with its package, object type, return type, overload,
 * catalog, schema and qualified name, each copied unchanged from the constructor.
 */
namespace Draritix.Producer.Windows.Forms
{
  public sealed class NativeRoutineRow
  {
    public NativeRoutineRow(string name,
                            string packageName,
                            string objectType,
                            string returnDatabaseDataType,
                            string overload,
                            string catalogName,
                            string schemaName,
                            string qualifiedName)
    {
      Name = name;
      PackageName = packageName;
      ObjectType = objectType;
      ReturnDatabaseDataType = returnDatabaseDataType;
      Overload = overload;
      CatalogName = catalogName;
      SchemaName = schemaName;
      // QualifiedName is stored as passed rather than built from CatalogName, SchemaName and Name,
      // so it can disagree with them.
      QualifiedName = qualifiedName;
    }

    public string Name { get; }
    public string PackageName { get; }
    public string ObjectType { get; }
    public string ReturnDatabaseDataType { get; }
    public string Overload { get; }
    public string CatalogName { get; }
    public string SchemaName { get; }
    public string QualifiedName { get; }
  }
}
