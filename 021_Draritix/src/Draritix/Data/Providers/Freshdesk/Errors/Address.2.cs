/*
 * Holds the address nested under an account's address key; PostalCode binds to the key postalcode,
 * written without an underscore.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshdesk.Errors;

[JsonObject("address")]
public class Address
{
  [JsonProperty("country")]
  public string Country { get; set; }
  [JsonProperty("state")]
  public string State { get; set; }
  [JsonProperty("city")]
  public string City { get; set; }
  [JsonProperty("street")]
  public string Street { get; set; }
  [JsonProperty("postalcode")]
  public string PostalCode { get; set; }
}
