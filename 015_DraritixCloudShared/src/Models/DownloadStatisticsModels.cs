using System;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A user of a release: an installation, person and organisation from the sessions or the logging, or a
/// web identity from the download log; personal data.
/// </summary>
[JsonDocumentation(
    "A user of a release: an installation, person and organisation from the sessions or the logging, or a web identity from the download log; personal data.",
    Title = "Release User",
    AvailableSince = "27.0")]
public class DownloadReleaseUserModel
{
    /// <summary>
    /// Full name of the .NET type of this object, with which a reader can see what the JSON looks like.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadReleaseUserModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.DownloadReleaseUserModel",
        AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType
    {
        // The value is read from typeof at run time rather than stored, so it always matches the
        // class's real namespace and name. Renaming the class or moving it to another namespace
        // changes this JSON value for every reader. The Example text in the documentation
        // attribute above is a literal, so it has to be updated by hand to match.
        // DebuggerStepThrough makes the debugger step over this getter, which would otherwise be
        // entered every time the object is serialised or inspected. The property has no setter, so
        // neither Newtonsoft.Json nor System.Text.Json can write a value into it when reading
        // JSON. An incoming MetadataType is never checked against this type.
        [System.Diagnostics.DebuggerStepThrough]
        get { return typeof(DownloadReleaseUserModel).FullName; }
    }

    /// <summary>
    /// Source of the row: SESSIONS, LOGGING or DOWNLOADS.
    /// </summary>
    [JsonDocumentation(
        "Source of the row: SESSIONS, LOGGING or DOWNLOADS.",
        Example = "SESSIONS",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("source_code")]
    [JsonProperty(PropertyName = "SourceCode")]
    [JsonPropertyName("SourceCode")]
    public string? SourceCode { get; set; }

    /// <summary>
    /// Unique identifier of the deliverable.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the deliverable.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("dle_uid")]
    [JsonProperty(PropertyName = "DeliverableUid")]
    [JsonPropertyName("DeliverableUid")]
    public Guid? DeliverableUid { get; set; }

    /// <summary>
    /// Code of the deliverable.
    /// </summary>
    [JsonDocumentation(
        "Code of the deliverable.",
        Example = "draritix-query-tool",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("deliverable_code")]
    [JsonProperty(PropertyName = "DeliverableCode")]
    [JsonPropertyName("DeliverableCode")]
    public string? DeliverableCode { get; set; }

    /// <summary>
    /// Name of the product as shown to users.
    /// </summary>
    [JsonDocumentation(
        "Name of the product as shown to users.",
        Example = "Draritix Query Tool",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("product_name")]
    [JsonProperty(PropertyName = "ProductName")]
    [JsonPropertyName("ProductName")]
    public string? ProductName { get; set; }

    /// <summary>
    /// Code of the release.
    /// </summary>
    [JsonDocumentation(
        "Code of the release.",
        Example = "27.0.40",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("release_code")]
    [JsonProperty(PropertyName = "ReleaseCode")]
    [JsonPropertyName("ReleaseCode")]
    public string? ReleaseCode { get; set; }

    /// <summary>
    /// State of the release.
    /// </summary>
    [JsonDocumentation(
        "State of the release.",
        Example = "PROD",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("release_state")]
    [JsonProperty(PropertyName = "ReleaseState")]
    [JsonPropertyName("ReleaseState")]
    public string? ReleaseState { get; set; }

    /// <summary>
    /// Draritix user identifier of the installation; empty for a download.
    /// </summary>
    [JsonDocumentation(
        "Draritix user identifier of the installation; empty for a download.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("iuid")]
    [JsonProperty(PropertyName = "Iuid")]
    [JsonPropertyName("Iuid")]
    public string? Iuid { get; set; }

    /// <summary>
    /// Draritix web identity that downloaded the release; empty for the sessions and the logging.
    /// </summary>
    [JsonDocumentation(
        "Draritix web identity that downloaded the release; empty for the sessions and the logging.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("iwid")]
    [JsonProperty(PropertyName = "Iwid")]
    [JsonPropertyName("Iwid")]
    public string? Iwid { get; set; }

    /// <summary>
    /// Pool identity of the session or operating system user of the logging.
    /// </summary>
    [JsonDocumentation(
        "Pool identity of the session or operating system user of the logging.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("person")]
    [JsonProperty(PropertyName = "Person")]
    [JsonPropertyName("Person")]
    public string? Person { get; set; }

    /// <summary>
    /// Unique identifier of the organisation, when known.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the organisation, when known.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("party_uid")]
    [JsonProperty(PropertyName = "PartyUid")]
    [JsonPropertyName("PartyUid")]
    public Guid? PartyUid { get; set; }

    /// <summary>
    /// Name of the organisation, when known.
    /// </summary>
    [JsonDocumentation(
        "Name of the organisation, when known.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("party_name")]
    [JsonProperty(PropertyName = "PartyName")]
    [JsonPropertyName("PartyName")]
    public string? PartyName { get; set; }

    /// <summary>
    /// Moment in UTC at which the release was last seen in use or downloaded.
    /// </summary>
    [JsonDocumentation(
        "Moment in UTC at which the release was last seen in use or downloaded.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("date_last_seen")]
    [JsonProperty(PropertyName = "DateLastSeenUtc")]
    [JsonPropertyName("DateLastSeenUtc")]
    public DateTime? DateLastSeenUtc { get; set; }

    /// <summary>
    /// Number of sessions, or of downloads for the source DOWNLOADS.
    /// </summary>
    [JsonDocumentation(
        "Number of sessions, or of downloads for the source DOWNLOADS.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("session_count")]
    [JsonProperty(PropertyName = "SessionCount")]
    [JsonPropertyName("SessionCount")]
    public long? SessionCount { get; set; }
}

/// <summary>
/// Downloads of one deliverable in one month, with the number served from the file cache.
/// </summary>
[JsonDocumentation(
    "Downloads of one deliverable in one month, with the number served from the file cache.",
    Title = "Downloads per Month",
    AvailableSince = "27.0")]
public class DownloadsMonthModel
{
    /// <summary>
    /// Full name of the .NET type of this object, with which a reader can see what the JSON looks like.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadsMonthModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.DownloadsMonthModel",
        AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType
    {
        // The typeof argument must name this class itself, not a sibling model. If it were copied
        // unchanged from another model, the JSON would report the wrong shape, and the compiler
        // would not catch it. The FullName here is
        // Draritix.Cloud.Shared.Models.DownloadsMonthModel. It has to keep agreeing with the
        // literal in the Example and description above, and with any reader that switches on this
        // string. Because the getter is read-only, deserialising a monthly download row leaves
        // this value to the class, whatever the JSON held.
        [System.Diagnostics.DebuggerStepThrough]
        get { return typeof(DownloadsMonthModel).FullName; }
    }

    /// <summary>
    /// First day of the month.
    /// </summary>
    [JsonDocumentation(
        "First day of the month.",
        Example = "2026-11-01",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("month_start")]
    [JsonProperty(PropertyName = "MonthStart")]
    [JsonPropertyName("MonthStart")]
    public DateTime? MonthStart { get; set; }

    /// <summary>
    /// Code of the deliverable.
    /// </summary>
    [JsonDocumentation(
        "Code of the deliverable.",
        Example = "draritix-query-tool",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("deliverable_code")]
    [JsonProperty(PropertyName = "DeliverableCode")]
    [JsonPropertyName("DeliverableCode")]
    public string? DeliverableCode { get; set; }

    /// <summary>
    /// Name of the product as shown to users.
    /// </summary>
    [JsonDocumentation(
        "Name of the product as shown to users.",
        Example = "Draritix Query Tool",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("product_name")]
    [JsonProperty(PropertyName = "ProductName")]
    [JsonPropertyName("ProductName")]
    public string? ProductName { get; set; }

    /// <summary>
    /// Number of downloads.
    /// </summary>
    [JsonDocumentation(
        "Number of downloads.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("download_count")]
    [JsonProperty(PropertyName = "DownloadCount")]
    [JsonPropertyName("DownloadCount")]
    public long? DownloadCount { get; set; }

    /// <summary>
    /// Number of downloads served from the file cache of a node.
    /// </summary>
    [JsonDocumentation(
        "Number of downloads served from the file cache of a node.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("cache_hit_count")]
    [JsonProperty(PropertyName = "CacheHitCount")]
    [JsonPropertyName("CacheHitCount")]
    public long? CacheHitCount { get; set; }

    /// <summary>
    /// Total number of bytes sent.
    /// </summary>
    [JsonDocumentation(
        "Total number of bytes sent.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("bytes_sent")]
    [JsonProperty(PropertyName = "BytesSent")]
    [JsonPropertyName("BytesSent")]
    public long? BytesSent { get; set; }
}

/// <summary>
/// Number of new releases of one state in one month.
/// </summary>
[JsonDocumentation(
    "Number of new releases of one state in one month.",
    Title = "Releases per Month",
    AvailableSince = "27.0")]
public class DownloadReleasesMonthModel
{
    /// <summary>
    /// Full name of the .NET type of this object, with which a reader can see what the JSON looks like.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadReleasesMonthModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.DownloadReleasesMonthModel",
        AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType
    {
        // This getter follows the same rule as the other models. The name comes from typeof of
        // this very class, so it stays correct if the namespace is renamed. The documentation
        // literals above do not follow such a rename. DebuggerStepThrough only affects stepping in
        // a debugger, not run-time behaviour. Removing it changes nothing in the JSON. The value
        // is never null in practice, because FullName of a named, non-generic class is always set,
        // even though the property is typed as a non-nullable string.
        [System.Diagnostics.DebuggerStepThrough]
        get { return typeof(DownloadReleasesMonthModel).FullName; }
    }

    /// <summary>
    /// First day of the month.
    /// </summary>
    [JsonDocumentation(
        "First day of the month.",
        Example = "2026-11-01",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("month_start")]
    [JsonProperty(PropertyName = "MonthStart")]
    [JsonPropertyName("MonthStart")]
    public DateTime? MonthStart { get; set; }

    /// <summary>
    /// State of the releases, such as PROD or BETA.
    /// </summary>
    [JsonDocumentation(
        "State of the releases, such as PROD or BETA.",
        Example = "PROD",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("release_state")]
    [JsonProperty(PropertyName = "ReleaseState")]
    [JsonPropertyName("ReleaseState")]
    public string? ReleaseState { get; set; }

    /// <summary>
    /// Number of releases registered in the month.
    /// </summary>
    [JsonDocumentation(
        "Number of releases registered in the month.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("release_count")]
    [JsonProperty(PropertyName = "ReleaseCount")]
    [JsonPropertyName("ReleaseCount")]
    public long? ReleaseCount { get; set; }
}

/// <summary>
/// Duration of the successful release builds of one release line over the current month and the twelve
/// before it, from the registration of the release to its last file, image tag or test result.
/// </summary>
[JsonDocumentation(
    "Duration of the successful release builds of one release line over the current month and the twelve before it, from the registration of the release to its last file, image tag or test result.",
    Title = "Build Duration",
    AvailableSince = "27.0")]
public class DownloadBuildDurationModel
{
    /// <summary>
    /// Full name of the .NET type of this object, with which a reader can see what the JSON looks like.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadBuildDurationModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.DownloadBuildDurationModel",
        AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType
    {
        // The property carries no ObtaRelbaseColumnName, unlike the data properties of this
        // class. Reading a row therefore never fills it, and it has no setter to fill. It exists
        // only on the JSON side, where both serialisers emit it under the name MetadataType. Keep
        // the typeof argument as DownloadBuildDurationModel when copying this block into a new
        // model, or readers will mistake one report's rows for another's.
        [System.Diagnostics.DebuggerStepThrough]
        get { return typeof(DownloadBuildDurationModel).FullName; }
    }

    /// <summary>
    /// Major and minor version of the release line.
    /// </summary>
    [JsonDocumentation(
        "Major and minor version of the release line.",
        Example = "27.1",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("release_line")]
    [JsonProperty(PropertyName = "ReleaseLine")]
    [JsonPropertyName("ReleaseLine")]
    public string? ReleaseLine { get; set; }

    /// <summary>
    /// Major version of the release line.
    /// </summary>
    [JsonDocumentation(
        "Major version of the release line.",
        Example = "27",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("major_version")]
    [JsonProperty(PropertyName = "MajorVersion")]
    [JsonPropertyName("MajorVersion")]
    public int? MajorVersion { get; set; }

    /// <summary>
    /// Minor version of the release line.
    /// </summary>
    [JsonDocumentation(
        "Minor version of the release line.",
        Example = "1",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("minor_version")]
    [JsonProperty(PropertyName = "MinorVersion")]
    [JsonPropertyName("MinorVersion")]
    public int? MinorVersion { get; set; }

    /// <summary>
    /// Number of successful builds of the release line: with an end, without a failed file, and between 10
    /// minutes and 4 hours.
    /// </summary>
    [JsonDocumentation(
        "Number of successful builds of the release line: with an end, without a failed file, and between 10 minutes and 4 hours.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("build_count")]
    [JsonProperty(PropertyName = "BuildCount")]
    [JsonPropertyName("BuildCount")]
    public long? BuildCount { get; set; }

    /// <summary>
    /// Median duration of those builds in minutes.
    /// </summary>
    [JsonDocumentation(
        "Median duration of those builds in minutes.",
        Example = "45.0",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("duration_minutes_median")]
    [JsonProperty(PropertyName = "DurationMinutesMedian")]
    [JsonPropertyName("DurationMinutesMedian")]
    public decimal? DurationMinutesMedian { get; set; }

    /// <summary>
    /// 90th percentile of the duration of those builds in minutes.
    /// </summary>
    [JsonDocumentation(
        "90th percentile of the duration of those builds in minutes.",
        Example = "103.0",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("duration_minutes_p90")]
    [JsonProperty(PropertyName = "DurationMinutesP90")]
    [JsonPropertyName("DurationMinutesP90")]
    public decimal? DurationMinutesP90 { get; set; }

    /// <summary>
    /// Moment in UTC the latest counted build of the release line was registered.
    /// </summary>
    [JsonDocumentation(
        "Moment in UTC the latest counted build of the release line was registered.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("date_last_build")]
    [JsonProperty(PropertyName = "DateLastBuildUtc")]
    [JsonPropertyName("DateLastBuildUtc")]
    public DateTime? DateLastBuildUtc { get; set; }
}

/// <summary>
/// Estimated storage of registered files and image tags at the end of one month.
/// </summary>
[JsonDocumentation(
    "Estimated storage of registered files and image tags at the end of one month.",
    Title = "Storage per Month",
    AvailableSince = "27.0")]
public class DownloadStorageMonthModel
{
    /// <summary>
    /// Full name of the .NET type of this object, with which a reader can see what the JSON looks like.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadStorageMonthModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.DownloadStorageMonthModel",
        AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType
    {
        // The JSON name is fixed by both JsonProperty and JsonPropertyName. Newtonsoft.Json and
        // System.Text.Json therefore write the same key, and changing only one of the two
        // attributes would make the serialisers disagree. The value is
        // Draritix.Cloud.Shared.Models.DownloadStorageMonthModel, taken from typeof at run time.
        // The documented Example must be kept equal to it by hand. Without a setter, any
        // MetadataType sent in by a client is dropped on reading rather than checked or stored.
        [System.Diagnostics.DebuggerStepThrough]
        get { return typeof(DownloadStorageMonthModel).FullName; }
    }

    /// <summary>
    /// First day of the month; the figures hold at its end, or now for the current month.
    /// </summary>
    [JsonDocumentation(
        "First day of the month; the figures hold at its end, or now for the current month.",
        Example = "2026-11-01",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("month_start")]
    [JsonProperty(PropertyName = "MonthStart")]
    [JsonPropertyName("MonthStart")]
    public DateTime? MonthStart { get; set; }

    /// <summary>
    /// Number of files published and not removed.
    /// </summary>
    [JsonDocumentation(
        "Number of files published and not removed.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("file_count")]
    [JsonProperty(PropertyName = "FileCount")]
    [JsonPropertyName("FileCount")]
    public long? FileCount { get; set; }

    /// <summary>
    /// Total size in bytes of those files.
    /// </summary>
    [JsonDocumentation(
        "Total size in bytes of those files.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("file_bytes")]
    [JsonProperty(PropertyName = "FileBytes")]
    [JsonPropertyName("FileBytes")]
    public long? FileBytes { get; set; }

    /// <summary>
    /// Number of image tags published and not removed.
    /// </summary>
    [JsonDocumentation(
        "Number of image tags published and not removed.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("image_count")]
    [JsonProperty(PropertyName = "ImageCount")]
    [JsonPropertyName("ImageCount")]
    public long? ImageCount { get; set; }

    /// <summary>
    /// Total size in bytes of those image tags, as far as the registry reported it.
    /// </summary>
    [JsonDocumentation(
        "Total size in bytes of those image tags, as far as the registry reported it.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("image_bytes")]
    [JsonProperty(PropertyName = "ImageBytes")]
    [JsonPropertyName("ImageBytes")]
    public long? ImageBytes { get; set; }
}
