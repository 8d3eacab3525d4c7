using Draritix.Basics;
using Draritix.Data;
using System.Dynamic;
using System.Security.Claims;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A row of the administration screen Download Log.
    /// </summary>
    [JsonDocumentation("A row of the administration screen Download Log.", Title = "Download Log", AvailableSince = "27.1")]
    public class DownloadLogLineModel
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
        /// Requested (UTC).
        /// </summary>
        [JsonDocumentation("Requested (UTC).", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("date_requested")]
        [Newtonsoft.Json.JsonProperty("DateRequestedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("DateRequestedUtc")]
        public DateTime? DateRequestedUtc { get; set; }

        /// <summary>
        /// Product Code.
        /// </summary>
        [JsonDocumentation("Product Code.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("deliverable_code")]
        [Newtonsoft.Json.JsonProperty("DeliverableCode")]
        [System.Text.Json.Serialization.JsonPropertyName("DeliverableCode")]
        public string? DeliverableCode { get; set; }

        /// <summary>
        /// Product.
        /// </summary>
        [JsonDocumentation("Product.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("product_name")]
        [Newtonsoft.Json.JsonProperty("ProductName")]
        [System.Text.Json.Serialization.JsonPropertyName("ProductName")]
        public string? ProductName { get; set; }

        /// <summary>
        /// File.
        /// </summary>
        [JsonDocumentation("File.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("code")]
        [Newtonsoft.Json.JsonProperty("Code")]
        [System.Text.Json.Serialization.JsonPropertyName("Code")]
        public string? Code { get; set; }

        /// <summary>
        /// Short Link.
        /// </summary>
        [JsonDocumentation("Short Link.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("slug")]
        [Newtonsoft.Json.JsonProperty("Slug")]
        [System.Text.Json.Serialization.JsonPropertyName("Slug")]
        public string? Slug { get; set; }

        /// <summary>
        /// Organisation.
        /// </summary>
        [JsonDocumentation("Organisation.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("party_name")]
        [Newtonsoft.Json.JsonProperty("PartyName")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyName")]
        public string? PartyName { get; set; }

        /// <summary>
        /// Web Identity (IWID).
        /// </summary>
        [JsonDocumentation("Web Identity (IWID).", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("iwid")]
        [Newtonsoft.Json.JsonProperty("Iwid")]
        [System.Text.Json.Serialization.JsonPropertyName("Iwid")]
        public string? Iwid { get; set; }

        /// <summary>
        /// IP Address.
        /// </summary>
        [JsonDocumentation("IP Address.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("ip_address")]
        [Newtonsoft.Json.JsonProperty("IpAddress")]
        [System.Text.Json.Serialization.JsonPropertyName("IpAddress")]
        public string? IpAddress { get; set; }

        /// <summary>
        /// Bytes Sent.
        /// </summary>
        [JsonDocumentation("Bytes Sent.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("bytes_sent")]
        [Newtonsoft.Json.JsonProperty("BytesSent")]
        [System.Text.Json.Serialization.JsonPropertyName("BytesSent")]
        public long? BytesSent { get; set; }

        /// <summary>
        /// HTTP Status.
        /// </summary>
        [JsonDocumentation("HTTP Status.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("http_status")]
        [Newtonsoft.Json.JsonProperty("HttpStatus")]
        [System.Text.Json.Serialization.JsonPropertyName("HttpStatus")]
        public long? HttpStatus { get; set; }

        /// <summary>
        /// Range Request.
        /// </summary>
        [JsonDocumentation("Range Request.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("range_flag")]
        [Newtonsoft.Json.JsonProperty("Range")]
        [System.Text.Json.Serialization.JsonPropertyName("Range")]
        public bool Range { get; set; }

        /// <summary>
        /// Cache Hit.
        /// </summary>
        [JsonDocumentation("Cache Hit.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("cache_hit_flag")]
        [Newtonsoft.Json.JsonProperty("CacheHit")]
        [System.Text.Json.Serialization.JsonPropertyName("CacheHit")]
        public bool CacheHit { get; set; }

        /// <summary>
        /// Node.
        /// </summary>
        [JsonDocumentation("Node.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("node_name")]
        [Newtonsoft.Json.JsonProperty("NodeName")]
        [System.Text.Json.Serialization.JsonPropertyName("NodeName")]
        public string? NodeName { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object.", Example = "Draritix.Cloud.Shared.Models.DownloadLogLineModel", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(DownloadLogLineModel).FullName;
    }
}
