namespace Draritix.Basics.ExternalTemplate;

using Newtonsoft.Json;

using global::System;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;

/// <summary>
/// Sender identity for an external template notification: personal and company details
/// used to populate the 'from' section of an outgoing message.
/// </summary>
[JsonDocumentation("Sender identity for an external template notification: personal and company details used to populate the 'from' section of an outgoing message.", AvailableSince = "27.0", Title = "From")]
public sealed class From
{
    /// <summary>
    /// Email address of the sender.
    /// </summary>
    [JsonDocumentation("Email address of the sender.", AvailableSince = "27.0", Example = "sender@example.com")]
    [JsonProperty(PropertyName = "email")]
    [JsonPropertyName("email")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string EmailAddress { get; set; }

    /// <summary>
    /// First name of the sender.
    /// </summary>
    [JsonDocumentation("First name of the sender.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "firstname")]
    [JsonPropertyName("firstname")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string FirstName { get; set; }

    /// <summary>
    /// Full name of the sender.
    /// </summary>
    [JsonDocumentation("Full name of the sender.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "fullname")]
    [JsonPropertyName("fullname")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string FullName { get; set; }

    /// <summary>
    /// Last name of the sender.
    /// </summary>
    [JsonDocumentation("Last name of the sender.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "lastname")]
    [JsonPropertyName("lastname")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string LastName { get; set; }

    /// <summary>
    /// Name of the sender's company.
    /// </summary>
    [JsonDocumentation("Name of the sender's company.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "companyname")]
    [JsonPropertyName("companyname")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string CompanyName { get; set; }

    /// <summary>
    /// Country of the sender's company.
    /// </summary>
    [JsonDocumentation("Country of the sender's company.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "companycountry")]
    [JsonPropertyName("companycountry")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string CompanyCountry { get; set; }

    /// <summary>
    /// Website of the sender's company.
    /// </summary>
    [JsonDocumentation("Website of the sender's company.", AvailableSince = "27.0", Format = "uri")]
    [JsonProperty(PropertyName = "companyweb")]
    [JsonPropertyName("companyweb")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string CompanyWeb { get; set; }

    /// <summary>
    /// Phone number of the sender's company.
    /// </summary>
    [JsonDocumentation("Phone number of the sender's company.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "companyphone")]
    [JsonPropertyName("companyphone")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string CompanyPhone { get; set; }

    /// <summary>
    /// City of the sender's company.
    /// </summary>
    [JsonDocumentation("City of the sender's company.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "companycity")]
    [JsonPropertyName("companycity")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string CompanyCity { get; set; }

    /// <summary>
    /// Name of the person signing on behalf of the sender's company.
    /// </summary>
    [JsonDocumentation("Name of the person signing on behalf of the sender's company.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "companysignatory")]
    [JsonPropertyName("companysignatory")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string CompanySignatory { get; set; }

    /// <summary>
    /// Chamber of Commerce registration number of the sender's company.
    /// </summary>
    [JsonDocumentation("Chamber of Commerce registration number of the sender's company.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "companycoc")]
    [JsonPropertyName("companycoc")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string CompanyChamberOfCommerceNumber { get; set; }

    /// <summary>
    /// Email address of the sender's company.
    /// </summary>
    [JsonDocumentation("Email address of the sender's company.", AvailableSince = "27.0", Example = "info@example.com")]
    [JsonProperty(PropertyName = "companyemail")]
    [JsonPropertyName("companyemail")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string CompanyEmail { get; set; }

    /// <summary>
    /// City the sender's company is domiciled in.
    /// </summary>
    [JsonDocumentation("City the sender's company is domiciled in.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "companydomiciled")]
    [JsonPropertyName("companydomiciled")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string CompanyDomiciled { get; set; }
}
