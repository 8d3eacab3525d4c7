using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
///   Application listed in Draritix marketplace.
/// </summary>
[JsonDocumentation( "An application listed in the Draritix marketplace: its branding, links, pricing, publication window and release history.", Title = "Application", AvailableSince = "20.0")]
public class ApplicationModel
{
  #region Public properties

  /// <summary>
  ///   Party identifier.
  ///   To LOCAL type, as PostgreSQL has no UNSIGNED.
  /// </summary>
  [JsonDocumentation( "Identifier of the party (organisation) that publishes this application.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("pty_id")]
  [JsonProperty("PartyId")]
  [JsonPropertyName("PartyId")]
  public long? PartyId { get; set; }

  /// <summary>
  ///   Name of the party the application is based at.
  /// </summary>
  [JsonDocumentation( "Name of the party (organisation) that publishes this application.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("pty_name")]
  [JsonProperty("PartyName")]
  [JsonPropertyName("PartyName")]
  public string? PartyName { get; set; }

  /// <summary>
  ///   Name of the application.
  /// </summary>
  [JsonDocumentation( "Name of this application.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("name")]
  [JsonProperty("Name")]
  [JsonPropertyName("Name")]
  public string? Name { get; set; }

  /// <summary>
  ///   Unique identifier of the application.
  /// </summary>
  [JsonDocumentation("Unique identifier of this application.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("uid")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid Uid { get; set; }

  /// <summary>
  ///   Unique identifier of the party database the service related to this application uses.
  /// </summary>
  [JsonDocumentation("Unique identifier of the party database backing this application.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("pde_uid")]
  [JsonProperty("ServiceDatabaseUid")]
  [JsonPropertyName("ServiceDatabaseUid")]
  public Guid? ServiceDatabaseUid { get; set; }

  /// <summary>
  ///   Code under which the application is listed and launched right at this portal.
  /// </summary>
  [JsonDocumentation( "Code of the application in the store and in its launch address /app/apps/{code}/open; empty keeps it out of the store.", Example = "stock-alert", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("store_code")]
  [JsonProperty("StoreCode")]
  [JsonPropertyName("StoreCode")]
  public string? StoreCode { get; set; }

  /// <summary>
  ///   Reviewer's comments on the submission; empty when nothing is said.
  /// </summary>
  [JsonDocumentation( "Answer of the reviewer of Draritix to the publisher.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("review_remarks")]
  [JsonProperty("ReviewRemarks")]
  [JsonPropertyName("ReviewRemarks")]
  public string? ReviewRemarks { get; set; }

  /// <summary>
  ///   Date of the latest review.
  /// </summary>
  [JsonDocumentation( "Moment in UTC of the latest review.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("date_review")]
  [JsonProperty("DateReview")]
  [JsonPropertyName("DateReview")]
  public DateTime? DateReview { get; set; }

  /// <summary>
  ///   Tagline of the application as shown in the store.
  /// </summary>
  [JsonDocumentation( "One line under the name on the store tile.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("tagline")]
  [JsonProperty("Tagline")]
  [JsonPropertyName("Tagline")]
  public string? Tagline { get; set; }

  /// <summary>
  ///   Unique identifier of the module the launch address of this application opens.
  /// </summary>
  [JsonDocumentation( "Unique identifier of the module the launch address opens.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("ame_uid_start")]
  [JsonProperty("StartModuleUid")]
  [JsonPropertyName("StartModuleUid")]
  public Guid? StartModuleUid { get; set; }

  /// <summary>
  ///   Unique identifier of the module run once for an installation when it is created.
  /// </summary>
  [JsonDocumentation( "Unique identifier of the module run once after an installation is created; empty for none.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("ame_uid_on_install")]
  [JsonProperty("OnInstallModuleUid")]
  [JsonPropertyName("OnInstallModuleUid")]
  public Guid? OnInstallModuleUid { get; set; }

  /// <summary>
  ///   Unique identifier of the module run each time an installation is opened, before the start module.
  /// </summary>
  [JsonDocumentation( "Unique identifier of the module run each time an installation is opened, before the start module; empty for none.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("ame_uid_on_startup")]
  [JsonProperty("OnStartupModuleUid")]
  [JsonPropertyName("OnStartupModuleUid")]
  public Guid? OnStartupModuleUid { get; set; }

  /// <summary>
  ///   Unique identifier of the module run once for an installation before it is removed.
  /// </summary>
  [JsonDocumentation( "Unique identifier of the module run once before an installation is removed; empty for none.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("ame_uid_on_removal")]
  [JsonProperty("OnRemovalModuleUid")]
  [JsonPropertyName("OnRemovalModuleUid")]
  public Guid? OnRemovalModuleUid { get; set; }

  /// <summary>
  ///   Accent colour of the detail page as a #RRGGBB value.
  /// </summary>
  [JsonDocumentation( "Brand colour of the detail page, as #RRGGBB.", Example = "#1B6AC9", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("accent_color")]
  [JsonProperty("AccentColor")]
  [JsonPropertyName("AccentColor")]
  public string? AccentColor { get; set; }

  /// <summary>
  ///   Data processing agreement of the publisher.
  /// </summary>
  [JsonDocumentation( "Data processing agreement of the publisher, shown before install.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("data_processing_agreement_url")]
  [JsonProperty("DataProcessingAgreementUrl")]
  [JsonPropertyName("DataProcessingAgreementUrl")]
  public string? DataProcessingAgreementUrl { get; set; }

  /// <summary>
  ///   Where the application database of an installation runs.
  /// </summary>
  [JsonDocumentation( "Where the app database runs, shown before install.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("data_location")]
  [JsonProperty("DataLocation")]
  [JsonPropertyName("DataLocation")]
  public string? DataLocation { get; set; }

  /// <summary>
  ///   What the application reads and writes in the user organisation.
  /// </summary>
  [JsonDocumentation( "What the application reads and writes in the data containers of the user organisation, shown on the consent of install.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("data_usage_description")]
  [JsonProperty("DataUsageDescription")]
  [JsonPropertyName("DataUsageDescription")]
  public string? DataUsageDescription { get; set; }

  /// <summary>
  ///   Position in the order of the store front; empty is not featured.
  /// </summary>
  [JsonDocumentation( "Order on the store front; empty is not featured. Set by Draritix staff only.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("featured_sorting_order")]
  [JsonProperty("FeaturedSortingOrder")]
  [JsonPropertyName("FeaturedSortingOrder")]
  public long? FeaturedSortingOrder { get; set; }

  /// <summary>
  ///   Unique identifier of the release installations run unless pinned to a version.
  /// </summary>
  [JsonDocumentation( "Unique identifier of the release installations run unless pinned; empty before the first release.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("ars_uid_current")]
  [JsonProperty("CurrentReleaseUid")]
  [JsonPropertyName("CurrentReleaseUid")]
  public Guid? CurrentReleaseUid { get; set; }

  /// <summary>
  ///   Whether this application is completely free to use.
  /// </summary>
  [JsonDocumentation( "Whether this application is completely free to use.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("free_flag")]
  [JsonProperty("Free")]
  [JsonPropertyName("Free")]
  public bool Free { get; set; }

  /// <summary>
  ///   Unique identifier of the uploaded logo file; empty when there is none.
  /// </summary>
  [JsonDocumentation( "Unique identifier of the uploaded file of the logo of this application, in cs_application_files; empty when there is none. Replaces LogoSvgUrl; read only, a file is changed through the files of the application.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("afl_uid_logo")]
  [JsonProperty("LogoAssetUid")]
  [JsonPropertyName("LogoAssetUid")]
  public Guid? LogoAssetUid { get; set; }

  /// <summary>
  ///   Version (hash prefix) of the logo file, which ends its address.
  /// </summary>
  [JsonDocumentation( "Start of the SHA-256 of the file of the logo, the version in its address; empty when there is none.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("afl_version_logo")]
  [JsonProperty("LogoAssetVersion")]
  [JsonPropertyName("LogoAssetVersion")]
  public string? LogoAssetVersion { get; set; }

  /// <summary>
  ///   Unique identifier of the uploaded small icon file; empty when there is none.
  /// </summary>
  [JsonDocumentation( "Unique identifier of the uploaded file of the small icon of this application, in cs_application_files; empty when there is none. Replaces IconSvgUrl; read only, a file is changed through the files of the application.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("afl_uid_icon")]
  [JsonProperty("IconAssetUid")]
  [JsonPropertyName("IconAssetUid")]
  public Guid? IconAssetUid { get; set; }

  /// <summary>
  ///   Version (hash prefix) of the icon file, which ends its address.
  /// </summary>
  [JsonDocumentation( "Start of the SHA-256 of the file of the small icon, the version in its address; empty when there is none.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("afl_version_icon")]
  [JsonProperty("IconAssetVersion")]
  [JsonPropertyName("IconAssetVersion")]
  public string? IconAssetVersion { get; set; }

  /// <summary>
  ///   Unique identifier of the uploaded banner file; empty when there is none.
  /// </summary>
  [JsonDocumentation( "Unique identifier of the uploaded file of the horizontal banner of this application, in cs_application_files; empty when there is none. Replaces BannerSvgUrl; read only, a file is changed through the files of the application.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("afl_uid_banner")]
  [JsonProperty("BannerAssetUid")]
  [JsonPropertyName("BannerAssetUid")]
  public Guid? BannerAssetUid { get; set; }

  /// <summary>
  ///   Version (hash prefix) of the banner file, which ends its address.
  /// </summary>
  [JsonDocumentation( "Start of the SHA-256 of the file of the horizontal banner, the version in its address; empty when there is none.", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("afl_version_banner")]
  [JsonProperty("BannerAssetVersion")]
  [JsonPropertyName("BannerAssetVersion")]
  public string? BannerAssetVersion { get; set; }

  /// <summary>
  ///   URL of the manual of this application.
  /// </summary>
  [JsonDocumentation( "URL of the manual of this application.", Format = "uri", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("manual_url")]
  [JsonProperty("ManualUrl")]
  [JsonPropertyName("ManualUrl")]
  public string? ManualUrl { get; set; }

  /// <summary>
  ///   Website of this application.
  /// </summary>
  [JsonDocumentation( "Website of this application.", Format = "uri", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("website_url")]
  [JsonProperty("WebsiteUrl")]
  [JsonPropertyName("WebsiteUrl")]
  public string? WebsiteUrl { get; set; }

  /// <summary>
  ///   URL of the YouTube website with things like the channel, playlist or a video with this application.
  /// </summary>
  [JsonDocumentation( "URL of the YouTube channel, playlist or video of this application.", Format = "uri", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("youtube_url")]
  [JsonProperty("YouTubeUrl")]
  [JsonPropertyName("YouTubeUrl")]
  public string? YouTubeUrl { get; set; }

  /// <summary>
  ///   Support website of this application.
  /// </summary>
  [JsonDocumentation( "URL of the support page of this application.", Format = "uri", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("support_url")]
  [JsonProperty("SupportUrl")]
  [JsonPropertyName("SupportUrl")]
  public string? SupportUrl { get; set; }

  /// <summary>
  ///   URL of the support knowledgebase website of this application.
  /// </summary>
  [JsonDocumentation( "URL of the knowledge base of this application.", Format = "uri", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("knowledge_base_url")]
  [JsonProperty("KnowledgeBaseUrl")]
  [JsonPropertyName("KnowledgeBaseUrl")]
  public string? KnowledgeBaseUrl { get; set; }

  /// <summary>
  ///   URL of the terms and service website of this application.
  /// </summary>
  [JsonDocumentation( "URL of the terms of service of this application.", Format = "uri", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("tos_url")]
  [JsonProperty("TosUrl")]
  [JsonPropertyName("TosUrl")]
  public string? TosUrl { get; set; }

  /// <summary>
  ///   URL of the privacy documents of this application.
  /// </summary>
  [JsonDocumentation( "URL of the privacy policy of this application.", Format = "uri", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("privacy_policy_url")]
  [JsonProperty("PrivacyPolicyUrl")]
  [JsonPropertyName("PrivacyPolicyUrl")]
  public string? PrivacyPolicyUrl { get; set; }

  /// <summary>
  ///   Requirements for running this application.
  /// </summary>
  [JsonDocumentation( "Requirements that must be fulfilled to run this application.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("requirements")]
  [JsonProperty("Requirements")]
  [JsonPropertyName("Requirements")]
  public string? Requirements { get; set; }

  /// <summary>
  ///   Release notes of this application.
  /// </summary>
  [JsonDocumentation( "Release notes of this application, including release numbers and dates.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("release_notes")]
  [JsonProperty("ReleaseNotes")]
  [JsonPropertyName("ReleaseNotes")]
  public string? ReleaseNotes { get; set; }

  /// <summary>
  ///   Pricing model of this application.
  /// </summary>
  [JsonDocumentation( "Pricing model of this application.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("pricing_model")]
  [JsonProperty("PricingModel")]
  [JsonPropertyName("PricingModel")]
  public string? PricingModel { get; set; }

  /// <summary>
  ///   Current release of this application.
  /// </summary>
  [JsonDocumentation( "Number or label of the current release of this application.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("current_release")]
  [JsonProperty("CurrentRelease")]
  [JsonPropertyName("CurrentRelease")]
  public string? CurrentRelease { get; set; }

  /// <summary>
  ///   Phone number for support of this application.
  /// </summary>
  [JsonDocumentation( "Phone number for support of this application.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("support_phone")]
  [JsonProperty("SupportPhone")]
  [JsonPropertyName("SupportPhone")]
  public string? SupportPhone { get; set; }

  /// <summary>
  ///   Email address for support of this application.
  /// </summary>
  [JsonDocumentation( "Email address for support of this application.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("support_email_address")]
  [JsonProperty("SupportEmailAddress")]
  [JsonPropertyName("SupportEmailAddress")]
  public string? SupportEmailAddress { get; set; }

  /// <summary>
  ///   Initial release of this application.
  /// </summary>
  [JsonDocumentation( "Moment the initial release of this application was made available.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_initial_release")]
  [JsonProperty("DateInitialRelease")]
  [JsonPropertyName("DateInitialRelease")]
  public DateTime? DateInitialRelease { get; set; }

  /// <summary>
  ///   Last release of this application.
  /// </summary>
  [JsonDocumentation( "Moment the last release of this application was made available.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_last_release")]
  [JsonProperty("DateLastRelease")]
  [JsonPropertyName("DateLastRelease")]
  public DateTime? DateLastRelease { get; set; }

  /// <summary>
  ///   Date from when the application is visible.
  /// </summary>
  [JsonDocumentation( "Moment from which this application is visible and usable to users outside its publishing organisation, once published.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_publication_start")]
  [JsonProperty("DatePublicationStart")]
  [JsonPropertyName("DatePublicationStart")]
  public DateTime? DatePublicationStart { get; set; }

  /// <summary>
  ///   Date until when the application is visible.
  /// </summary>
  [JsonDocumentation( "Moment until which this application is visible and usable to users outside its publishing organisation, once published.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_publication_end")]
  [JsonProperty("DatePublicationEnd")]
  [JsonPropertyName("DatePublicationEnd")]
  public DateTime? DatePublicationEnd { get; set; }

  /// <summary>
  ///   Date of creation.
  /// </summary>
  [JsonDocumentation( "Moment (UTC) this application was created.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_created")]
  [JsonProperty("DateCreatedUtc")]
  [JsonPropertyName("DateCreatedUtc")]
  public DateTime? DateCreatedUtc { get; set; }

  /// <summary>
  ///   Date of last modification.
  /// </summary>
  [JsonDocumentation( "Moment (UTC) this application was last modified.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_modified")]
  [JsonProperty("DateModifiedUtc")]
  [JsonPropertyName("DateModifiedUtc")]
  public DateTime? DateModifiedUtc { get; set; }

  /// <summary>
  ///   Code.
  /// </summary>
  [JsonDocumentation( "Code of this application.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("code")]
  [JsonProperty("Code")]
  [JsonPropertyName("Code")]
  public string? Code { get; set; }

  /// <summary>
  ///   Prefix in for instance message codes.
  /// </summary>
  [JsonDocumentation( "Prefix of this application, such as used in its message codes.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("prefix")]
  [JsonProperty("Prefix")]
  [JsonPropertyName("Prefix")]
  public string? Prefix { get; set; }

  /// <summary>
  ///   Description
  /// </summary>
  [JsonDocumentation( "Description of this application.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("description")]
  [JsonProperty("Description")]
  [JsonPropertyName("Description")]
  public string? Description { get; set; }

  /// <summary>
  ///   Copyright statement.
  /// </summary>
  [JsonDocumentation( "Copyright notice of this application.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("copyright")]
  [JsonProperty("Copyright")]
  [JsonPropertyName("Copyright")]
  public string? Copyright { get; set; }

  /// <summary>
  ///   Documentation describing the application.
  /// </summary>
  [JsonDocumentation( "Documentation of this application.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("documentation")]
  [JsonProperty("Documentation")]
  [JsonPropertyName("Documentation")]
  public string? Documentation { get; set; }

  /// <summary>
  ///   SQL executed each time an Application is Started.
  /// </summary>
  [JsonDocumentation( "SQL statement executed when this application starts up.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("startup_sql")]
  [JsonProperty("StartUpSql")]
  [JsonPropertyName("StartUpSql")]
  public string? StartUpSql { get; set; }

  /// <summary>
  ///   Extra SQL to be executed when Started under a Managed Identity.
  /// </summary>
  [JsonDocumentation( "SQL statement executed when this application starts up under a managed identity.", AvailableSince = "24.0")]
  [ObtaRelbaseColumnName("managed_startup_sql")]
  [JsonProperty("ManagedStartUpSql")]
  [JsonPropertyName("ManagedStartUpSql")]
  public string? ManagedStartUpSql { get; set; }

  /// <summary>
  ///   Extra SQL to be executed when Started while logged on as someone with Draritix Staff role.
  /// </summary>
  [JsonDocumentation( "SQL statement executed when this application starts up under an Draritix staff identity.", AvailableSince = "24.0")]
  [ObtaRelbaseColumnName("staff_startup_sql")]
  [JsonProperty("StaffStartUpSql")]
  [JsonPropertyName("StaffStartUpSql")]
  public string? StaffStartUpSql { get; set; }

  /// <summary>
  ///   Name of the Model Class.
  /// </summary>
  [JsonDocumentation( "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.ApplicationModel", AvailableSince = "24.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof( ApplicationModel ).FullName!;

  /// <summary>
  ///   Who sees the application in the store: PRIVATE, CUSTOMERS or PUBLIC.
  /// </summary>
  [JsonDocumentation( "Who sees the application in the store: PRIVATE (its own organisation), CUSTOMERS (also the customers of the publisher as dealer) or PUBLIC (everyone, after review by Draritix).", Example = "PRIVATE", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("visibility")]
  [JsonProperty("Visibility")]
  [JsonPropertyName("Visibility")]
  public string Visibility { get; set; } = "PRIVATE";

  /// <summary>
  ///   Review by Draritix of a PUBLIC application: NONE, SUBMITTED, APPROVED or REJECTED.
  /// </summary>
  [JsonDocumentation( "Review by Draritix of a PUBLIC application: NONE, SUBMITTED, APPROVED or REJECTED.", Example = "NONE", AvailableSince = "27.1")]
  [ObtaRelbaseColumnName("review_state")]
  [JsonProperty("ReviewState")]
  [JsonPropertyName("ReviewState")]
  public string ReviewState { get; set; } = "NONE";

  #endregion
}
