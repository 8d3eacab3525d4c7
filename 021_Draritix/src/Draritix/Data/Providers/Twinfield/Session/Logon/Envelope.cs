/*
 * Maps the SOAP 1.2 envelope of a logon reply for XmlSerializer; the header leads to the session
 * ID, the body to the logon response.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Session.Logon;

[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.w3.org/2003/05/soap-envelope")]
[System.Xml.Serialization.XmlRootAttribute("Envelope", Namespace="http://www.w3.org/2003/05/soap-envelope", IsNullable=false)]
public class Envelope {
    
    private EnvelopeHeader? headerField;
    
    private EnvelopeBody? bodyField;
    
    /// <summary>
    /// With no element attribute, the property name serves as the element name.
    /// </summary>
    public EnvelopeHeader? Header {
        get => this.headerField;
        set => this.headerField = value;
    }
    
    public EnvelopeBody? Body {
        get => this.bodyField;
        set => this.bodyField = value;
    }
}
