/*
 * Newtonsoft.Json converter that reads and writes IP addresses as strings. Both directions turn
 * IPv4 addresses into their IPv6-mapped form, so values coming out of the converter and values
 * written by it use the same address family.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;

namespace Draritix.Deploy.Runtime;

/// <summary>
///     Converts an <see cref="IPAddress" /> to its string representation including IPv6.
/// </summary>
public class NSJIPAddressConverter : JsonConverter
{
    public override bool CanConvert(Type objectType) =>
        objectType == typeof(IPAddress);

    public override object? ReadJson(JsonReader reader, Type objectType,
        object? existingValue, JsonSerializer serializer)
    {
        var s = reader.Value as string;

        // A missing token, a non-string token or an empty string reads as null instead of failing.
        if (string.IsNullOrEmpty(s))
        {
            return null;
        }

        // IPAddress.Parse throws a FormatException on text that is not an address, and nothing
        // here catches it.
        var ip = IPAddress.Parse(s);
        if (ip.AddressFamily == AddressFamily.InterNetwork)
        {
            // Convert IPv4 addresses to IPv6.
            ip = ip.MapToIPv6();
        }

        return ip;
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        // Any value other than an IPAddress, null included, throws instead of writing a JSON null.
        if (value is not IPAddress address)
        {
            throw new DeployException(new SessionState(), "itgenmsi875",
                $"Unexpected type for IP address '{value?.GetType().FullName}'.");
        }


        if (address?.AddressFamily == AddressFamily.InterNetwork)
        {
            // Convert IPv4 addresses to IPv6.
            address = address.MapToIPv6();
        }

        writer.WriteValue(address?.ToString());
    }
}
