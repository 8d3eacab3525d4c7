using Draritix.Basics;
using Draritix.Data;
using System.Dynamic;
using System.Security.Claims;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A row of the administration screen IP Address Blocks.
    /// </summary>
    [JsonDocumentation("A row of the administration screen IP Address Blocks.", Title = "IP Address Blocks", AvailableSince = "27.1")]
    public class IpAddressBlockModel
    {
        /// <summary>
        /// Identifier of the row.
        /// </summary>
        [JsonDocumentation("Identifier of the row.", AvailableSince = "27.1")]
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
        /// Blocked client IP address in IPv6 notation, such as ::ffff:198.51.100.7.
        /// </summary>
        [JsonDocumentation("Blocked client IP address in IPv6 notation, such as ::ffff:198.51.100.7.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("ipv6_address")]
        [Newtonsoft.Json.JsonProperty("IpAddress")]
        [System.Text.Json.Serialization.JsonPropertyName("IpAddress")]
        public string? IpAddress { get; set; }

        /// <summary>
        /// End of the block (UTC); a later report of the same address keeps the latest end.
        /// </summary>
        [JsonDocumentation("End of the block (UTC); a later report of the same address keeps the latest end.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("date_until_utc")]
        [Newtonsoft.Json.JsonProperty("DateUntilUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("DateUntilUtc")]
        public DateTime? DateUntilUtc { get; set; }

        /// <summary>
        /// Message code of the block, such as itgenack007.
        /// </summary>
        [JsonDocumentation("Message code of the block, such as itgenack007.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("reason_code")]
        [Newtonsoft.Json.JsonProperty("ReasonCode")]
        [System.Text.Json.Serialization.JsonPropertyName("ReasonCode")]
        public string? ReasonCode { get; set; }

        /// <summary>
        /// Server and product that reported the block.
        /// </summary>
        [JsonDocumentation("Server and product that reported the block.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("origin")]
        [Newtonsoft.Json.JsonProperty("Origin")]
        [System.Text.Json.Serialization.JsonPropertyName("Origin")]
        public string? Origin { get; set; }

        /// <summary>
        /// Created (UTC): the first report of the address.
        /// </summary>
        [JsonDocumentation("Created (UTC): the first report of the address.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("date_created")]
        [Newtonsoft.Json.JsonProperty("DateCreatedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("DateCreatedUtc")]
        public DateTime? DateCreatedUtc { get; set; }

        /// <summary>
        /// Modified (UTC): the last report of the address.
        /// </summary>
        [JsonDocumentation("Modified (UTC): the last report of the address.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("date_modified")]
        [Newtonsoft.Json.JsonProperty("DateModifiedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("DateModifiedUtc")]
        public DateTime? DateModifiedUtc { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object.", Example = "Draritix.Cloud.Shared.Models.IpAddressBlockModel", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(IpAddressBlockModel).FullName;
    }
}
