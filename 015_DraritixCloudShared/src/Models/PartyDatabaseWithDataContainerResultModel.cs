/*
 * Returns the pair after a combined insert: the database model and a data container typed as
 * PartyDatabaseDataContainerModel rather than the insert-auth type used in the request. Keys match
 * for Newtonsoft and System.Text.Json, and MetadataType writes this class's full name.
 */
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    [JsonDocumentation (
        "The database and its first data container as inserted.",
        Title = "Party database with data container result",
        AvailableSince = "27.1")]
    public class PartyDatabaseWithDataContainerResultModel
    {
        [JsonDocumentation (
            "The inserted database.",
            AvailableSince = "27.1")]
        [JsonProperty ("Database")]
        [JsonPropertyName ("Database")]
        public PartyDatabaseModel Database { get; set; }

        /// <summary>
        /// A different type from the request's DataContainer, so code that copies request into
        /// result cannot simply assign one to the other.
        /// </summary>
        [JsonDocumentation (
            "The inserted data container, without its credentials.",
            AvailableSince = "27.1")]
        [JsonProperty ("DataContainer")]
        [JsonPropertyName ("DataContainer")]
        public PartyDatabaseDataContainerModel DataContainer { get; set; }

        [JsonDocumentation (
            "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyDatabaseWithDataContainerResultModel, which tells a reader what shape the JSON has.",
            AvailableSince = "27.1")]
        [JsonProperty ("MetadataType")]
        [JsonPropertyName ("MetadataType")]
        public string MetadataType { get; } = typeof (PartyDatabaseWithDataContainerResultModel).FullName;
    }
}
