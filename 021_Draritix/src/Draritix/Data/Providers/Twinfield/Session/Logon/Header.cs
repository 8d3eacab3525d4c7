/*
 * Twinfield SOAP header carrying the session ID; its root attribute also lets it be serialized on
 * its own.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Session.Logon;

[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.twinfield.com/")]
[System.Xml.Serialization.XmlRootAttribute("Header", Namespace="http://www.twinfield.com/", IsNullable=false)]
public class Header {
    
    private string? sessionIDField;
    
    /// <summary>
    /// The property name is the element name.
    /// </summary>
    public string? SessionID {
        get => this.sessionIDField;
        set => this.sessionIDField = value;
    }
}
