using Draritix.Basics;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A row of the administration screen Data Model Versions.
    /// </summary>
    [JsonDocumentation("A row of the administration screen Data Model Versions.", Title = "Data Model Versions", AvailableSince = "27.1")]
    public class DataModelVersionModel
    {
        /// <summary>
        /// Identifier of the row..
        /// </summary>
        [Data.ObtaRelbaseColumnName("id")]
        [JsonProperty($"{nameof(Id)}")]
        [JsonPropertyName($"{nameof(Id)}")]
        [JsonDocumentation("Identifier of the row..", AvailableSince = "27.1")]
        public long? Id { get; set; }

        /// <summary>
        /// Data Model Version.
        /// </summary>
        [Data.ObtaRelbaseColumnName("data_model_version")]
        [JsonProperty($"{nameof(DataModelVersion)}")]
        [JsonPropertyName($"{nameof(DataModelVersion)}")]
        [JsonDocumentation("Data Model Version.", AvailableSince = "27.1")]
        public long? DataModelVersion { get; set; }

        /// <summary>
        /// Created (UTC).
        /// </summary>
        [Data.ObtaRelbaseColumnName("date_created")]
        [JsonProperty($"{nameof(DateCreatedUtc)}")]
        [JsonPropertyName($"{nameof(DateCreatedUtc)}")]
        [JsonDocumentation("Created (UTC).", AvailableSince = "27.1")]
        public DateTime? DateCreatedUtc { get; set; }

        /// <summary>
        /// Modified (UTC).
        /// </summary>
        [Data.ObtaRelbaseColumnName("date_modified")]
        [JsonProperty($"{nameof(DateModifiedUtc)}")]
        [JsonPropertyName($"{nameof(DateModifiedUtc)}")]
        [JsonDocumentation("Modified (UTC).", AvailableSince = "27.1")]
        public DateTime? DateModifiedUtc { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object.
        /// </summary>
        [JsonProperty($"{nameof(MetadataType)}")]
        [JsonPropertyName($"{nameof(MetadataType)}")]
        [JsonDocumentation("Full name of the .NET type of this object.", AvailableSince = "27.1", Example = "Draritix.Cloud.Shared.Models.DataModelVersionModel")]
        public string MetadataType { get; } = typeof(DataModelVersionModel).FullName;
    }
}
