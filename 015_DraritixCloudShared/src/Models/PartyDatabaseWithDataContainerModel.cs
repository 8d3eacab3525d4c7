/*
 * Pairs a party database with the data container to insert along with it, as one request body. The
 * container uses the insert-auth model type, which is a different type from the one in the result
 * model. Both serializers use the same key names, and MetadataType writes this class's full name.
 */
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    [JsonDocumentation (
        "A new database with its first data container, inserted together so that neither remains without the other.",
        Title = "Party database with data container",
        AvailableSince = "27.1")]
    public class PartyDatabaseWithDataContainerModel
    {
        [JsonDocumentation (
            "The database to insert.",
            AvailableSince = "27.1")]
        [JsonProperty ("Database")]
        [JsonPropertyName ("Database")]
        public PartyDatabaseModel Database { get; set; }

        [JsonDocumentation (
            "The data container to insert into the new database, with its credentials or tokens.",
            AvailableSince = "27.1")]
        [JsonProperty ("DataContainer")]
        [JsonPropertyName ("DataContainer")]
        public PartyDatabaseDataContainerInsertAuthModel DataContainer { get; set; }

        /// <summary>
        /// Get-only, so its value comes from the initializer and not from incoming JSON.
        /// </summary>
        [JsonDocumentation (
            "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyDatabaseWithDataContainerModel, which tells a reader what shape the JSON has.",
            AvailableSince = "27.1")]
        [JsonProperty ("MetadataType")]
        [JsonPropertyName ("MetadataType")]
        public string MetadataType { get; } = typeof (PartyDatabaseWithDataContainerModel).FullName;
    }
}
