/*
 * Converts IPAddress values to and from JSON strings for System.Text.Json, turning IPv4 into its
 * IPv4-mapped IPv6 form in both directions.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Net;

namespace Draritix.Basics;

/// <summary>
/// Converts IP addresses to JSON text.
/// </summary>
public class STJIPAddressConverter: JsonConverter<IPAddress>
{
    public override IPAddress Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        var ipAddressText = reader.GetString();

        // A JSON null or an empty string yields a null address rather than a parse error.
        if (string.IsNullOrEmpty(ipAddressText))
        {
            return null;
        }

        // Throws FormatException when the text is not an IP address.
        var ipAddress = IPAddress.Parse(ipAddressText);

        // All handling is according to IPv6.
        if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
        {
            ipAddress = ipAddress.MapToIPv6();
        }

        return ipAddress;
    }

    public override void Write(Utf8JsonWriter writer, IPAddress ipAddress, JsonSerializerOptions options)
    {
        // All handling is according to IPv6.
        if (ipAddress?.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
        {
            ipAddress = ipAddress.MapToIPv6();
        }

        writer.WriteStringValue(ipAddress?.ToString());
    }
}
