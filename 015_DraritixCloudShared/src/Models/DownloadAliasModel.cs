using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Short link to a download, resolving to a file of a deliverable or to an external address.
/// </summary>
[JsonDocumentation("A short link of the form /download/<slug> and the file of a deliverable or the external address it resolves to.",
  Title = "Download Alias",
  AvailableSince = "27.0"
  )]
public class DownloadAliasModel
{
  /// <summary>
  /// Maximum length of a target address outside Draritix Cloud.
  /// </summary>
  public const int MAXIMUM_TARGET_URL_LENGTH = 1000;

  /// <summary>
  /// Get-only with an initializer: always the full type name, and never read back from input.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadAliasModel, which tells a reader what shape the JSON has.",
    Example = "Draritix.Cloud.Shared.Models.DownloadAliasModel",
    AvailableSince = "27.0"
  )]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(DownloadAliasModel).FullName;

  /// <summary>
  /// Unique identifier.
  /// </summary>
  [JsonDocumentation("Unique identifier of the short link; empty for a new one.",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("uid")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid? Uid { get; set; }

  /// <summary>
  /// Short name in the URL: 1 to 250 lowercase letters, digits, dots and hyphens.
  /// </summary>
  [JsonDocumentation("Short name in the URL: 1 to 250 lowercase letters, digits, dots and hyphens.",
    Example = "draritix-query-tool",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("slug")]
  [JsonProperty("Slug")]
  [JsonPropertyName("Slug")]
  public string Slug { get; set; }

  /// <summary>
  /// Unique identifier of the deliverable.
  /// </summary>
  [JsonDocumentation("Unique identifier of the deliverable the short link resolves to; on a change, either this or the deliverable code is given. Empty for a short link to an external address.",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("dle_uid")]
  [JsonProperty("DeliverableUid")]
  [JsonPropertyName("DeliverableUid")]
  public Guid? DeliverableUid { get; set; }

  /// <summary>
  /// Code of the deliverable.
  /// </summary>
  [JsonDocumentation("Code of the deliverable the short link resolves to.",
    Example = "draritix-query-tool",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("deliverable_code")]
  [JsonProperty("DeliverableCode")]
  [JsonPropertyName("DeliverableCode")]
  public string DeliverableCode { get; set; }

  /// <summary>
  /// Name of the product.
  /// </summary>
  [JsonDocumentation("Name of the product the short link resolves to.",
    Example = "Draritix Query Tool",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("product_name")]
  [JsonProperty("ProductName")]
  [JsonPropertyName("ProductName")]
  public string ProductName { get; set; }

  /// <summary>
  /// Operating system.
  /// </summary>
  [JsonDocumentation("Operating system of the file; empty for a short link to an external address.",
    Example = "win",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("os")]
  [JsonProperty("Os")]
  [JsonPropertyName("Os")]
  public string Os { get; set; }

  /// <summary>
  /// Architecture.
  /// </summary>
  [JsonDocumentation("Processor architecture of the file; empty for a short link to an external address.",
    Example = "x64",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("architecture")]
  [JsonProperty("Architecture")]
  [JsonPropertyName("Architecture")]
  public string Architecture { get; set; }

  /// <summary>
  /// Which release the short link resolves to.
  /// </summary>
  [JsonDocumentation("Which release the short link resolves to: LATEST_PROD, LATEST_BETA or FIXED; EXTERNAL for a short link to an external address.",
    Example = Draritix.Cloud.Shared.Models.DownloadConstants.RELEASE_SELECTION_LATEST_PRODUCTION,
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("release_selection")]
  [JsonProperty("ReleaseSelection")]
  [JsonPropertyName("ReleaseSelection")]
  public string ReleaseSelection { get; set; }

  /// <summary>
  /// Release used when the selection is FIXED.
  /// </summary>
  [JsonDocumentation("Release used when the release selection is FIXED.",
    Example = "27.0.40",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("fixed_release_code")]
  [JsonProperty("FixedReleaseCode")]
  [JsonPropertyName("FixedReleaseCode")]
  public string FixedReleaseCode { get; set; }

  /// <summary>
  /// Active flag.
  /// </summary>
  [JsonDocumentation("Whether the short link resolves; an inactive one answers with the downloads page of the product.",
    Example = "true",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("active_flag")]
  [JsonProperty("ActiveFlag")]
  [JsonPropertyName("ActiveFlag")]
  public bool? ActiveFlag { get; set; }

  /// <summary>
  /// Address outside Draritix Cloud to redirect to with status 302.
  /// </summary>
  [JsonDocumentation("Address outside Draritix Cloud, http or https only, to which the short link redirects with status 302; empty for a short link to a file of a deliverable.",
    Example = "https://downloads.example/any/remote-support-windows.exe",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("target_url")]
  [JsonProperty("TargetUrl")]
  [JsonPropertyName("TargetUrl")]
  public string TargetUrl { get; set; }

  /// <summary>
  /// Moment created.
  /// </summary>
  [JsonDocumentation("Moment in UTC the short link was created.",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("date_created")]
  [JsonProperty("DateCreatedUtc")]
  [JsonPropertyName("DateCreatedUtc")]
  public DateTime? DateCreatedUtc { get; set; }

  /// <summary>
  /// Who created it.
  /// </summary>
  [JsonDocumentation("User that created the short link.",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("created_by")]
  [JsonProperty("CreatedBy")]
  [JsonPropertyName("CreatedBy")]
  public string CreatedBy { get; set; }

  /// <summary>
  /// Moment modified.
  /// </summary>
  [JsonDocumentation("Moment in UTC the short link was last changed.",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("date_modified")]
  [JsonProperty("DateModifiedUtc")]
  [JsonPropertyName("DateModifiedUtc")]
  public DateTime? DateModifiedUtc { get; set; }

  /// <summary>
  /// Who modified it.
  /// </summary>
  [JsonDocumentation("User that last changed the short link.",
    AvailableSince = "27.0"
  )]
  [ObtaRelbaseColumnName("modified_by")]
  [JsonProperty("ModifiedBy")]
  [JsonPropertyName("ModifiedBy")]
  public string ModifiedBy { get; set; }

  /// <summary>
  /// Whether a target address is a valid one to which a short link may redirect: http or https with a host and without user information.
  /// </summary>
  public static bool IsValidTargetUrl(string targetUrl)
  {
    // Rejects null, blank, over 1000 characters, and any address with leading or trailing white
    // space; Trim would otherwise hide spaces that TryCreate tolerates.
    if (string.IsNullOrWhiteSpace(targetUrl) ||
        targetUrl.Length > MAXIMUM_TARGET_URL_LENGTH ||
        targetUrl.Trim().Length != targetUrl.Length)
    {
      // Length is checked before parsing so that an overlong string never reaches Uri.
      return false;
    }

    // A relative address such as "/any/file.exe" fails here, because only absolute addresses may
    // be redirected to.
    if (!Uri.TryCreate(targetUrl, UriKind.Absolute, out Uri uri))
    {
      return false;
    }

    return (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp)
           && !string.IsNullOrEmpty(uri.Host)
           && string.IsNullOrEmpty(uri.UserInfo);
  }
}

/// <summary>
/// What a short link resolves to.
/// </summary>
[JsonDocumentation("What a short link resolves to: a file, a release no longer downloadable with the recommended one, an external address, or nothing.",
  Title = "Download Resolution",
  AvailableSince = "27.0"
  )]
public class DownloadResolutionModel
{
  /// <summary>
  /// Get-only with an initializer: always the full type name, and never read back from input.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadResolutionModel, which tells a reader what shape the JSON has.",
    Example = "Draritix.Cloud.Shared.Models.DownloadResolutionModel",
    AvailableSince = "27.0"
  )]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(DownloadResolutionModel).FullName;

  /// <summary>
  /// Outcome of the resolution.
  /// </summary>
  [JsonDocumentation("Outcome: FILE to serve the file, REMOVED to answer 410 with the recommended release, EXTERNAL to answer 302 to the target address, NOT_FOUND to answer 404 with the downloads page.",
    Example = Draritix.Cloud.Shared.Models.DownloadConstants.RESOLUTION_KIND_FILE,
    AvailableSince = "27.0"
  )]
  [JsonProperty("Kind")]
  [JsonPropertyName("Kind")]
  public string Kind { get; set; }

  /// <summary>
  /// Slug that was resolved.
  /// </summary>
  [JsonDocumentation("The slug that was resolved.",
    Example = "draritix-query-tool",
    AvailableSince = "27.0"
  )]
  [JsonProperty("Slug")]
  [JsonPropertyName("Slug")]
  public string Slug { get; set; }

  /// <summary>
  /// Release asked for in the URL when the short link asks for one.
  /// </summary>
  [JsonDocumentation("Release asked for in the URL; empty when the short link chose the release.",
    Example = "27.0.40",
    AvailableSince = "27.0"
  )]
  [JsonProperty("RequestedReleaseCode")]
  [JsonPropertyName("RequestedReleaseCode")]
  public string RequestedReleaseCode { get; set; }

  /// <summary>
  /// Code of the deliverable of the short link.
  /// </summary>
  [JsonDocumentation("Code of the deliverable of the short link, for the link to the releases of the product; empty for an unknown slug.",
    Example = "draritix-query-tool",
    AvailableSince = "27.0"
  )]
  [JsonProperty("DeliverableCode")]
  [JsonPropertyName("DeliverableCode")]
  public string DeliverableCode { get; set; }

  /// <summary>
  /// The file to serve, when the outcome is FILE.
  /// </summary>
  [JsonDocumentation("The file to serve, when the outcome is FILE.",
    AvailableSince = "27.0"
  )]
  [JsonProperty("File")]
  [JsonPropertyName("File")]
  public DownloadFileModel File { get; set; }

  /// <summary>
  /// The file of the recommended version, when the outcome is REMOVED.
  /// </summary>
  [JsonDocumentation("The file of the recommended production release of the same platform, when the outcome is REMOVED and one exists.",
    AvailableSince = "27.0"
  )]
  [JsonProperty("Recommended")]
  [JsonPropertyName("Recommended")]
  public DownloadFileModel Recommended { get; set; }

  /// <summary>
  /// Address to redirect to when the outcome is EXTERNAL.
  /// </summary>
  [JsonDocumentation("Address outside Draritix Cloud to redirect to with status 302, when the outcome is EXTERNAL.",
    Example = "https://downloads.example/any/remote-support-windows.exe",
    AvailableSince = "27.0"
  )]
  [JsonProperty("TargetUrl")]
  [JsonPropertyName("TargetUrl")]
  public string TargetUrl { get; set; }
}
