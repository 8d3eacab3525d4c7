/*
 * Holds one Enable switch, bound under the same key by Newtonsoft.Json, System.Text.Json and
 * configuration binding.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Configuration;

namespace Draritix.Web.Core.TestEndpoint;
public class SpamHausConfig
{
  [JsonProperty("Enable")]
  [System.Text.Json.Serialization.JsonPropertyName("Enable")]
  [ConfigurationKeyName("Enable")]
  public bool Enable { get; set; }
}
