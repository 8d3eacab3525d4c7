/*
 * Binds the Draritix Cloud footer settings from configuration or JSON. Each property names its key
 * three times, for Newtonsoft.Json, System.Text.Json and the configuration binder, so all three
 * read the same key. The string settings have no initializer and stay null when their key is
 * absent. The display switches all start as true except the support phone number switch, which
 * starts as false.
 */
using Draritix.Basics;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.Footer;

/// <summary>
/// Keys are given explicitly, so renaming a property keeps its keys; changing a key means changing
/// all three attribute strings together or one reader stops matching.
/// </summary>
[JsonDocumentation (
    "Contact details and switches of the footer of Draritix Cloud, shared by the Cloud sites that show that footer.",
    Title                                     = "Draritix Footer Settings",
    AvailableSince                            = "22.0"
)]
public class DraritixFooterConfig
{
    /// <summary>
    /// No initializer, so it stays null when the key is missing.
    /// </summary>
    [JsonDocumentation(
        "General (sales) phone number, shown on the support page, in the footer and in the structured data of the website. Required: startup fails when empty.",
        AvailableSince                                                                                     = "22.0"
    )]
    [JsonProperty    ("GeneralPhoneNumber")]
    [JsonPropertyName("GeneralPhoneNumber")]
    [ConfigurationKeyName ("GeneralPhoneNumber")]
    public string GeneralPhoneNumber {get; set;}

    [JsonDocumentation(
        "General e-mail address, shown on public pages, in the footer and in the structured data of the website. Required: startup fails when empty.",
        AvailableSince                                   = "22.0"
    )]
    [JsonProperty    ("GeneralEmailAddress")]
    [JsonPropertyName("GeneralEmailAddress")]
    [ConfigurationKeyName ("GeneralEmailAddress")]
    public string GeneralEmailAddress {get; set;}

    /// <summary>
    /// Format only documents the expected shape; the setter takes any string, including one that is
    /// not a URI.
    /// </summary>
    [JsonDocumentation (
        "URL of the community forums, linked from the support and contact pages and from the footer. Empty shows no link.",
        Format         = "uri",
        AvailableSince = "22.0"
    )]
    [JsonProperty    ("CommunityForumsUrl")]
    [JsonPropertyName("CommunityForumsUrl")]
    [ConfigurationKeyName ("CommunityForumsUrl")]
    public string CommunityForumsUrl {get; set;}

    /// <summary>
    /// Pairs with DisplayFooterSupportPhoneNumber, which starts as false, so a configured number
    /// stays out of the footer until that switch is set.
    /// </summary>
    [JsonDocumentation(
        "Support phone number, shown on the support pages, in the footer when `DisplayFooterSupportPhoneNumber` is true and in the structured data of the website. Empty shows none.",
        AvailableSince                             = "22.0"
    )]
    [JsonProperty    ("SupportPhoneNumber")]
    [JsonPropertyName("SupportPhoneNumber")]
    [ConfigurationKeyName ("SupportPhoneNumber")]
    public string SupportPhoneNumber {get; set;}

    /// <summary>
    /// The initializer supplies the documented true default, so a configuration without this key
    /// keeps the link.
    /// </summary>
    [JsonDocumentation(
        "Whether the footer links to the support start page.",
        Default        = true,
        AvailableSince = "24.0"
    )]
    [JsonProperty    ("DisplayFooterSupportStartPage")]
    [JsonPropertyName("DisplayFooterSupportStartPage")]
    [ConfigurationKeyName ("DisplayFooterSupportStartPage")]
    public bool DisplayFooterSupportStartPage {get; set;} = true;

    [JsonDocumentation(
        "Whether the footer links to the videos page.",
        Default        = true, 
        AvailableSince = "24.0"
    )]
    [JsonProperty    ("DisplayFooterVideosPage")]
    [JsonPropertyName("DisplayFooterVideosPage")]
    [ConfigurationKeyName ("DisplayFooterVideosPage")]
    public bool DisplayFooterVideosPage {get; set;} = true;

    /// <summary>
    /// The attribute gives no Default; the initializer makes it false, so the footer hides the
    /// number unless this key is set to true.
    /// </summary>
    [JsonDocumentation(
        "Whether the footer shows the support phone number, when one is configured.",
        AvailableSince = "24.0"
    )]
    [JsonProperty    ("DisplayFooterSupportPhoneNumber")]
    [JsonPropertyName("DisplayFooterSupportPhoneNumber")]
    [ConfigurationKeyName ("DisplayFooterSupportPhoneNumber")]
    public bool DisplayFooterSupportPhoneNumber {get; set;} = false;

    /// <summary>
    /// Only has an effect together with a non-empty CommunityForumsUrl.
    /// </summary>
    [JsonDocumentation(
        "Whether the footer links to the community forums, when their URL is configured.",
        Default        = true,
        AvailableSince = "24.0"
    )]
    [JsonProperty    ("DisplayFooterCommunityForumsUrl")]
    [JsonPropertyName("DisplayFooterCommunityForumsUrl")]
    [ConfigurationKeyName ("DisplayFooterCommunityForumsUrl")]
    public bool DisplayFooterCommunityForumsUrl {get; set;} = true;

    /// <summary>
    /// Starts as true, so the number shows unless this key is set to false.
    /// </summary>
    [JsonDocumentation(
        "Whether the footer shows the general phone number.",
        Default        = true,
        AvailableSince = "24.0"
    )]
    [JsonProperty    ("DisplayFooterGeneralPhoneNumber")]
    [JsonPropertyName("DisplayFooterGeneralPhoneNumber")]
    [ConfigurationKeyName ("DisplayFooterGeneralPhoneNumber")]
    public bool DisplayFooterGeneralPhoneNumber { get; set; } = true;

    /// <summary>
    /// Starts as true, like the general phone number switch.
    /// </summary>
    [JsonDocumentation(
        "Whether the footer shows the general e-mail address.",
        Default        = true,
        AvailableSince = "24.0"
    )]
    [JsonProperty("DisplayFooterGeneralEmailAddress")]
    [JsonPropertyName("DisplayFooterGeneralEmailAddress")]
    [ConfigurationKeyName("DisplayFooterGeneralEmailAddress")]
    public bool DisplayFooterGeneralEmailAddress { get; set; } = true;
}
