/*
 * Holds a single free-text search string for a timeline request. Unlike the other models, its key
 * is lowercase "search" in both serializers, and it has no MetadataType.
 */
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    [JsonDocumentation (
        "A request for a filtered Google Charts Timeline, its free-text search query.",
        Title = "Timeline Api Request",
        AvailableSince = "25.0")]
    public class TimelineApiRequest
    {
        [JsonDocumentation (
            "Free-text search query used to filter the timeline's rows.",
            AvailableSince = "25.0")]
        [JsonProperty ("search")]
        [JsonPropertyName ("search")]
        public string Search { get; set; }
    }
}
