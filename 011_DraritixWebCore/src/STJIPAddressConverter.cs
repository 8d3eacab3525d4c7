using System;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core;

/// <summary>
/// IP address to string representation converter for System.Text.Json.
/// </summary>
public class STJIPAddressConverter : JsonConverter<IPAddress>
{
  /// <summary>
  /// Reads an IP address as a string representation.
  /// </summary>
  public override IPAddress Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
  {
    var rawValue = reader.GetString();

    if (string.IsNullOrEmpty(rawValue))
    {
      return null;
    }

    // Parse throws a FormatException on text that is not an address.
    var parsedAddress = IPAddress.Parse(rawValue);

    if (parsedAddress.AddressFamily == AddressFamily.InterNetwork)
    {
      parsedAddress = parsedAddress.MapToIPv6();
    }

    return parsedAddress;
  }

  /// <summary>
  /// Writes an IP address to a string representation.
  /// </summary>
  public override void Write(Utf8JsonWriter writer, IPAddress ipAddress, JsonSerializerOptions options)
  {
    // Mapping on write as well means both address families always serialize in the same IPv6 form.
    if (ipAddress?.AddressFamily == AddressFamily.InterNetwork)
    {
      ipAddress = ipAddress.MapToIPv6();
    }

    // A null address writes a JSON null.
    writer.WriteStringValue(ipAddress?.ToString());
  }
}
