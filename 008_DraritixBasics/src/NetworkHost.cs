/*
 * Holds named host entries: a plain pair of a display name and a DNS host name, plus a fixed list
 * of predefined static instances. Other code can refer to a host by field instead of repeating its
 * host string.
 */
using System;

namespace Draritix.Basics;

public class NetworkHost
{
    /// <summary>
    /// Name is a label kept apart from HostName, and nothing here keeps the two in step after
    /// construction.
    /// </summary>
    public String Name { get; set; }
    public String HostName { get; set; }

    /// <summary>
    /// Every predefined instance below passes the same string as both name and host name, so Name
    /// and HostName agree for all of them. Code that needs the DNS name should still read HostName,
    /// since the two are separate values.
    /// </summary>
    public static NetworkHost AppOnlineCloudHost = new NetworkHost("app-online.example", "app-online.example");
    public static NetworkHost DraritixCloudHost = new NetworkHost("cloud.draritix.example", "cloud.draritix.example");
    public static NetworkHost TdraritixCloudHost = new NetworkHost("tcloud.draritix.example", "tcloud.draritix.example");
    public static NetworkHost ObtaRelGuardHost = new NetworkHost("cloud-api.draritix.example", "cloud-api.draritix.example");
    public static NetworkHost TobtaRelGuardHost = new NetworkHost("tcloud-api.draritix.example", "tcloud-api.draritix.example");
    public static NetworkHost AppOnlineDraritixComHost = new NetworkHost("app-online.draritix.example", "app-online.draritix.example");
    public static NetworkHost BridgeOnlineCloudHost = new NetworkHost("bridge-online.example", "bridge-online.example");
    public static NetworkHost BridgeOnlineDraritixComHost = new NetworkHost("bridge-online.draritix.example", "bridge-online.draritix.example");
    public static NetworkHost TappOnlineDraritixComHost = new NetworkHost("tapp-online.draritix.example", "tapp-online.draritix.example");
    public static NetworkHost TbridgeOnlineDraritixComHost = new NetworkHost("tbridge-online.draritix.example", "tbridge-online.draritix.example");
    public static NetworkHost TValutaToolsDraritixComHost = new NetworkHost("tvaluta-tools-app.draritix.example", "tvaluta-tools-app.draritix.example");
    public static NetworkHost ValutaToolsDraritixComHost = new NetworkHost("valuta-tools-app.draritix.example", "valuta-tools-app.draritix.example");
    public static NetworkHost TGmrAppNlDraritixComHost = new NetworkHost("tgmrappnl.draritix.example", "tgmrappnl.draritix.example");
    public static NetworkHost GmrAppNlDraritixComHost = new NetworkHost("gmrappnl.draritix.example", "gmrappnl.draritix.example");
    public static NetworkHost TGmrAppBeDraritixComHost = new NetworkHost("tgmrappbe.draritix.example", "tgmrappbe.draritix.example");
    public static NetworkHost GmrAppBeDraritixComHost = new NetworkHost("gmrappbe.draritix.example", "gmrappbe.draritix.example");

    /// <summary>
    /// Describes a network host.
    /// </summary>
    /// <param name="name">Name network host.</param>
    /// <param name="hostName">Name of the host per the DNS.</param>
    public NetworkHost(string name, string hostName)
    {
        // Both values are stored as given. Nothing checks for null, empty or well-formed DNS
        // names, and the public setters can change them later.
        Name = name;
        HostName = hostName;
    }
}
