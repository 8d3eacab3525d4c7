namespace Draritix.Data.Providers.Soap
{
  using System.Collections.Generic;
  using System.Xml.Schema;

  /// <summary>
  /// Dictionary of xml constructs in files, e.g. objects in schema files.
  /// </summary>
  public class XmlSchemaObjects : Dictionary<string, XmlSchemaObject> 
  {
  }
}
