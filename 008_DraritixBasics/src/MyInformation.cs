using System;
using System.Net;

using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Describes our external IP address and the time at the Customer Service server. The latter can be used to calculate the time
/// drift (clock out of sync) with your local clock.
/// </summary>
[JsonDocumentation("Response telling the caller its own external IP address and the server's clock, used to measure the drift against the caller's local clock.", Title = "My Information", AvailableSince = "17.32")]
public sealed class MyInformation
{
    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public MyInformation() : base()
    {
      // Same single clock read as in MyInfoResponse, so Created and Modified start out identical.
      DateTime now = DateTime.UtcNow;
      LocalUtcTimeCreated = now;
      LocalUtcTimeModified = now;
    }


    /// <summary>
    /// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.MyInformation, which tells a reader what shape the JSON has.", AvailableSince = "24.0", Example = "Draritix.Basics.MyInformation")]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(Draritix.Basics.MyInformation).FullName;


    private IPAddress externalIpV6Address;


    /// <summary>
    /// IP address of the caller.
    /// </summary>
    [JsonDocumentation("External IP address of the caller.", Format = "ipv6", AvailableSince = "22.0")]
    [JsonProperty("ExternalIpAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("ExternalIpAddress")]
    public IPAddress ExternalIpV6Address
    {
      get => externalIpV6Address;
      set
      {
        // The != here compares IPAddress references, not address values. Two separate instances of
        // the same address still count as different and replace the field.
        if (externalIpV6Address != value)
        {
          externalIpV6Address = value;
        }
      }
    }

    private DateTime utcTime;


    /// <summary>
    /// Date and time (UTC) on the server at the moment of this response.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) on the server at the moment of the response.", AvailableSince = "17.32", Example = "2026-01-01T00:00:00Z")]
    [JsonProperty("UtcTime")]
    [System.Text.Json.Serialization.JsonPropertyName("UtcTime")]
    public DateTime UtcTime
    {
      get => utcTime;
      set
      {
        // Unlike MyInfoResponse.UtcTime, this setter does not stamp LocalUtcTimeModified. So on
        // this type, Modified stays at construction time unless a caller sets it explicitly.
        if (utcTime != value)
        {
          utcTime = value;
        }
      }
    }


    /// <summary>
    /// The UTC moment on our own machine when we set the time of the system object.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "17.32")]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public DateTime LocalUtcTimeCreated { get; set; }


    /// <summary>
    /// The UTC moment on our own machine when we modified the time of the system object.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "17.32")]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public DateTime LocalUtcTimeModified { get; set; }
}
