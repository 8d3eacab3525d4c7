/*
 * Newtonsoft.Json converter that turns an IPAddress into a JSON string and back, normalising every
 * IPv4 address to its IPv4-mapped IPv6 form in both directions. Reading maps a null or empty
 * string to null; writing rejects any value that is not an IPAddress with an exception built from
 * the class's static state.
 */
using System;
using System.Net;
using System.Net.Sockets;

using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Converts to and from JSON and .NET.
/// </summary>
public class NSJIPAddressConverter : JsonConverter
{
    /// <summary>
    /// Static context built once for the type and used only to construct the exception thrown by
    /// WriteJson.
    /// </summary>
    private static readonly GlobalState globalState = GlobalState.ForAuto(nameof(NSJIPAddressConverter), "WriteJson");
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalState);


    /// <summary>
    /// States that IP addresses are allowed to be converted into/from.
    /// </summary>
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(IPAddress);
    }

    /// <summary>
    /// Reads JSON.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      string str = (string)reader.Value;
      if (string.IsNullOrEmpty(str))
      {
        return null;
      }

      IPAddress ipAddress = IPAddress.Parse(str);

      if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
      {
        ipAddress = ipAddress.MapToIPv6();
      }

      return ipAddress;
    }

    /// <summary>
    /// Writes JSON.
    /// </summary>
    /// <exception cref="DraritixSystemException"></exception>
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      if (value is IPAddress address)
      {
        if (address.AddressFamily == AddressFamily.InterNetwork)
        {
          address = address.MapToIPv6();
        }

        writer.WriteValue(address.ToString());
      }
      else
      {
        throw new DraritixSystemException(globalState, executionOptions, "itgennir001", "Unexpected type for IP address '" + value?.GetType().FullName + "'.");
      }
    }
}
