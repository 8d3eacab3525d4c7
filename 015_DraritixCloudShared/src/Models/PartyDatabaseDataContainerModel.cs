using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A data container of a party database, as the Data Guard setup endpoints return it
    /// (/api/setup/datacontainers). The insert model adds the credentials to it.
    /// </summary>
    [JsonDocumentation (
        "A data container of a party database: its identity, the party database it belongs to and its alias.",
        Title = "Party Database Data Container",
        AvailableSince = "22.0")]
    public class PartyDatabaseDataContainerModel
    {
        [JsonDocumentation (
            "Identifier of this data container.",
            AvailableSince = "22.0")]
        [JsonProperty ("Id")]
        [JsonPropertyName ("Id")]
        public long? Id { get; set; }

        [JsonDocumentation (
            "Identifier of the party database this data container belongs to.",
            AvailableSince = "22.0")]
        [JsonProperty ("PartyDatabaseId")]
        [JsonPropertyName ("PartyDatabaseId")]
        public long? PartyDatabaseId { get; set; }

        [JsonDocumentation (
            "Alias by which this data container is addressed in a query, unique within the party database.",
            AvailableSince = "22.0")]
        [JsonProperty ("Alias")]
        [JsonPropertyName ("Alias")]
        public string Alias { get; set; }

        [JsonDocumentation (
            "Message code of the error of the last log-on to this data container, if any.",
            AvailableSince = "22.0")]
        [JsonProperty ("UserErrorMessageCode")]
        [JsonPropertyName ("UserErrorMessageCode")]
        public string UserErrorMessageCode { get; set; }
    }
}
