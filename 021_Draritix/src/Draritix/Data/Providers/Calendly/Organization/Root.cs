/*
 * Wraps the organization under a top-level resource key, which may be absent.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Calendly.Organization
{
    public class Root
    {
        [JsonProperty("resource"), JsonPropertyName("resource")]
        public Resource? Resource { get; set; }
    }
}
