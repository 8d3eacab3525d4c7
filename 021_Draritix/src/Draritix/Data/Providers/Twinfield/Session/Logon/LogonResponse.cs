/*
 * Logon response read from the body: the logon result, the next action and the cluster, each from
 * an element named exactly like its property.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Session.Logon;

[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.twinfield.com/")]
[System.Xml.Serialization.XmlRootAttribute("LogonResponse", Namespace="http://www.twinfield.com/", IsNullable=false)]
public class LogonResponse {
    
    private LogonResult logonResultField;
    
    private LogonAction nextActionField;
    
    private string? clusterField;
    
    public LogonResult LogonResult {
        get => this.logonResultField;
        set => this.logonResultField = value;
    }
    
    /// <summary>
    /// The lowercase names must stay, because they are the element names the serializer matches; a
    /// renamed property keeps its default.
    /// </summary>
    public LogonAction nextAction {
        get => this.nextActionField;
        set => this.nextActionField = value;
    }
    
    public string? cluster {
        get => this.clusterField;
        set => this.clusterField = value;
    }
}
