using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics.ExternalTemplate;

/// <summary>
/// Container for the context of a notification, rendered as JSON towards the external template service.
/// </summary>
[JsonDocumentation(
    "Template context for an external customer-facing notification: the caller's identity, up to ten positional message parameters, and the source, error and occurrence being reported.",
    Title = "External Template Context",
    AvailableSince = "27.0")]
public sealed class Context
{
    /// <summary>
    /// Iuid.
    /// </summary>
    [JsonDocumentation("Draritix User ID identifying the user the notification concerns.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "iuid")]
    [JsonPropertyName("iuid")]
    public string Iuid { get; set; }

    /// <summary>
    /// Draretro.
    /// </summary>
    [JsonDocumentation("Draritix Installation ID identifying the installation the notification concerns.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "draretro")]
    [JsonPropertyName("draretro")]
    public string Draretro { get; set; }

    /// <summary>
    /// Natural key.
    /// </summary>
    [JsonDocumentation("Natural key of the record the notification concerns.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "naturalkey")]
    [JsonPropertyName("naturalkey")]
    public string NaturalKey { get; set; }

    /// <summary>
    /// SQL statement.
    /// </summary>
    [JsonDocumentation("SQL statement the notification concerns.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "sqlstatement")]
    [JsonPropertyName("sqlstatement")]
    public string SqlStatement { get; set; }

    /// <summary>
    /// Language code.
    /// </summary>
    [JsonDocumentation("User interface language code the notification is rendered in.", Example="en", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "languagecode")]
    [JsonPropertyName("languagecode")]
    public string LanguageCode { get; set; }

    /// <summary>
    /// License contract code.
    /// </summary>
    [JsonDocumentation("Code of the licence contract the notification concerns.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "licensecontractcode")]
    [JsonPropertyName("licensecontractcode")]
    public string LicenseContractCode { get; set; }

    /// <summary>
    /// Parameter 1.
    /// </summary>
    [JsonDocumentation("First positional parameter substituted into the notification template.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "parameter1")]
    [JsonPropertyName("parameter1")]
    public string Parameter1 { get; set; }

    /// <summary>
    /// Parameter 2.
    /// </summary>
    [JsonDocumentation("Second positional parameter substituted into the notification template.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "parameter2")]
    [JsonPropertyName("parameter2")]
    public string Parameter2 { get; set; }

    /// <summary>
    /// Parameter 3.
    /// </summary>
    [JsonDocumentation("Third positional parameter substituted into the notification template.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "parameter3")]
    [JsonPropertyName("parameter3")]
    public string Parameter3 { get; set; }

    /// <summary>
    /// Parameter 4.
    /// </summary>
    [JsonDocumentation("Fourth positional parameter substituted into the notification template.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "parameter4")]
    [JsonPropertyName("parameter4")]
    public string Parameter4 { get; set; }

    /// <summary>
    /// Parameter 5.
    /// </summary>
    [JsonDocumentation("Fifth positional parameter substituted into the notification template.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "parameter5")]
    [JsonPropertyName("parameter5")]
    public string Parameter5 { get; set; }

    /// <summary>
    /// Parameter 6.
    /// </summary>
    [JsonDocumentation("Sixth positional parameter substituted into the notification template.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "parameter6")]
    [JsonPropertyName("parameter6")]
    public string Parameter6 { get; set; }

    /// <summary>
    /// Parameter 7.
    /// </summary>
    [JsonDocumentation("Seventh positional parameter substituted into the notification template.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "parameter7")]
    [JsonPropertyName("parameter7")]
    public string Parameter7 { get; set; }

    /// <summary>
    /// Parameter 8.
    /// </summary>
    [JsonDocumentation("Eighth positional parameter substituted into the notification template.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "parameter8")]
    [JsonPropertyName("parameter8")]
    public string Parameter8 { get; set; }

    /// <summary>
    /// Parameter 9.
    /// </summary>
    [JsonDocumentation("Ninth positional parameter substituted into the notification template.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "parameter9")]
    [JsonPropertyName("parameter9")]
    public string Parameter9 { get; set; }

    /// <summary>
    /// Parameter 10.
    /// </summary>
    [JsonDocumentation("Tenth positional parameter substituted into the notification template.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "parameter10")]
    [JsonPropertyName("parameter10")]
    public string Parameter10 { get; set; }

    /// <summary>
    /// Source.
    /// </summary>
    [JsonDocumentation("Source of the notification.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "source")]
    [JsonPropertyName("source")]
    public Source Source { get; set; }

    /// <summary>
    /// Error.
    /// </summary>
    [JsonDocumentation("Error the notification reports, if any.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "error")]
    [JsonPropertyName("error")]
    public Error Error { get; set; }

    /// <summary>
    /// Occurrence.
    /// </summary>
    [JsonDocumentation("Occurrence the notification reports.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "occurrence")]
    [JsonPropertyName("occurrence")]
    public Occurrence Occurrence { get; set; }
}
