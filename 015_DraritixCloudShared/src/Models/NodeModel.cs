using System;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A monitored server node.
    /// </summary>
    [JsonDocumentation("A monitored server node, its product and host, and its error rate over several rolling time windows.", Title = "Node", AvailableSince = "25.0")]
    public class NodeModel
    {
        /// <summary>
        /// Type.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.NodeModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.NodeModel", AvailableSince = "25.0")]
        [JsonProperty("MetadataType")]
        [JsonPropertyName("MetadataType")]
        public string MetadataType { get { return typeof(NodeModel).FullName; } }

        /// <summary>
        /// Identifier of this node.
        /// </summary>
        [JsonDocumentation("Identifier of this node.", Example = "12345", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("id")]
        [JsonProperty("Id")]
        [JsonPropertyName("Id")]
        public long? Id { get; set; }

        /// <summary>
        /// Uid of this node.
        /// </summary>
        [JsonDocumentation("Unique identifier of this node.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("uid")]
        [JsonProperty("Uid")]
        [JsonPropertyName("Uid")]
        public Guid? Uid { get; set; }

        /// <summary>
        /// Code of this node.
        /// </summary>
        [JsonDocumentation("Code identifying this node.", Example = "cloud-api-01", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("code")]
        [JsonProperty("Code")]
        [JsonPropertyName("Code")]
        public string Code { get; set; }

        /// <summary>
        /// Name of this node.
        /// </summary>
        [JsonDocumentation("Human-readable name of this node.", Example = "Draritix Data Guard 01", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("name")]
        [JsonProperty("Name")]
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Product name on this node.
        /// </summary>
        [JsonDocumentation("Name of the product running on this node.", Example = "Draritix Cloud Api", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("product_name")]
        [JsonProperty("ProductName")]
        [JsonPropertyName("ProductName")]
        public string ProductName { get; set; }

        /// <summary>
        /// Host name of this node.
        /// </summary>
        [JsonDocumentation("Physical or virtual host name this node runs on.", Example = "srv-cloud-api-01", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("host_name")]
        [JsonProperty("HostName")]
        [JsonPropertyName("HostName")]
        public string HostName { get; set; }

        /// <summary>
        /// Monitoring Public flag on this node.
        /// </summary>
        [JsonDocumentation("Whether customers can see the requests handled by this node in their own monitoring. Maintained manually and false unless explicitly set.", Example = "false", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("monitoring_public_flag")]
        [JsonProperty("MonitoringPublic")]
        [JsonPropertyName("MonitoringPublic")]
        public bool? MonitoringPublic { get; set; }

        /// <summary>
        /// Product version on this node.
        /// </summary>
        [JsonDocumentation("Version of the product running on this node.", Example = "26.0.123", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("product_version")]
        [JsonProperty("ProductVersion")]
        [JsonPropertyName("ProductVersion")]
        public string ProductVersion { get; set; }

        /// <summary>
        /// Description of this node.
        /// </summary>
        [JsonDocumentation("Free-text description of this node.", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("description")]
        [JsonProperty("Description")]
        [JsonPropertyName("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Datetime in UTC this node's last request started at.
        /// </summary>
        [JsonDocumentation("Date and time in UTC at which this node last started handling a request.", Example = "2026-09-26T10:00:00Z", AvailableSince = "26.0")]
        [ObtaRelbaseColumnName("rqt_date_start_max")]
        [JsonProperty("LastRequestStartUtc")]
        [JsonPropertyName("LastRequestStartUtc")]
        public DateTime? LastRequestStartUtc { get; set; }

        /// <summary>
        /// Perentage of requests on this node that resulted in an error.
        /// </summary>
        [JsonDocumentation("Percentage of requests on this node that resulted in an error, over its entire monitored history.", Example = "0.5", AvailableSince = "26.0")]
        [ObtaRelbaseColumnName("error_perc")]
        [JsonProperty("ErrorPercentage")]
        [JsonPropertyName("ErrorPercentage")]
        public decimal? ErrorPercentageOverall { get; set; }

        /// <summary>
        /// Perentage of requests on this node that resulted in an error in the last 24 hours.
        /// </summary>
        [JsonDocumentation("Percentage of requests on this node that resulted in an error, over the last 24 hours.", Example = "0.8", AvailableSince = "26.0")]
        [ObtaRelbaseColumnName("error_perc_24h")]
        [JsonProperty("ErrorPercentage24Hours")]
        [JsonPropertyName("ErrorPercentage24Hours")]
        public decimal? ErrorPercentage24Hours { get; set; }

        /// <summary>
        /// Perentage of requests on this node that resulted in an error in the last 8 hours.
        /// </summary>
        [JsonDocumentation("Percentage of requests on this node that resulted in an error, over the last 8 hours.", Example = "0.3", AvailableSince = "26.0")]
        [ObtaRelbaseColumnName("error_perc_8h")]
        [JsonProperty("ErrorPercentage8Hours")]
        [JsonPropertyName("ErrorPercentage8Hours")]
        public decimal? ErrorPercentage8Hours { get; set; }

        /// <summary>
        /// Perentage of requests on this node that resulted in an error in the last hour.
        /// </summary>
        [JsonDocumentation("Percentage of requests on this node that resulted in an error, over the last hour.", Example = "0.1", AvailableSince = "26.0")]
        [ObtaRelbaseColumnName("error_perc_1h")]
        [JsonProperty("ErrorPercentage1Hour")]
        [JsonPropertyName("ErrorPercentage1Hour")]
        public decimal? ErrorPercentage1Hour { get; set; }

        /// <summary>
        /// Label.
        /// </summary>
        [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "25.0")]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label { get { return Code; } }

        /// <summary>
        /// To string.
        /// </summary>
        public override string ToString()
        {
            // Code doubles as the display text. ToString and Label both return it, so a node shows
            // as its code wherever it is printed or listed. Label has both JSON ignore attributes,
            // so Code is the only one of the three that reaches the serialized output. When Code
            // is null, ToString returns null rather than an empty string. Any caller that formats
            // or concatenates the result therefore has to tolerate a null value. Renaming or
            // reformatting Code changes how every node is displayed, even though the JSON contract
            // itself stays the same. Keep this in mind before changing the Code column or its
            // contents.
            return Code;
        }
    }
}
