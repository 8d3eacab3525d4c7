using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Technical statistics over the monitoring history.
    /// </summary>
    [JsonDocumentation("Aggregated statistics of monitored requests over a period: distinct users/requests/IP addresses, error rate, row and response-size counters.", Title = "Monitoring History Statistics", AvailableSince = "25.0")]
    public class MonitoringHistoryStatisticsModel
    {
        /// <summary>
        /// Type.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.MonitoringHistoryStatisticsModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.MonitoringHistoryStatisticsModel", AvailableSince = "25.0")]
        [JsonProperty("MetadataType")]
        [JsonPropertyName("MetadataType")]
        public string MetadataType { get { return typeof(MonitoringHistoryStatisticsModel).FullName; } }

        /// <summary>
        /// Statistics type.
        /// </summary>
        [JsonDocumentation("Kind of aggregation this statistics row represents, e.g. the time window it covers.", Example = "24h", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("stats_type")]
        [JsonProperty("StatsType")]
        [JsonPropertyName("StatsType")]
        public string StatsType { get; set; }

        /// <summary>
        /// User Count.
        /// </summary>
        [JsonDocumentation("Number of distinct users seen in the aggregated requests.", Example = "1234", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("user_cnt")]
        [JsonProperty("UserCount")]
        [JsonPropertyName("UserCount")]
        public long UserCount { get; set; }

        /// <summary>
        /// Request Count.
        /// </summary>
        [JsonDocumentation("Number of distinct requests aggregated into this row.", Example = "56789", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("request_cnt")]
        [JsonProperty("RequestCount")]
        [JsonPropertyName("RequestCount")]
        public long RequestCount { get; set; }

        /// <summary>
        /// Ip Address Count.
        /// </summary>
        [JsonDocumentation("Number of distinct IP addresses seen in the aggregated requests.", Example = "321", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("ip_cnt")]
        [JsonProperty("IpAddressCount")]
        [JsonPropertyName("IpAddressCount")]
        public long IpAddressCount { get; set; }

        /// <summary>
        /// Exception Promille.
        /// </summary>
        [JsonDocumentation("Share of the aggregated requests that resulted in an exception, in promille (parts per thousand).", Example = "3", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("exception_promille")]
        [JsonProperty("ExceptionPromille")]
        [JsonPropertyName("ExceptionPromille")]
        public int ExceptionPromille { get; set; }

        /// <summary>
        /// Row Count in thousands.
        /// </summary>
        [JsonDocumentation("Total number of rows returned by the aggregated requests, in thousands.", Example = "4200", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("krow_cnt")]
        [JsonProperty("RowCountK")]
        [JsonPropertyName("RowCountK")]
        public long RowCountK { get; set; }

        /// <summary>
        /// Size of the uncompressed response length in MB.
        /// </summary>
        [JsonDocumentation("Total uncompressed response size of the aggregated requests, in megabytes.", Example = "512", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("response_uncompressed_mb")]
        [JsonProperty("UncompressedResponseLengthMb")]
        [JsonPropertyName("UncompressedResponseLengthMb")]
        public long UncompressedResponseLengthNetworkMb { get; set; }

        /// <summary>
        /// Size of the compressed response length in MB.
        /// </summary>
        [JsonDocumentation("Total compressed response size of the aggregated requests as sent over the network, in megabytes.", Example = "128", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("response_compressed_mb")]
        [JsonProperty("CompressedResponseLengthMb")]
        [JsonPropertyName("CompressedResponseLengthMb")]
        public long CompressedResponseLengthNetworkMb { get; set; }

        /// <summary>
        /// Active Request Count.
        /// </summary>
        [JsonDocumentation("Number of requests aggregated into this row that are currently active.", Example = "7", AvailableSince = "25.0")]
        [ObtaRelbaseColumnName("active_request_cnt")]
        [JsonProperty("ActiveRequestCount")]
        [JsonPropertyName("ActiveRequestCount")]
        public long ActiveRequestCount { get; set; }
    }
}
