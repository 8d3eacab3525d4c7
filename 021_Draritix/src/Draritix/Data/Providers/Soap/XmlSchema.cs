using DRABEDEX;

using System.Xml.Schema;

namespace Draritix.Data.Providers.Soap
{
#pragma warning disable CA1710 // Identifiers should have correct suffix
    /// <summary>
    /// Container for XML schema objects.
    /// </summary>
    [QVX(QVXTable.Cacheable, QVXMultithread.Yes, QVXMultientity.Yes)]
    public class XmlSchemaObjects : System.Collections.Generic.Dictionary<string, XmlSchemaObject>
    {
    }

    /// <summary>
    /// Container for XML schemas accessible by a name.
    /// </summary>
    [QVX(QVXTable.Cacheable, QVXMultithread.Yes, QVXMultientity.Yes)]
    public class XmlSchemas : System.Collections.Generic.Dictionary<string, XmlSchemaObjects>
    {
    }
#pragma warning restore CA1710 // Identifiers should have correct suffix
}
