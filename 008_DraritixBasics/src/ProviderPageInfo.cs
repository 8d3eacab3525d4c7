/*
 * Holds the facts a site page needs about one provider: its address fragment, icon CSS class,
 * description resource code, content dates, search keywords and video identifiers. Every value is
 * set once through the constructor, and the attributes serialize each property under the same
 * camel-case name for both Newtonsoft.Json and System.Text.Json. The provider's name and
 * description text are not carried; the page gets only a resource code that the site translates.
 */
using System;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Basics;

/// <summary>
/// Relevant information of a provider for the site.
/// The description and name of the provider itself remain in the server.
/// </summary>
[JsonDocumentation("Facts for the page about a provider on the Draritix Cloud site: its address fragment, styling, search keywords, introduction videos, content dates and the key of its description.", Title = "ProviderPageInfo", AvailableSince = "28.0")]
public sealed class ProviderPageInfo
{
    /// <summary>
    /// The two dates are required, while keywords and both video identifiers default to null when
    /// omitted; nothing is validated, so null or empty strings are stored as given.
    /// </summary>
    public ProviderPageInfo(
        string   urlFragment,
        string   cssClassName,
        string   descriptionResourceCode,
        DateTime contentPublishedDateUtc,
        DateTime lastSignificantContentChangeDateUtc,
        string[] keywords     = null,
        string   videoIdEn    = null,
        string   videoIdNl    = null)
    {
        // The setters are private, so within this class only these assignments give the properties
        // their values.
        UrlFragment                          = urlFragment;
        CssClassName                         = cssClassName;
        DescriptionResourceCode              = descriptionResourceCode;
        // The dates are stored unchanged; their DateTimeKind is neither checked nor converted, so
        // a local time passed here keeps its kind despite the Utc in the names.
        ContentPublishedDateUtc              = contentPublishedDateUtc;
        LastSignificantContentChangeDateUtc  = lastSignificantContentChangeDateUtc;
        // The array reference itself is stored, so later changes the caller makes to that array
        // show through Keywords.
        Keywords                             = keywords;
        // A null identifier stands for the general video on creating a database in that language.
        VideoIdEn                            = videoIdEn;
        VideoIdNl                            = videoIdNl;
    }

    /// <summary>
    ///  Part of the address which names the provider. Should not contain spaces or special characters. Example: exact-online.
    /// </summary>
    [JsonDocumentation("The part of the address of the page which names the provider.", Example = "exact-online", AvailableSince = "28.0")]
    [JsonProperty("urlFragment")]
    [JsonPropertyName("urlFragment")]
    public string UrlFragment { get; private set; }

    /// <summary>
    /// Names the CSS class that styles the provider's icon on its page.
    /// </summary>
    [JsonDocumentation("The CSS class of the icon of the provider.", AvailableSince = "28.0")]
    [JsonProperty("cssClassName")]
    [JsonPropertyName("cssClassName")]
    public string CssClassName{ get; private set; }

    /// <summary>
    /// Holds only the key of the description; the text itself is looked up by the site in the
    /// user's language.
    /// </summary>
    [JsonDocumentation("The resource code of the description of the provider in a paragraph; the text is translated by the site.", AvailableSince = "28.0")]
    [JsonProperty("descriptionResourceCode")]
    [JsonPropertyName("descriptionResourceCode")]
    public string DescriptionResourceCode { get; private set; }

    [JsonDocumentation("The date when the content about the provider on the site was introduced.", AvailableSince = "28.0")]
    [JsonProperty("contentPublishedDateUtc")]
    [JsonPropertyName("contentPublishedDateUtc")]
    public DateTime ContentPublishedDateUtc { get; private set; }

    /// <summary>
    /// Nothing here checks that this date is on or after ContentPublishedDateUtc.
    /// </summary>
    [JsonDocumentation("The date of the last significant change of the content about the provider on the site.", AvailableSince = "28.0")]
    [JsonProperty("lastSignificantContentChangeDateUtc")]
    [JsonPropertyName("lastSignificantContentChangeDateUtc")]
    public DateTime LastSignificantContentChangeDateUtc { get; private set; }

    /// <summary>
    /// Null when the provider has no further search names.
    /// </summary>
    [JsonDocumentation("Further names under which the provider is searched for; absent when there are none.", AvailableSince = "28.0")]
    [JsonProperty("keywords")]
    [JsonPropertyName("keywords")]
    public string[] Keywords { get; private set; }

    /// <summary>
    /// Unless specified, the general English video on creating a database applies.
    /// </summary>
    [JsonDocumentation("Identifier of the introduction video in English; absent when the general video on creating a database applies.", AvailableSince = "28.0")]
    [JsonProperty("videoIdEn")]
    [JsonPropertyName("videoIdEn")]
    public string VideoIdEn { get; private set; }

    /// <summary>
    /// Unless specified, the general Dutch video on creating a database applies.
    /// </summary>
    [JsonDocumentation("Identifier of the introduction video in Dutch; absent when the general video on creating a database applies.", AvailableSince = "28.0")]
    [JsonProperty("videoIdNl")]
    [JsonPropertyName("videoIdNl")]
    public string VideoIdNl { get; private set; }
}
