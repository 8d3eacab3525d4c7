/*
 * Maps a payment term JSON object onto name, day count, method and id through Newtonsoft.Json
 * attribute names.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Simplicate.Organization;

public class PaymentTerm
{
    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    /// <summary>
    /// Days is an int, so a non-numeric or null JSON value makes deserialization fail.
    /// </summary>
    [JsonProperty(PropertyName = "days")]
    public int Days { get; set; }

    [JsonProperty(PropertyName = "method")]
    public string Method { get; set; }

    [JsonProperty(PropertyName = "id")]
    public string Id { get; set; }
}
