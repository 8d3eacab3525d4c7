using System;


using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Describes the response of My Info. Every request passes back your own IP address and current time. By measuring the new
/// time and adding the local time, an estimate for your clock out of sync can be made.
/// </summary>
[JsonDocumentation("Response to a MyInfo request: the caller's external IP address and the server's clock, with the local timestamps used to track drift against it.", Title = "My Info Response", AvailableSince = "17.32")]
public sealed class MyInfoResponse : BaseCustomerServiceResponse
{
    /// <summary>
    /// Holds the address text exactly as received. Nothing here parses it or checks it, so the text
    /// may be IPv4, IPv6 or empty, whatever the JSON name "IpAddress" carried.
    /// </summary>
    private string ipV6Address;

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public MyInfoResponse() : base()
    {
      // One reading of the clock feeds both stamps, so a new instance starts with Created equal to
      // Modified. Two separate reads could differ by a tick and make an unchanged object look
      // modified.
      DateTime now = DateTime.UtcNow;
      LocalUtcTimeCreated = now;
      LocalUtcTimeModified = now;
    }


    /// <summary>
    /// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.MyInfoResponse, which tells a reader what shape the JSON has.", AvailableSince = "24.0", Example = "Draritix.Basics.MyInfoResponse")]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(Draritix.Basics.MyInfoResponse).FullName;


    /// <summary>
    /// IP address of the caller.
    /// </summary>
    [JsonDocumentation("External IP address of the caller.", Format = "ipv6", AvailableSince = "23.0")]
    [JsonProperty("IpAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("IpAddress")]
    public string IpV6Address
    {
      get => ipV6Address;
      set
      {
        // The assignment only happens when the value differs. This mirrors the pattern of the
        // other setters, but here nothing else is updated on a change.
        if (ipV6Address != value)
        {
          ipV6Address = value;
        }
      }
    }

    private DateTime utcTime;


    /// <summary>
    /// Date and time of the response.
    /// </summary>
    public override DateTime UtcTime
    {
      get => utcTime;
      set
      {
        if (utcTime != value)
        {
          // Modified is stamped only when the server time really changes. If a caller assigns the
          // same value again, the stamp of the previous change is kept, so Modified records when
          // the server time was last taken in.
          utcTime = value;
          // Together with UtcTime, this local moment lets drift be estimated. For example, a
          // server time of 12:00:05 taken in at a local 12:00:00 suggests the local clock runs
          // about 5 seconds behind, not counting network delay.
          LocalUtcTimeModified = DateTime.UtcNow;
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
