/*
 * Header element of the envelope, holding the Twinfield header that carries the session ID.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Session.Logon;

[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.w3.org/2003/05/soap-envelope")]
public class EnvelopeHeader {
    
    private Header? headerField;
    
    /// <summary>
    /// The namespace override lets the Twinfield header element be matched.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.twinfield.com/")]
    public Header? Header {
        get => this.headerField;
        set => this.headerField = value;
    }
}
