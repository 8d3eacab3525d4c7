using Draritix.Basics;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A row of the administration screen Products.
    /// </summary>
    [JsonDocumentation("A row of the administration screen Products.", Title = "Products", AvailableSince = "27.1")]
    public class DeliverableModel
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
        /// Unique ID.
        /// </summary>
        [Data.ObtaRelbaseColumnName("uid")]
        [JsonProperty($"{nameof(Uid)}")]
        [JsonPropertyName($"{nameof(Uid)}")]
        [JsonDocumentation("Unique ID.", AvailableSince = "27.1")]
        public Guid? Uid { get; set; }

        /// <summary>
        /// Code.
        /// </summary>
        [Data.ObtaRelbaseColumnName("code")]
        [JsonProperty($"{nameof(Code)}")]
        [JsonPropertyName($"{nameof(Code)}")]
        [JsonDocumentation("Code.", AvailableSince = "27.1")]
        public string Code { get; set; }

        /// <summary>
        /// Product.
        /// </summary>
        [Data.ObtaRelbaseColumnName("product_name")]
        [JsonProperty($"{nameof(ProductName)}")]
        [JsonPropertyName($"{nameof(ProductName)}")]
        [JsonDocumentation("Product.", AvailableSince = "27.1")]
        public string ProductName { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        [Data.ObtaRelbaseColumnName("description")]
        [JsonProperty($"{nameof(Description)}")]
        [JsonPropertyName($"{nameof(Description)}")]
        [JsonDocumentation("Description.", AvailableSince = "27.1")]
        public string Description { get; set; }

        /// <summary>
        /// Format.
        /// </summary>
        [Data.ObtaRelbaseColumnName("deliverable_format")]
        [JsonProperty($"{nameof(DeliverableFormat)}")]
        [JsonPropertyName($"{nameof(DeliverableFormat)}")]
        [JsonDocumentation("Format.", AvailableSince = "27.1")]
        public string DeliverableFormat { get; set; }

        /// <summary>
        /// Known Application.
        /// </summary>
        [Data.ObtaRelbaseColumnName("known_application")]
        [JsonProperty($"{nameof(KnownApplication)}")]
        [JsonPropertyName($"{nameof(KnownApplication)}")]
        [JsonDocumentation("Known Application.", AvailableSince = "27.1")]
        public string KnownApplication { get; set; }

        /// <summary>
        /// Show on Downloads.
        /// </summary>
        [Data.ObtaRelbaseColumnName("show_on_downloads_flag")]
        [JsonProperty($"{nameof(ShowOnDownloads)}")]
        [JsonPropertyName($"{nameof(ShowOnDownloads)}")]
        [JsonDocumentation("Show on Downloads.", AvailableSince = "27.1")]
        public bool ShowOnDownloads { get; set; }

        /// <summary>
        /// Downloads Group.
        /// </summary>
        [Data.ObtaRelbaseColumnName("downloads_group_code")]
        [JsonProperty($"{nameof(DownloadsGroupCode)}")]
        [JsonPropertyName($"{nameof(DownloadsGroupCode)}")]
        [JsonDocumentation("Downloads Group.", AvailableSince = "27.1")]
        public string DownloadsGroupCode { get; set; }

        /// <summary>
        /// Sorting Order.
        /// </summary>
        [Data.ObtaRelbaseColumnName("downloads_sort_order")]
        [JsonProperty($"{nameof(DownloadsSortOrder)}")]
        [JsonPropertyName($"{nameof(DownloadsSortOrder)}")]
        [JsonDocumentation("Sorting Order.", AvailableSince = "27.1")]
        public long? DownloadsSortOrder { get; set; }

        /// <summary>
        /// Production Releases Kept.
        /// </summary>
        [Data.ObtaRelbaseColumnName("retain_production_count")]
        [JsonProperty($"{nameof(RetainProductionCount)}")]
        [JsonPropertyName($"{nameof(RetainProductionCount)}")]
        [JsonDocumentation("Production Releases Kept.", AvailableSince = "27.1")]
        public long? RetainProductionCount { get; set; }

        /// <summary>
        /// Beta Releases Kept.
        /// </summary>
        [Data.ObtaRelbaseColumnName("retain_beta_count")]
        [JsonProperty($"{nameof(RetainBetaCount)}")]
        [JsonPropertyName($"{nameof(RetainBetaCount)}")]
        [JsonDocumentation("Beta Releases Kept.", AvailableSince = "27.1")]
        public long? RetainBetaCount { get; set; }

        /// <summary>
        /// Project URL.
        /// </summary>
        [Data.ObtaRelbaseColumnName("project_url")]
        [JsonProperty($"{nameof(ProjectUrl)}")]
        [JsonPropertyName($"{nameof(ProjectUrl)}")]
        [JsonDocumentation("Project URL.", AvailableSince = "27.1")]
        public string ProjectUrl { get; set; }

        /// <summary>
        /// Manual URL.
        /// </summary>
        [Data.ObtaRelbaseColumnName("manual_url")]
        [JsonProperty($"{nameof(ManualUrl)}")]
        [JsonPropertyName($"{nameof(ManualUrl)}")]
        [JsonDocumentation("Manual URL.", AvailableSince = "27.1")]
        public string ManualUrl { get; set; }

        /// <summary>
        /// Forum URL.
        /// </summary>
        [Data.ObtaRelbaseColumnName("forums_url")]
        [JsonProperty($"{nameof(ForumsUrl)}")]
        [JsonPropertyName($"{nameof(ForumsUrl)}")]
        [JsonDocumentation("Forum URL.", AvailableSince = "27.1")]
        public string ForumsUrl { get; set; }

        /// <summary>
        /// Icon URL.
        /// </summary>
        [Data.ObtaRelbaseColumnName("icon_url")]
        [JsonProperty($"{nameof(IconUrl)}")]
        [JsonPropertyName($"{nameof(IconUrl)}")]
        [JsonDocumentation("Icon URL.", AvailableSince = "27.1")]
        public string IconUrl { get; set; }

        /// <summary>
        /// License URL.
        /// </summary>
        [Data.ObtaRelbaseColumnName("license_url")]
        [JsonProperty($"{nameof(LicenseUrl)}")]
        [JsonPropertyName($"{nameof(LicenseUrl)}")]
        [JsonDocumentation("License URL.", AvailableSince = "27.1")]
        public string LicenseUrl { get; set; }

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
        [JsonDocumentation("Full name of the .NET type of this object.", AvailableSince = "27.1", Example = "Draritix.Cloud.Shared.Models.DeliverableModel")]
        public string MetadataType { get; } = typeof(DeliverableModel).FullName;
    }
}
