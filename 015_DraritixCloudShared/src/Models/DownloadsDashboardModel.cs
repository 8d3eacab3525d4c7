#nullable enable

using System.Collections.Generic;
using Draritix.Basics;
using Newtonsoft.Json;
using JsonPropertyAttributeOfNewJsonConvertor = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The data series of the dashboard of downloads, releases in use and storage.
/// </summary>
[JsonDocumentation("The data series of the dashboard of downloads, releases in use and storage.", AvailableSince = "27.0", Title = "Downloads Dashboard")]
public class DownloadsDashboardModel
{
    /// <summary>
    /// .NET type resulted in this object.
    /// </summary>
    [JsonProperty(nameof(MetadataType))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(MetadataType))]
    [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadsDashboardModel, which tells a reader what shape the JSON has.", Example="Draritix.Cloud.Shared.Models.DownloadsDashboardModel", AvailableSince="27.0")]
    public string MetadataType { get; } = typeof(DownloadsDashboardModel).FullName!;

    /// <summary>
    /// When the data was collected; the dashboard caches it for 15 minutes.
    /// </summary>
    [JsonProperty(nameof(DateCollectedUtc))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(DateCollectedUtc))]
    [JsonDocumentation ("Moment in UTC the data was collected; the dashboard caches it for 15 minutes.", AvailableSince="27.0")]
    public DateTime? DateCollectedUtc { get; set; }

    /// <summary>
    /// Downloads per month and deliverable over the last 25 months, so this month compares with the same month last year.
    /// </summary>
    [JsonProperty(nameof(DownloadsPerMonth))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(DownloadsPerMonth))]
    [JsonDocumentation ("Downloads per month and deliverable over the last 25 months, so this month compares with the same month last year.", AvailableSince="27.0")]
    public List<DownloadsMonthModel> DownloadsPerMonth { get; set; } = new ();

    /// <summary>
    /// New releases per month and state over the last 13 months.
    /// </summary>
    [JsonProperty(nameof(ReleasesPerMonth))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(ReleasesPerMonth))]
    [JsonDocumentation ("New releases per month and state over the last 13 months.", AvailableSince="27.0")]
    public List<DownloadReleasesMonthModel> ReleasesPerMonth { get; set; } = new ();

    /// <summary>
    /// Estimated storage at the end of each of the last 13 months.
    /// </summary>
    [JsonProperty(nameof(StoragePerMonth))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(StoragePerMonth))]
    [JsonDocumentation ("Estimated storage at the end of each of the last 13 months.", AvailableSince="27.0")]
    public List<DownloadStorageMonthModel> StoragePerMonth { get; set; } = new ();

    /// <summary>
    /// Duration of the successful release builds per release line over the current month and the twelve before it.
    /// </summary>
    [JsonProperty(nameof(BuildDurations))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(BuildDurations))]
    [JsonDocumentation ("Duration of the successful release builds per release line over the current month and the twelve before it.", AvailableSince="27.0")]
    public List<DownloadBuildDurationModel> BuildDurations { get; set; } = new ();

    /// <summary>
    /// Every release in use per deliverable.
    /// </summary>
    [JsonProperty(nameof(ReleasesInUse))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(ReleasesInUse))]
    [JsonDocumentation ("Every release in use per deliverable.", AvailableSince="27.0")]
    public List<DownloadReleaseInUseModel> ReleasesInUse { get; set; } = new ();

    /// <summary>
    /// Every application and version used in the last 180 days that matches no release of a deliverable, so no release is protected against removal by it.
    /// </summary>
    [JsonProperty(nameof(VersionsWithoutRelease))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(VersionsWithoutRelease))]
    [JsonDocumentation ("Every application and version used in the last 180 days that matches no release of a deliverable, so no release is protected against removal by it.", AvailableSince="27.0")]
    public List<DownloadVersionWithoutReleaseModel> VersionsWithoutRelease { get; set; } = new ();

    /// <summary>
    /// Number of files in the publication state MISSING: registered as published, but absent from the bucket when a download asked for them.
    /// </summary>
    [JsonProperty(nameof(MissingFileCount))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(MissingFileCount))]
    [JsonDocumentation ("Number of files in the publication state MISSING: registered as published, but absent from the bucket when a download asked for them.", AvailableSince="27.0")]
    public int MissingFileCount { get; set; }

    /// <summary>
    /// Number and size of the objects beyond retention and not in use: the preset Beyond Retention.
    /// </summary>
    [JsonProperty(nameof(Removable))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Removable))]
    [JsonDocumentation ("Number and size of the objects beyond retention and not in use: the preset Beyond Retention.", AvailableSince="27.0")]
    public DownloadRemovalPresetModel? Removable { get; set; }
}
