/*
 * Wraps a user under the top-level resource key; Resource stays null when absent.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Calendly.User;

public class Root
{
    [JsonProperty("resource"), JsonPropertyName("resource")]
    public Resource? Resource { get; set; }
}
