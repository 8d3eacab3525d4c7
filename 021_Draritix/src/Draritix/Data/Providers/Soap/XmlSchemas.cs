using System.Collections.Generic;
using System.Xml.Schema;

namespace Draritix.Data.Providers.Soap
{
    /// <summary>
    /// XML Schema objects that jointly have the same namespace.
    /// </summary>
    public class XmlSchemas : Dictionary<string, XmlSchemaObjects>
    {
     // Nothing, just the generic types.
    }

    /// <summary>
    /// Defined XML Schema elements.
    /// </summary>
    public class XmlSchemaObjects : Dictionary<string, XmlSchemaObject> 
    {
     // Nothing, just the generic types.
    }
}
