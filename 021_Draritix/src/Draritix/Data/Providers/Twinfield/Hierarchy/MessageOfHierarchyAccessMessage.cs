using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Hierarchy
{
    /// <summary>
    /// Messages when loading the access.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.twinfield.com/", AnonymousType=true)]
    public class MessageOfHierarchyAccessMessage
    {
    }    
}
