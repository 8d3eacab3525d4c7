using Draritix.Basics;
using System;
using System.Linq;

using System.Text.Encodings.Web;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Model for the usage of a license.
    /// </summary>
    [JsonDocumentation("Aggregated usage of a license by one driver, its bytes/duration/row/request counters and API call and row counts split by cache and fresh."
        , Title = "License Usage Statistics"
        , AvailableSince = "23.0"
        )]
    public class LicenseUsageStatisticsModel
    {
        /// <summary>
        /// Identifier used to bill this usage.
        /// </summary>
        [JsonDocumentation("Identifier used to bill this usage."
            , Example = "INV-2026-001"
            , AvailableSince = "23.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("billing_id")]
        [Newtonsoft.Json.JsonProperty("BillingId")]
        [JsonPropertyName("BillingId")]
        public string BillingId { get; set; }

        /// <summary>
        /// Name of the driver that produced this usage.
        /// </summary>
        [JsonDocumentation("Name of the driver that produced this usage."
            , Example = "ExactOnlineRest"
            , AvailableSince = "23.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("provider_name")]
        [Newtonsoft.Json.JsonProperty("ProviderName")]
        [JsonPropertyName("ProviderName")]
        public string ProviderName { get; set; }

        /// <summary>
        /// Date and time in UTC at which this usage was recorded.
        /// </summary>
        [JsonDocumentation("Date and time in UTC at which this usage was recorded."
            , Example = "2026-09-26T10:00:00Z"
            , AvailableSince = "23.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("date_execution")]
        [Newtonsoft.Json.JsonProperty("DateExecutionUtc")]
        [JsonPropertyName("DateExecutionUtc")]
        public DateTime? DateExecutionUtc { get; set; }

        /// <summary>
        /// Date and time in UTC of the most recent execution aggregated into this usage.
        /// </summary>
        [JsonDocumentation("Date and time in UTC of the most recent execution aggregated into this usage."
            , Example = "2026-09-26T23:59:59Z"
            , AvailableSince = "23.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("date_execution_max")]
        [Newtonsoft.Json.JsonProperty("DateLastExecutionUtc")]
        [JsonPropertyName("DateLastExecutionUtc")]
        public DateTime? DateLastExecutionUtc { get; set; }

        /// <summary>
        /// Total number of bytes transferred for this usage.
        /// </summary>
        [JsonDocumentation("Total number of bytes transferred for this usage."
            , Example = "1048576"
            , AvailableSince = "23.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("bytes")]
        [Newtonsoft.Json.JsonProperty("Bytes")]
        [JsonPropertyName("Bytes")]
        public long Bytes { get; set; }

        /// <summary>
        /// Total duration in milliseconds of this usage.
        /// </summary>
        [JsonDocumentation("Total duration in milliseconds of this usage."
            , Example = "1500"
            , AvailableSince = "23.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("duration_ms")]
        [Newtonsoft.Json.JsonProperty("DurationMs")]
        [JsonPropertyName("DurationMs")]
        public double DurationMs { get; set; }

        /// <summary>
        /// Total number of rows returned for this usage.
        /// </summary>
        [JsonDocumentation("Total number of rows returned for this usage."
            , Example = "1000"
            , AvailableSince = "23.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("row_count")]
        [Newtonsoft.Json.JsonProperty("RowCount")]
        [JsonPropertyName("RowCount")]
        public long RowCount { get; set; }

        /// <summary>
        /// Total number of requests aggregated into this usage.
        /// </summary>
        [JsonDocumentation("Total number of requests aggregated into this usage."
            , Example = "42"
            , AvailableSince = "23.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("request_count")]
        [Newtonsoft.Json.JsonProperty("RequestCount")]
        [JsonPropertyName("RequestCount")]
        public long RequestCount { get; set; }

        /// <summary>
        /// Number of API calls that were actually made, bypassing the cache.
        /// </summary>
        [JsonDocumentation("Number of API calls that were actually made, bypassing the cache."
            , Example = "30"
            , AvailableSince = "25.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("api_calls_fresh_count")]
        [Newtonsoft.Json.JsonProperty("ApiCallsFreshCount")]
        [JsonPropertyName("ApiCallsFreshCount")]
        public long ApiCallsFreshCount { get; set; }

        /// <summary>
        /// Number of API calls that were served from the cache instead of being made.
        /// </summary>
        [JsonDocumentation("Number of API calls that were served from the cache instead of being made."
            , Example = "12"
            , AvailableSince = "25.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("api_calls_from_cache_count")]
        [Newtonsoft.Json.JsonProperty("ApiCallsFromCacheCount")]
        [JsonPropertyName("ApiCallsFromCacheCount")]
        public long ApiCallsFromCacheCount { get; set; }

        /// <summary>
        /// Number of API rows returned by calls that were actually made, bypassing the cache.
        /// </summary>
        [JsonDocumentation("Number of API rows returned by calls that were actually made, bypassing the cache."
            , Example = "8000"
            , AvailableSince = "25.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("api_rows_fresh_count")]
        [Newtonsoft.Json.JsonProperty("ApiRowsFreshCount")]
        [JsonPropertyName("ApiRowsFreshCount")]
        public long ApiRowsFreshCount { get; set; }

        /// <summary>
        /// Number of API rows that were served from the cache instead of being retrieved.
        /// </summary>
        [JsonDocumentation("Number of API rows that were served from the cache instead of being retrieved."
            , Example = "2000"
            , AvailableSince = "25.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("api_rows_from_cache_count")]
        [Newtonsoft.Json.JsonProperty("ApiRowsFromCacheCount")]
        [JsonPropertyName("ApiRowsFromCacheCount")]
        public long ApiRowsFromCacheCount { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object (<c>Draritix.Cloud.Shared.Models.LicenseUsageStatisticsModel</c>), which tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.LicenseUsageStatisticsModel, which tells a reader what shape the JSON has."
            , Example = "Draritix.Cloud.Shared.Models.LicenseUsageStatisticsModel"
            , AvailableSince = "24.0"
            )]
        [Newtonsoft.Json.JsonProperty("MetadataType")]
        [JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(LicenseUsageStatisticsModel).FullName;
    }
}
