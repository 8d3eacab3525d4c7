/*
 * Body element of the envelope, holding the logon response.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Session.Logon;

[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.w3.org/2003/05/soap-envelope")]
public class EnvelopeBody {
    
    private LogonResponse? logonResponseField;
    
    /// <summary>
    /// The response element sits in the Twinfield namespace rather than the envelope's; without
    /// this override it would not be matched.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.twinfield.com/")]
    public LogonResponse? LogonResponse {
        get => this.logonResponseField;
        set => this.logonResponseField = value;
    }
}
