using System;
using System.Net;

namespace Draritix.Basics;

public class NetworkDevice
{
    public String Name { get; set; }
    public String NameUppercase { get; set; }
    public Boolean IsProxy { get; set; }
    public String Description { get; set; }

    public IPAddress IpAddress { get; set; }

    /// <summary>
    /// Its address is compared directly in NetworkUtility.IsDraritixInfrastructureIpAddress and
    /// does not belong to any of its device sets.
    /// </summary>
    public static NetworkDevice CrispStatusMonitor = new NetworkDevice("Crisp", IPAddress.Parse("188.166.15.179"), "Statuspage of crisp.chat on ASN 14061.", false);

    public NetworkDevice(string name, IPAddress ipAddress, string description, Boolean isProxy)
    {
        Name = name;
        IpAddress = ipAddress.MapToIPv6();
        Description = description;
        IsProxy = isProxy;
        // Uppercased once here so that lookups by machine name can use plain equality on this
        // property.
        NameUppercase = name.ToUpper();
    }
}
