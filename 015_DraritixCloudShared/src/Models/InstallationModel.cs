using Draritix.Basics;
using Draritix.Data;
using System.Dynamic;
using System.Security.Claims;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A row of the administration screen Installations (DRARETRO).
    /// </summary>
    [JsonDocumentation("A row of the administration screen Installations (DRARETRO).", Title = "Installations (DRARETRO)", AvailableSince = "27.1")]
    public class InstallationModel
    {
        /// <summary>
        /// Identifier of the row..
        /// </summary>
        [JsonDocumentation("Identifier of the row..", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("id")]
        [Newtonsoft.Json.JsonProperty("Id")]
        [System.Text.Json.Serialization.JsonPropertyName("Id")]
        public long? Id { get; set; }

        /// <summary>
        /// Unique ID.
        /// </summary>
        [JsonDocumentation("Unique ID.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("uid")]
        [Newtonsoft.Json.JsonProperty("Uid")]
        [System.Text.Json.Serialization.JsonPropertyName("Uid")]
        public Guid? Uid { get; set; }

        /// <summary>
        /// DRARETRO.
        /// </summary>
        [JsonDocumentation("DRARETRO.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("draretro")]
        [Newtonsoft.Json.JsonProperty("Draretro")]
        [System.Text.Json.Serialization.JsonPropertyName("Draretro")]
        public string? Draretro { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        [JsonDocumentation("Description.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("description")]
        [Newtonsoft.Json.JsonProperty("Description")]
        [System.Text.Json.Serialization.JsonPropertyName("Description")]
        public string? Description { get; set; }

        /// <summary>
        /// Notes.
        /// </summary>
        [JsonDocumentation("Notes.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("notes")]
        [Newtonsoft.Json.JsonProperty("Notes")]
        [System.Text.Json.Serialization.JsonPropertyName("Notes")]
        public string? Notes { get; set; }

        /// <summary>
        /// Refuse Use.
        /// </summary>
        [JsonDocumentation("Refuse Use.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("close_application_flag")]
        [Newtonsoft.Json.JsonProperty("CloseApplication")]
        [System.Text.Json.Serialization.JsonPropertyName("CloseApplication")]
        public bool CloseApplication { get; set; }

        /// <summary>
        /// Created (UTC).
        /// </summary>
        [JsonDocumentation("Created (UTC).", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("date_created")]
        [Newtonsoft.Json.JsonProperty("DateCreatedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("DateCreatedUtc")]
        public DateTime? DateCreatedUtc { get; set; }

        /// <summary>
        /// Modified (UTC).
        /// </summary>
        [JsonDocumentation("Modified (UTC).", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("date_modified")]
        [Newtonsoft.Json.JsonProperty("DateModifiedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("DateModifiedUtc")]
        public DateTime? DateModifiedUtc { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object.", Example = "Draritix.Cloud.Shared.Models.InstallationModel", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(InstallationModel).FullName;
    }
}
