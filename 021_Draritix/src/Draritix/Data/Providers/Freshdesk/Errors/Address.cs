/*
 * Maps a JSON address object with country, state, city, street and postalcode strings; each
 * property carries both System.Text.Json and Newtonsoft.Json attributes, so either serializer
 * reads and writes the same keys.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Freshdesk.Errors
{
  [JsonObject("address")]
  public class Address
  {
    [JsonPropertyName("country")]
    [JsonProperty("country")]
    public string Country { get; set; }

    [JsonPropertyName("state")]
    [JsonProperty("state")]
    public string State { get; set; }

    [JsonPropertyName("city")]
    [JsonProperty("city")]
    public string City { get; set; }

    [JsonPropertyName("street")]
    [JsonProperty("street")]
    public string Street { get; set; }

    [JsonPropertyName("postalcode")]
    [JsonProperty("postalcode")]
    public string PostalCode { get; set; }
  }
}
