/*
 * Contract for objects that are configured from their own XML element.
 */
using System.Xml;
using System.Configuration;

namespace Draritix.Configuration
{
    public interface IProvider
    {
        void Initialize(XmlNode configuration);
    }
}
