namespace Draritix.Basics.ExternalTemplate;

using Newtonsoft.Json;

using global::System.Collections.Generic;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;

/// <summary>
/// Recipient identity for an external template notification: personal details, company name
/// and classification tags used to populate the 'to' section of an outgoing message.
/// </summary>
[JsonDocumentation("Recipient identity for an external template notification: personal details, company name and classification tags used to populate the 'to' section of an outgoing message.", AvailableSince = "27.0", Title = "To")]
public sealed class To
{
    /// <summary>
    /// Email address of the recipient.
    /// </summary>
    [JsonDocumentation("Email address of the recipient.", AvailableSince = "27.0", Example = "recipient@example.com")]
    [JsonProperty(PropertyName = "email")]
    [JsonPropertyName("email")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string EmailAddress { get; set; }

    /// <summary>
    /// First name of the recipient.
    /// </summary>
    [JsonDocumentation("First name of the recipient.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "firstname")]
    [JsonPropertyName("firstname")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string FirstName { get; set; }

    /// <summary>
    /// Full name of the recipient.
    /// </summary>
    [JsonDocumentation("Full name of the recipient.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "fullname")]
    [JsonPropertyName("fullname")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string FullName { get; set; }

    /// <summary>
    /// Last name of the recipient.
    /// </summary>
    [JsonDocumentation("Last name of the recipient.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "lastname")]
    [JsonPropertyName("lastname")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string LastName { get; set; }

    /// <summary>
    /// Name of the recipient's company.
    /// </summary>
    [JsonDocumentation("Name of the recipient's company.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "companyname")]
    [JsonPropertyName("companyname")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string CompanyName { get; set; }

    /// <summary>
    /// Salutation to address the recipient with.
    /// </summary>
    [JsonDocumentation("Salutation to address the recipient with.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "salutation")]
    [JsonPropertyName("salutation")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string Salutation { get; set; }

    /// <summary>
    /// Tags classifying the recipient, used to select or filter recipients.
    /// </summary>
    [JsonDocumentation("Tags classifying the recipient, used to select or filter recipients.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "tags")]
    [JsonPropertyName("tags")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public List<string> Tags { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, <see cref="To"/>, which tells a reader what
    /// shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.ExternalTemplate.To, which tells a reader what shape the JSON has.", AvailableSince = "27.0", Example = "Draritix.Basics.ExternalTemplate.To")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string MetadataType { get; } = typeof(To).FullName;
}
