using Draritix.Basics;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Web.Core.SpamHaus;

/// <summary>
/// Settings for the Spamhaus DROP-list check of client IP addresses.
/// </summary>
[JsonDocumentation(
     "Settings of the check of client IP addresses against the Spamhaus DROP lists of hijacked networks and autonomous systems."
   , Title = "Spamhaus Settings"
   , AvailableSince = "25.0"
   )]
public class SpamHausConfig
  {
    /// <summary>
    /// Whether the check is made, i.e. whether a client IP address in a network or autonomous
    /// system on the Spamhaus DROP lists is rejected.
    /// </summary>
    [JsonDocumentation(
         "Whether a client IP address in a network or autonomous system on the Spamhaus DROP lists is rejected. When the section is absent, the check is made."
       , AvailableSince = "25.0"
       )]
    [JsonProperty("Enable")]
    [JsonPropertyName("Enable")]
    [ConfigurationKeyName("Enable")]
    public bool Enable
      { get; set; }
  }
