namespace Draritix.Cloud.Shared.Models;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

/// <summary>
/// A file in Scaleway Object Storage or a tag in the Scaleway Container Registry, with its deliverable, release
/// and publication state.
/// </summary>
[JsonDocumentation(
    "A file in Scaleway Object Storage or a tag in the Scaleway Container Registry, with its deliverable, release" +
    " and publication state.",
    Title          = "Download Object",
    AvailableSince = "27.0")]
public class DownloadObjectModel
{
    /// <summary>
    /// Full name of the .NET type of this object,
    /// <see cref="Draritix.Cloud.Shared.Models.DownloadObjectModel">
    /// DownloadObjectModel
    /// </see>
    /// , which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadObjectModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.DownloadObjectModel", AvailableSince = "27.0")]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType
    {
        get
        {
            // The field is set once per instance from typeof, so every instance returns the same
            // full type name. With no setter, neither Newtonsoft.Json nor System.Text.Json writes
            // a value from incoming JSON into it; it is output only.
            return metadataType;
        }
    }

    /// <summary>
    /// Unique identifier of the file or the image tag.
    /// </summary>
    [JsonDocumentation("Unique identifier of the file or the image tag.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [System.Text.Json.Serialization.JsonPropertyName("Uid")]
    public Guid? Uid
    {
        get; set;
    }

    /// <summary>
    /// Kind of object: FILE or IMAGE.
    /// </summary>
    [JsonDocumentation("Kind of object: FILE or IMAGE.", Example = "FILE", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("object_kind")]
    [JsonProperty("ObjectKind")]
    [System.Text.Json.Serialization.JsonPropertyName("ObjectKind")]
    public string? ObjectKind
    {
        get; set;
    }

    /// <summary>
    /// Unique identifier of the deliverable.
    /// </summary>
    [JsonDocumentation("Unique identifier of the deliverable.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("dle_uid")]
    [JsonProperty("DeliverableUid")]
    [System.Text.Json.Serialization.JsonPropertyName("DeliverableUid")]
    public Guid? DeliverableUid
    {
        get; set;
    }

    /// <summary>
    /// Code of the deliverable.
    /// </summary>
    [JsonDocumentation("Code of the deliverable.", Example = "draritix-query-tool", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("deliverable_code")]
    [JsonProperty("DeliverableCode")]
    [System.Text.Json.Serialization.JsonPropertyName("DeliverableCode")]
    public string? DeliverableCode
    {
        get; set;
    }

    /// <summary>
    /// Name of the product as shown to users.
    /// </summary>
    [JsonDocumentation("Name of the product as shown to users.", Example = "Draritix Query Tool", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("product_name")]
    [JsonProperty("ProductName")]
    [System.Text.Json.Serialization.JsonPropertyName("ProductName")]
    public string? ProductName
    {
        get; set;
    }

    /// <summary>
    /// Number of production releases per line that the preset Beyond Retention keeps; empty keeps all.
    /// </summary>
    [JsonDocumentation("Number of production releases per line that the preset Beyond Retention keeps; empty keeps all.", Example = "3", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("retain_production_count")]
    [JsonProperty("RetainProductionCount")]
    [System.Text.Json.Serialization.JsonPropertyName("RetainProductionCount")]
    public int? RetainProductionCount
    {
        get; set;
    }

    /// <summary>
    /// Number of beta releases per line that the preset Beyond Retention keeps; empty keeps all.
    /// </summary>
    [JsonDocumentation("Number of beta releases per line that the preset Beyond Retention keeps; empty keeps all.", Example = "2", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("retain_beta_count")]
    [JsonProperty("RetainBetaCount")]
    [System.Text.Json.Serialization.JsonPropertyName("RetainBetaCount")]
    public int? RetainBetaCount
    {
        get; set;
    }

    /// <summary>
    /// Whether the deliverable is a server product: it has a container image or a file for Linux.
    /// </summary>
    [JsonDocumentation("Whether the deliverable is a server product: it has a container image or a file for Linux.", Example = "true", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("server_product_flag")]
    [JsonProperty("ServerProductFlag")]
    [System.Text.Json.Serialization.JsonPropertyName("ServerProductFlag")]
    public bool? ServerProductFlag
    {
        get; set;
    }

    /// <summary>
    /// Code of the release.
    /// </summary>
    [JsonDocumentation("Code of the release.", Example = "27.0.101", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("release_code")]
    [JsonProperty("ReleaseCode")]
    [System.Text.Json.Serialization.JsonPropertyName("ReleaseCode")]
    public string? ReleaseCode
    {
        get; set;
    }

    /// <summary>
    /// State of the release: PROD, BETA or DEPR; empty when the release is not registered.
    /// </summary>
    [JsonDocumentation("State of the release: PROD, BETA or DEPR; empty when the release is not registered.", Example = "PROD", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("release_state")]
    [JsonProperty("ReleaseState")]
    [System.Text.Json.Serialization.JsonPropertyName("ReleaseState")]
    public string? ReleaseState
    {
        get; set;
    }

    /// <summary>
    /// Major version of the release.
    /// </summary>
    [JsonDocumentation("Major version of the release.", Example = "27", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("major_version")]
    [JsonProperty("MajorVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("MajorVersion")]
    public int? MajorVersion
    {
        get; set;
    }

    /// <summary>
    /// Minor version of the release.
    /// </summary>
    [JsonDocumentation("Minor version of the release.", Example = "0", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("minor_version")]
    [JsonProperty("MinorVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("MinorVersion")]
    public int? MinorVersion
    {
        get; set;
    }

    /// <summary>
    /// Patch version of the release.
    /// </summary>
    [JsonDocumentation("Patch version of the release.", Example = "101", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("patch_version")]
    [JsonProperty("PatchVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("PatchVersion")]
    public int? PatchVersion
    {
        get; set;
    }

    /// <summary>
    /// Line of the release: major and minor version.
    /// </summary>
    [JsonDocumentation("Line of the release: major and minor version.", Example = "27.0", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("release_line")]
    [JsonProperty("ReleaseLine")]
    [System.Text.Json.Serialization.JsonPropertyName("ReleaseLine")]
    public string? ReleaseLine
    {
        get; set;
    }

    /// <summary>
    /// Moment in UTC at which the build registered the release.
    /// </summary>
    [JsonDocumentation("Moment in UTC at which the build registered the release.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("release_date_registered")]
    [JsonProperty("ReleaseDateRegisteredUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("ReleaseDateRegisteredUtc")]
    public DateTime? ReleaseDateRegisteredUtc
    {
        get; set;
    }

    /// <summary>
    /// Operating system of the file; linux for an image.
    /// </summary>
    [JsonDocumentation("Operating system of the file; linux for an image.", Example = "win", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("os")]
    [JsonProperty("Os")]
    [System.Text.Json.Serialization.JsonPropertyName("Os")]
    public string? Os
    {
        get; set;
    }

    /// <summary>
    /// Processor architecture; empty for a manifest list.
    /// </summary>
    [JsonDocumentation("Processor architecture; empty for a manifest list.", Example = "x64", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("architecture")]
    [JsonProperty("Architecture")]
    [System.Text.Json.Serialization.JsonPropertyName("Architecture")]
    public string? Architecture
    {
        get; set;
    }

    /// <summary>
    /// File name, or repository and tag of an image.
    /// </summary>
    [JsonDocumentation("File name, or repository and tag of an image.", Example = "draritix/draritix-customer-service:27.0.40-linux-x64", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("object_name")]
    [JsonProperty("ObjectName")]
    [System.Text.Json.Serialization.JsonPropertyName("ObjectName")]
    public string? ObjectName
    {
        get; set;
    }

    /// <summary>
    /// Format: zip, msi or nupkg for a file, image for an image tag.
    /// </summary>
    [JsonDocumentation("Format: zip, msi or nupkg for a file, image for an image tag.", Example = "zip", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("package_format")]
    [JsonProperty("PackageFormat")]
    [System.Text.Json.Serialization.JsonPropertyName("PackageFormat")]
    public string? PackageFormat
    {
        get; set;
    }

    /// <summary>
    /// Repository of an image tag.
    /// </summary>
    [JsonDocumentation("Repository of an image tag.", Example = "draritix/draritix-customer-service", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("repository_name")]
    [JsonProperty("RepositoryName")]
    [System.Text.Json.Serialization.JsonPropertyName("RepositoryName")]
    public string? RepositoryName
    {
        get; set;
    }

    /// <summary>
    /// Tag of an image.
    /// </summary>
    [JsonDocumentation("Tag of an image.", Example = "27.0.40-linux-x64", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("tag")]
    [JsonProperty("Tag")]
    [System.Text.Json.Serialization.JsonPropertyName("Tag")]
    public string? Tag
    {
        get; set;
    }

    /// <summary>
    /// Media type of the manifest of an image tag, which tells an image from a manifest list.
    /// </summary>
    [JsonDocumentation("Media type of the manifest of an image tag, which tells an image from a manifest list.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("media_type")]
    [JsonProperty("MediaType")]
    [System.Text.Json.Serialization.JsonPropertyName("MediaType")]
    public string? MediaType
    {
        get; set;
    }

    /// <summary>
    /// Content digest of the manifest of an image tag.
    /// </summary>
    [JsonDocumentation("Content digest of the manifest of an image tag.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("digest")]
    [JsonProperty("Digest")]
    [System.Text.Json.Serialization.JsonPropertyName("Digest")]
    public string? Digest
    {
        get; set;
    }

    /// <summary>
    /// Publication state: REGISTERED, INTERNAL, PUBLISHED, FAILED, MISSING, REMOVING or REMOVED.
    /// </summary>
    [JsonDocumentation("Publication state: REGISTERED, INTERNAL, PUBLISHED, FAILED, MISSING, REMOVING or REMOVED.", Example = "PUBLISHED", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("publication_state")]
    [JsonProperty("PublicationState")]
    [System.Text.Json.Serialization.JsonPropertyName("PublicationState")]
    public string? PublicationState
    {
        get; set;
    }

    /// <summary>
    /// Size in bytes, when known.
    /// </summary>
    [JsonDocumentation("Size in bytes, when known.", Example = "83886080", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("size_bytes")]
    [JsonProperty("SizeBytes")]
    [System.Text.Json.Serialization.JsonPropertyName("SizeBytes")]
    public long? SizeBytes
    {
        get; set;
    }

    /// <summary>
    /// Moment in UTC at which the upload or push was confirmed.
    /// </summary>
    [JsonDocumentation("Moment in UTC at which the upload or push was confirmed.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("date_published")]
    [JsonProperty("DatePublishedUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("DatePublishedUtc")]
    public DateTime? DatePublishedUtc
    {
        get; set;
    }

    /// <summary>
    /// Moment in UTC at which the object was removed.
    /// </summary>
    [JsonDocumentation("Moment in UTC at which the object was removed.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("date_removed")]
    [JsonProperty("DateRemovedUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("DateRemovedUtc")]
    public DateTime? DateRemovedUtc
    {
        get; set;
    }

    /// <summary>
    /// Unique identifier of the removal that removed or is removing the object.
    /// </summary>
    [JsonDocumentation("Unique identifier of the removal that removed or is removing the object.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("drl_uid")]
    [JsonProperty("RemovalUid")]
    [System.Text.Json.Serialization.JsonPropertyName("RemovalUid")]
    public Guid? RemovalUid
    {
        get; set;
    }

    /// <summary>
    /// Text of the last error of an upload or a removal, starting with its message code.
    /// </summary>
    [JsonDocumentation("Text of the last error of an upload or a removal, starting with its message code.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("last_exception_message")]
    [JsonProperty("LastExceptionMessage")]
    [System.Text.Json.Serialization.JsonPropertyName("LastExceptionMessage")]
    public string? LastExceptionMessage
    {
        get; set;
    }

    /// <summary>
    /// Moment in UTC the row was last changed.
    /// </summary>
    [JsonDocumentation("Moment in UTC the row was last changed.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("date_modified")]
    [JsonProperty("DateModifiedUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("DateModifiedUtc")]
    public DateTime? DateModifiedUtc
    {
        get; set;
    }

    /// <summary>
    /// Whether the release of the object is in use; such an object cannot be selected for removal (W5).
    /// </summary>
    [JsonDocumentation("Whether the release of the object is in use; such an object cannot be selected for removal (W5).", Example = "false", AvailableSince = "27.0")]
    [JsonProperty("InUseFlag")]
    [System.Text.Json.Serialization.JsonPropertyName("InUseFlag")]
    public bool InUseFlag
    {
        // Unlike the other properties of this class, this one carries no database column name
        // attribute.
        get; set;
    }

    /// <summary>
    /// Full name of the .NET type of this object,
    /// <see cref="Draritix.Cloud.Shared.Models.DownloadObjectModel">
    /// DownloadObjectModel
    /// </see>
    /// , which tells a reader what shape the JSON has.
    /// </summary>
    readonly string metadataType = typeof(DownloadObjectModel).FullName;
}

/// <summary>
/// A selection of files and image tags by preset and filters, optionally narrowed to chosen objects; stored
/// with a removal so it can be repeated and audited.
/// </summary>
[JsonDocumentation(
    "A selection of files and image tags by preset and filters, optionally narrowed to chosen objects;" +
    " stored with a removal so it can be repeated and audited.",
    Title          = "Download Selection",
    AvailableSince = "27.0")]
public class DownloadSelectionModel
{
    /// <summary>
    /// Full name of the .NET type of this object,
    /// <see cref="Draritix.Cloud.Shared.Models.DownloadSelectionModel">
    /// DownloadSelectionModel
    /// </see>
    /// , which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadSelectionModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.DownloadSelectionModel", AvailableSince = "27.0")]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType
    {
        get
        {
            // The field is set once per instance from typeof, so every instance returns the same
            // full type name. With no setter, incoming JSON cannot change it, whichever of the two
            // serializers reads it.
            return metadataType;
        }
    }

    /// <summary>
    /// Code of a preset: INTERNAL_BUILDS, FAILED_UPLOADS, BETA_OF_PRODUCTION_LINES, BEYOND_RETENTION, UNSUPPORTED_LINES or UNREGISTERED_OBJECTS;
    /// empty for filters only.
    /// </summary>
    [JsonDocumentation("Code of a preset: INTERNAL_BUILDS, FAILED_UPLOADS, BETA_OF_PRODUCTION_LINES, BEYOND_RETENTION, UNSUPPORTED_LINES or UNREGISTERED_OBJECTS; empty for filters only.", Example = "BETA_OF_PRODUCTION_LINES", AvailableSince = "27.0")]
    [JsonProperty("Preset")]
    [System.Text.Json.Serialization.JsonPropertyName("Preset")]
    public string? Preset
    {
        // Free text rather than an enum, so the model accepts any code. Only the codes listed in
        // the summary are described.
        get; set;
    }

    /// <summary>
    /// Code of the deliverable to keep to.
    /// </summary>
    [JsonDocumentation("Code of the deliverable to keep to.", Example = "draritix-query-tool", AvailableSince = "27.0")]
    [JsonProperty("DeliverableCode")]
    [System.Text.Json.Serialization.JsonPropertyName("DeliverableCode")]
    public string? DeliverableCode
    {
        get; set;
    }

    /// <summary>
    /// Code of the release to keep to.
    /// </summary>
    [JsonDocumentation("Code of the release to keep to.", Example = "27.0.40", AvailableSince = "27.0")]
    [JsonProperty("ReleaseCode")]
    [System.Text.Json.Serialization.JsonPropertyName("ReleaseCode")]
    public string? ReleaseCode
    {
        get; set;
    }

    /// <summary>
    /// Line to keep to: major and minor version.
    /// </summary>
    [JsonDocumentation("Line to keep to: major and minor version.", Example = "26.1", AvailableSince = "27.0")]
    [JsonProperty("ReleaseLine")]
    [System.Text.Json.Serialization.JsonPropertyName("ReleaseLine")]
    public string? ReleaseLine
    {
        get; set;
    }

    /// <summary>
    /// Release state to keep to: PROD, BETA or DEPR.
    /// </summary>
    [JsonDocumentation("Release state to keep to: PROD, BETA or DEPR.", Example = "BETA", AvailableSince = "27.0")]
    [JsonProperty("ReleaseState")]
    [System.Text.Json.Serialization.JsonPropertyName("ReleaseState")]
    public string? ReleaseState
    {
        get; set;
    }

    /// <summary>
    /// Publication state to keep to.
    /// </summary>
    [JsonDocumentation("Publication state to keep to.", Example = "PUBLISHED", AvailableSince = "27.0")]
    [JsonProperty("PublicationState")]
    [System.Text.Json.Serialization.JsonPropertyName("PublicationState")]
    public string? PublicationState
    {
        get; set;
    }

    /// <summary>
    /// Minimum age in days of the release, counted from its registration.
    /// </summary>
    [JsonDocumentation("Minimum age in days of the release, counted from its registration.", Example = "365", AvailableSince = "27.0")]
    [JsonProperty("MinimumAgeDays")]
    [System.Text.Json.Serialization.JsonPropertyName("MinimumAgeDays")]
    public int? MinimumAgeDays
    {
        // A nullable int, so "no minimum" is null rather than zero. A zero is still passed on in
        // the query string.
        get; set;
    }

    /// <summary>
    /// Kind of object to keep to: FILE or IMAGE.
    /// </summary>
    [JsonDocumentation("Kind of object to keep to: FILE or IMAGE.", Example = "FILE", AvailableSince = "27.0")]
    [JsonProperty("ObjectKind")]
    [System.Text.Json.Serialization.JsonPropertyName("ObjectKind")]
    public string? ObjectKind
    {
        get; set;
    }

    /// <summary>
    /// The objects chosen one by one; empty selects everything the preset and filters select.
    /// </summary>
    [JsonDocumentation("The objects chosen one by one; empty selects everything the preset and filters select.", AvailableSince = "27.0")]
    [JsonProperty("ObjectUids")]
    [System.Text.Json.Serialization.JsonPropertyName("ObjectUids")]
    public List<Guid>? ObjectUids
    {
        // Null and an empty list both mean that no objects were chosen one by one. Duplicate
        // identifiers are not removed here.
        get; set;
    }

    /// <summary>
    /// Builds the query string from the preset and the filters only. ObjectUids is never written,
    /// so a selection narrowed to chosen objects gives the same string as the unnarrowed one.
    /// Parameters always come in the same fixed order, so equal selections give equal strings.
    /// There is no leading '?'; the caller adds it. When every value is null or empty, the result
    /// is an empty string. Example: Preset BETA_OF_PRODUCTION_LINES and ReleaseLine 26.1, with
    /// everything else empty, give "Preset=BETA_OF_PRODUCTION_LINES&amp;ReleaseLine=26.1".
    /// </summary>
    public string ToQueryString()
    {
        // 128 is only the starting capacity. A longer string grows the builder, so no value is cut
        // off.
        var builder = new StringBuilder(128);

        // The parameter names match the JSON property names, so a reader can map each parameter
        // back to the model one to one.
        AppendParameter(builder, "Preset", Preset);
        AppendParameter(builder, "DeliverableCode", DeliverableCode);
        AppendParameter(builder, "ReleaseCode", ReleaseCode);
        AppendParameter(builder, "ReleaseLine", ReleaseLine);
        AppendParameter(builder, "ReleaseState", ReleaseState);
        AppendParameter(builder, "PublicationState", PublicationState);
        // Formatted with the invariant culture so the number is plain digits in every culture,
        // with '-' as the sign when negative. Zero is written as "0" rather than skipped, because
        // only a null value is skipped. Example: 365 gives "MinimumAgeDays=365".
        AppendParameter(builder, "MinimumAgeDays", MinimumAgeDays.HasValue ? MinimumAgeDays.Value.ToString(CultureInfo.InvariantCulture) : null);
        AppendParameter(builder, "ObjectKind", ObjectKind);

        return builder.ToString();
    }

    /// <summary>
    /// Appends "name=value" for a value that is not null or empty, and appends nothing otherwise.
    /// An empty string is treated like null, so a filter that was cleared to "" does not show up as
    /// "Name=". The name is appended without encoding, so it must stay a plain ASCII constant like
    /// the ones passed in ToQueryString.
    /// </summary>
    private static void AppendParameter(StringBuilder builder, string name, string? value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            // A '&' is placed only between parameters, never before the first or after the last.
            // This works because nothing else writes to the builder before the first parameter.
            if (builder.Length > 0)
            {
                builder.Append('&');
            }

            builder.Append(name);
            builder.Append('=');
            // WebUtility.UrlEncode turns a space into '+' and escapes '&', '=' and other reserved
            // characters. A value that contains '&' or '=' therefore cannot split into extra
            // parameters. Example: "a&b c" becomes "a%26b+c".
            builder.Append(WebUtility.UrlEncode(value));
        }
    }

    /// <summary>
    /// Full name of the .NET type of this object,
    /// <see cref="Draritix.Cloud.Shared.Models.DownloadSelectionModel">
    /// DownloadSelectionModel
    /// </see>
    /// , which tells a reader what shape the JSON has.
    /// </summary>
    readonly string metadataType = typeof(DownloadSelectionModel).FullName;
}
