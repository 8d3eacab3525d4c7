using System;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
///   One published file of a release of an Draritix product, as listed on the public downloads pages.
/// </summary>
[JsonDocumentation("One published file of a release of an Draritix product, as listed on the public downloads pages.", Title="Download File", AvailableSince="27.0")]  
public class DownloadFileModel
{
  /// <summary>
  ///   Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadFileModel, which tells a reader what shape the JSON has. 
  /// </summary>
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadFileModel, which tells a reader what shape the JSON has.", Example="Draritix.Cloud.Shared.Models.DownloadFileModel", AvailableSince="27.0")]  
  public string MetadataType { get; } = typeof(DownloadFileModel).FullName;

  /// <summary>
  ///   Unique identifier of the file in the register of releases.
  /// </summary>
  [JsonProperty("FileUid")]
  [JsonPropertyName("FileUid")]
  [JsonDocumentation("Unique identifier of the file in the register of releases.", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("dre_uid")] 
  public Guid? FileUid { get; set; }

  /// <summary>
  ///   Unique identifier of the deliverable the file belongs to.
  /// </summary>
  [JsonProperty("DeliverableUid")]
  [JsonPropertyName("DeliverableUid")]
  [JsonDocumentation("Unique identifier of the deliverable the file belongs to.", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("dle_uid")] 
  public Guid? DeliverableUid { get; set; }

  /// <summary>
  ///   Code of the deliverable.
  /// </summary>
  [JsonProperty("DeliverableCode")]
  [JsonPropertyName("DeliverableCode")]
  [JsonDocumentation("Code of the deliverable.", Example="draritix-query-tool", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("deliverable_code")] 
  public string DeliverableCode { get; set; }

  /// <summary>
  ///   Name of the product as shown to users.
  /// </summary>
  [JsonProperty("ProductName")]
  [JsonPropertyName("ProductName")]
  [JsonDocumentation("Name of the product as shown to users.", Example="Draritix Query Tool", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("product_name")] 
  public string ProductName { get; set; }

  /// <summary>
  ///   Code of the group under which the product is listed; its label is the translation fenladex_cloud_dl_group_&lt;code&gt;.
  /// </summary>
  [JsonProperty("DownloadsGroupCode")]
  [JsonPropertyName("DownloadsGroupCode")]
  [JsonDocumentation("Code of the group under which the product is listed; its label is the translation fenladex_cloud_dl_group_<code>.", Example="DESKTOP", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("downloads_group_code")] 
  public string DownloadsGroupCode { get; set; }

  /// <summary>
  ///   Position of the product within its group.
  /// </summary>
  [JsonProperty("DownloadsSortOrder")]
  [JsonPropertyName("DownloadsSortOrder")]
  [JsonDocumentation("Position of the product within its group.", Example="10", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("downloads_sort_order")] 
  public int? DownloadsSortOrder { get; set; }

  /// <summary>
  ///   Code of the release; a beta carries its state as suffix.
  /// </summary>
  [JsonProperty("ReleaseCode")]
  [JsonPropertyName("ReleaseCode")]
  [JsonDocumentation("Code of the release; a beta carries its state as suffix.", Example="27.0.101", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("release_code")] 
  public string ReleaseCode { get; set; }

  /// <summary>
  ///   State of the release: PROD for production, BETA for a test version or DEPR for one no longer supported.
  /// </summary>
  [JsonProperty("ReleaseState")]
  [JsonPropertyName("ReleaseState")]
  [JsonDocumentation("State of the release: PROD for production, BETA for a test version or DEPR for one no longer supported.", Example="PROD", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("release_state")] 
  public string ReleaseState { get; set; }

  /// <summary>
  ///   Major version of the release.
  /// </summary>
  [JsonProperty("MajorVersion")]
  [JsonPropertyName("MajorVersion")]
  [JsonDocumentation("Major version of the release.", Example="27", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("major_version")] 
  public int? MajorVersion { get; set; }

  /// <summary>
  ///   Minor version of the release.
  /// </summary>
  [JsonProperty("MinorVersion")]
  [JsonPropertyName("MinorVersion")]
  [JsonDocumentation("Minor version of the release.", Example="0", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("minor_version")] 
  public int? MinorVersion { get; set; }

  /// <summary>
  ///   Patch version of the release.
  /// </summary>
  [JsonProperty("PatchVersion")]
  [JsonPropertyName("PatchVersion")]
  [JsonDocumentation("Patch version of the release.", Example="101", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("patch_version")] 
  public int? PatchVersion { get; set; }

  /// <summary>
  ///   Moment in UTC at which the build registered the release.
  /// </summary>
  [JsonProperty("ReleaseDateRegisteredUtc")]
  [JsonPropertyName("ReleaseDateRegisteredUtc")]
  [JsonDocumentation("Moment in UTC at which the build registered the release.", Example="2026-11-17T18:00:00Z", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("release_date_registered")] 
  public DateTime? ReleaseDateRegisteredUtc { get; set; }

  /// <summary>
  ///   Operating system of the file.
  /// </summary>
  [JsonProperty("Os")]
  [JsonPropertyName("Os")]
  [JsonDocumentation("Operating system of the file.", Example="win", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("os")] 
  public string Os { get; set; }

  /// <summary>
  ///   Processor architecture of the file.
  /// </summary>
  [JsonProperty("Architecture")]
  [JsonPropertyName("Architecture")]
  [JsonDocumentation("Processor architecture of the file.", Example="x64", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("architecture")] 
  public string Architecture { get; set; }

  /// <summary>
  ///   Target framework of the file; empty for an MSI.
  /// </summary>
  [JsonProperty("TargetFramework")]
  [JsonPropertyName("TargetFramework")]
  [JsonDocumentation("Target framework of the file; empty for an MSI.", Example="net10.0", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("target_framework")] 
  public string TargetFramework { get; set; }

  /// <summary>
  ///   Format of the file: zip or msi.
  /// </summary>
  [JsonProperty("PackageFormat")]
  [JsonPropertyName("PackageFormat")]
  [JsonDocumentation("Format of the file: zip or msi.", Example="msi", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("package_format")] 
  public string PackageFormat { get; set; }

  /// <summary>
  ///   File name under which the file is saved.
  /// </summary>
  [JsonProperty("Filename")]
  [JsonPropertyName("Filename")]
  [JsonDocumentation("File name under which the file is saved.", Example="Draritix Query Tool-win-x64-27.0.101.msi", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("filename")] 
  public string Filename { get; set; }

  /// <summary>
  ///   Bucket on Scaleway Object Storage that holds the file; for the serving node only, never shown to a visitor.
  /// </summary>
  [JsonProperty("StorageBucketName")]
  [JsonPropertyName("StorageBucketName")]
  [JsonDocumentation("Bucket on Scaleway Object Storage that holds the file; for the serving node only, never shown to a visitor.", Example="downloads.example", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("storage_bucket_name")] 
  public string StorageBucketName { get; set; }

  /// <summary>
  ///   Key of the object in that bucket; for the serving node only, never shown to a visitor.
  /// </summary>
  [JsonProperty("StorageObjectKey")]
  [JsonPropertyName("StorageObjectKey")]
  [JsonDocumentation("Key of the object in that bucket; for the serving node only, never shown to a visitor.", Example="release/27.0.101/Draritix Query Tool-win-x64-27.0.101.msi", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("storage_object_key")] 
  public string StorageObjectKey { get; set; }

  /// <summary>
  ///   Public URL of the file in Draritix Cloud.
  /// </summary>
  [JsonProperty("DownloadUrl")]
  [JsonPropertyName("DownloadUrl")]
  [JsonDocumentation("Public URL of the file in Draritix Cloud.", Example="https://portal.example/download/draritix-query-tool/27.0.101", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("download_url")] 
  public string DownloadUrl { get; set; }

  /// <summary>
  ///   Size of the file in bytes.
  /// </summary>
  [JsonProperty("FileSizeBytes")]
  [JsonPropertyName("FileSizeBytes")]
  [JsonDocumentation("Size of the file in bytes.", Example="83886080", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("file_size_bytes")] 
  public long? FileSizeBytes { get; set; }

  /// <summary>
  ///   SHA-256 hash of the file in lower-case hexadecimal; also the ETag of a download.
  /// </summary>
  [JsonProperty("Sha256Hash")]
  [JsonPropertyName("Sha256Hash")]
  [JsonDocumentation("SHA-256 hash of the file in lower-case hexadecimal; also the ETag of a download.", Example="9f86d081884c7d659a2feaa0c55ad015a3bf4f1b2b0b822cd15d6c15b0f00a08", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("sha256_hash")] 
  public string Sha256Hash { get; set; }

  /// <summary>
  ///   Moment in UTC at which the upload was confirmed.
  /// </summary>
  [JsonProperty("DatePublishedUtc")]
  [JsonPropertyName("DatePublishedUtc")]
  [JsonDocumentation("Moment in UTC at which the upload was confirmed.", Example="2026-11-17T18:00:00Z", AvailableSince="27.0")]  
  [ObtaRelbaseColumnName("date_published")] 
  public DateTime? DatePublishedUtc { get; set; }
}
