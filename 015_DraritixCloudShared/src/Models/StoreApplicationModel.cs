using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// An application as the app store lists it for a user.
/// </summary>
/// <since>27.1</since>
[JsonDocumentation("An application as the app store lists it for a user.", Title = "Store application", AvailableSince = "27.1")]
public class StoreApplicationModel
{
    /// <summary>
    /// Unique identifier of the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique identifier of the application.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("uid")]
    [JsonPropertyName("Uid")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Code of the application in the store and in its launch address.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Code of the application in the store and in its launch address.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("store_code")]
    [JsonPropertyName("StoreCode")]
    public string StoreCode { get; set; }

    /// <summary>
    /// Name of the application, in the language of the user when the publisher translated it.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Name of the application, in the language of the user when the publisher translated it.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("name")]
    [JsonPropertyName("Name")]
    public string Name { get; set; }

    /// <summary>
    /// One line under the name on the store tile.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("One line under the name on the store tile.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("tagline")]
    [JsonPropertyName("Tagline")]
    public string Tagline { get; set; }

    /// <summary>
    /// Description of the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Description of the application.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("description")]
    [JsonPropertyName("Description")]
    public string Description { get; set; }

    /// <summary>
    /// Unique identifier of the uploaded file of the icon on the store tile; empty when there is none.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique identifier of the uploaded file of the icon on the store tile; empty when there is none.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("afl_uid_icon")]
    [JsonPropertyName("IconAssetUid")]
    public Guid? IconAssetUid { get; set; }

    /// <summary>
    /// Start of the SHA-256 of the file of the small icon, the version in its address; empty when there is none.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Start of the SHA-256 of the file of the small icon, the version in its address; empty when there is none.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("afl_version_icon")]
    [JsonPropertyName("IconAssetVersion")]
    public string IconAssetVersion { get; set; }

    /// <summary>
    /// Unique identifier of the uploaded file of the logo of the application; empty when there is none.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique identifier of the uploaded file of the logo of the application; empty when there is none.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("afl_uid_logo")]
    [JsonPropertyName("LogoAssetUid")]
    public Guid? LogoAssetUid { get; set; }

    /// <summary>
    /// Start of the SHA-256 of the file of the logo, the version in its address; empty when there is none.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Start of the SHA-256 of the file of the logo, the version in its address; empty when there is none.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("afl_version_logo")]
    [JsonPropertyName("LogoAssetVersion")]
    public string LogoAssetVersion { get; set; }

    /// <summary>
    /// Unique identifier of the uploaded file of the banner of the detail page; empty when there is none.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique identifier of the uploaded file of the banner of the detail page; empty when there is none.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("afl_uid_banner")]
    [JsonPropertyName("BannerAssetUid")]
    public Guid? BannerAssetUid { get; set; }

    /// <summary>
    /// Start of the SHA-256 of the file of the horizontal banner, the version in its address; empty when there is none.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Start of the SHA-256 of the file of the horizontal banner, the version in its address; empty when there is none.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("afl_version_banner")]
    [JsonPropertyName("BannerAssetVersion")]
    public string BannerAssetVersion { get; set; }

    /// <summary>
    /// Brand colour of the tile and the detail page, as #RRGGBB.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Brand colour of the tile and the detail page, as #RRGGBB.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("accent_color")]
    [JsonPropertyName("AccentColor")]
    public string AccentColor { get; set; }

    /// <summary>
    /// PRIVATE, CUSTOMERS or PUBLIC.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("PRIVATE, CUSTOMERS or PUBLIC.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("visibility")]
    [JsonPropertyName("Visibility")]
    public string Visibility { get; set; }

    /// <summary>
    /// Review by Draritix: NONE, SUBMITTED, APPROVED or REJECTED.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Review by Draritix: NONE, SUBMITTED, APPROVED or REJECTED.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("review_state")]
    [JsonPropertyName("ReviewState")]
    public string ReviewState { get; set; }

    /// <summary>
    /// Whether the application is free to use.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Whether the application is free to use.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("free_flag")]
    [JsonPropertyName("Free")]
    public bool Free { get; set; }

    /// <summary>
    /// Price text; publisher and user organisation settle between themselves.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Price text; publisher and user organisation settle between themselves.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("pricing_model")]
    [JsonPropertyName("PricingModel")]
    public string PricingModel { get; set; }

    /// <summary>
    /// Website of the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Website of the application.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("website_url")]
    [JsonPropertyName("WebsiteUrl")]
    public string WebsiteUrl { get; set; }

    /// <summary>
    /// Manual of the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Manual of the application.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("manual_url")]
    [JsonPropertyName("ManualUrl")]
    public string ManualUrl { get; set; }

    /// <summary>
    /// Support website of the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Support website of the application.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("support_url")]
    [JsonPropertyName("SupportUrl")]
    public string SupportUrl { get; set; }

    /// <summary>
    /// E-mail address for support.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("E-mail address for support.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("support_email_address")]
    [JsonPropertyName("SupportEmailAddress")]
    public string SupportEmailAddress { get; set; }

    /// <summary>
    /// Privacy policy of the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Privacy policy of the application.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("privacy_policy_url")]
    [JsonPropertyName("PrivacyPolicyUrl")]
    public string PrivacyPolicyUrl { get; set; }

    /// <summary>
    /// Terms of service of the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Terms of service of the application.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("tos_url")]
    [JsonPropertyName("TosUrl")]
    public string TosUrl { get; set; }

    /// <summary>
    /// Data processing agreement of the publisher.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Data processing agreement of the publisher.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("data_processing_agreement_url")]
    [JsonPropertyName("DataProcessingAgreementUrl")]
    public string DataProcessingAgreementUrl { get; set; }

    /// <summary>
    /// Where the app database runs.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Where the app database runs.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("data_location")]
    [JsonPropertyName("DataLocation")]
    public string DataLocation { get; set; }

    /// <summary>
    /// What the application reads and writes in the data containers of the user organisation.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("What the application reads and writes in the data containers of the user organisation.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("data_usage_description")]
    [JsonPropertyName("DataUsageDescription")]
    public string DataUsageDescription { get; set; }

    /// <summary>
    /// Current release label.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Current release label.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("current_release")]
    [JsonPropertyName("CurrentRelease")]
    public string CurrentRelease { get; set; }

    /// <summary>
    /// Order on the store front; empty is not featured.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Order on the store front; empty is not featured.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("featured_sorting_order")]
    [JsonPropertyName("FeaturedSortingOrder")]
    public long? FeaturedSortingOrder { get; set; }

    /// <summary>
    /// Unique identifier of the organisation that publishes the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique identifier of the organisation that publishes the application.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("publisher_uid")]
    [JsonPropertyName("PublisherUid")]
    public Guid PublisherUid { get; set; }

    /// <summary>
    /// Name shown as publisher.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Name shown as publisher.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("publisher_name")]
    [JsonPropertyName("PublisherName")]
    public string PublisherName { get; set; }

    /// <summary>
    /// Logo of the publisher.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Logo of the publisher.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("publisher_logo_svg_url")]
    [JsonPropertyName("PublisherLogoSvgUrl")]
    public string PublisherLogoSvgUrl { get; set; }

    /// <summary>
    /// Whether Draritix verified the publisher.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Whether Draritix verified the publisher.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("publisher_verified_flag")]
    [JsonPropertyName("PublisherVerified")]
    public bool PublisherVerified { get; set; }

    /// <summary>
    /// Codes of the categories, separated by commas.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Codes of the categories, separated by commas.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("category_codes")]
    [JsonPropertyName("CategoryCodes")]
    public string CategoryCodes { get; set; }

    /// <summary>
    /// Number of active installations.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Number of active installations.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("installation_count")]
    [JsonPropertyName("InstallationCount")]
    public long InstallationCount { get; set; }

    /// <summary>
    /// Whether the application has data to work on: an app database or a requirement in its current release. Without it the store neither lists nor installs it.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Whether the application has data to work on: an app database or a requirement in its current release. Without it the store neither lists nor installs it.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("has_data_flag")]
    [JsonPropertyName("HasData")]
    public bool HasData { get; set; }

    /// <summary>
    /// Whether the organisation of the user has an active installation of the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Whether the organisation of the user has an active installation of the application.", AvailableSince = "27.1")]
    [JsonPropertyName("Installed")]
    public bool Installed { get; set; }

    /// <summary>
    /// Unique identifier of the installation of the organisation of the user; empty when not installed.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique identifier of the installation of the organisation of the user; empty when not installed.", AvailableSince = "27.1")]
    [JsonPropertyName("InstallationUid")]
    public Guid? InstallationUid { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreApplicationModel, which tells a reader what shape the JSON has.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreApplicationModel, which tells a reader what shape the JSON has.", AvailableSince = "27.1")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(StoreApplicationModel).FullName;

    /// <summary>
    /// Provider codes of the data platforms the application requires, mandatory ones first and each once, such as ExactOnlineAll; shown as tags on the store card.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Provider codes of the data platforms the application requires, mandatory ones first and each once, such as ExactOnlineAll; shown as tags on the store card.", AvailableSince = "27.1")]
    [JsonPropertyName("ProviderCodes")]
    public List<string> ProviderCodes { get; set; } = [];
}
