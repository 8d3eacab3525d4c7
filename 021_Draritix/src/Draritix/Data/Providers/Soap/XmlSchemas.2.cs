namespace Draritix.Data.Providers.Soap
{
  using System.Collections.Generic;

  /// <summary>
  /// Dictionary of parsed namespace names and their schema objects, e.g. xml/xsd file contents.
  /// </summary>
  public class XmlSchemas: Dictionary<string, XmlSchemaObjects> 
  {
  }
}
