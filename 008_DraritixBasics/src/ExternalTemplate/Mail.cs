namespace Draritix.Basics.ExternalTemplate;

using Newtonsoft.Json;

using global::System;
using global::System.Collections.Generic;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;

/// <summary>
/// The mail-specific part of an external template notification: its category, subject and
/// language, tracking identifier, registration and unsubscribe blocks, and the free-form
/// body elements.
/// </summary>
[JsonDocumentation("The mail-specific part of an external template notification: its category, subject and language, tracking identifier, registration and unsubscribe blocks, and the free-form body elements.", AvailableSince = "27.0", Title = "Mail")]
public sealed class Mail
{
    /// <summary>
    /// Code of the category the mail belongs to.
    /// </summary>
    [JsonDocumentation("Code of the category the mail belongs to.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "categorycode")]
    [JsonPropertyName("categorycode")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string CategoryCode { get; set; }

    /// <summary>
    /// Subject of the mail.
    /// </summary>
    [JsonDocumentation("Subject of the mail.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "subject")]
    [JsonPropertyName("subject")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string Subject { get; set; }

    /// <summary>
    /// User interface language code of the mail.
    /// </summary>
    [JsonDocumentation("User interface language code of the mail.", AvailableSince = "27.0", Example = "en")]
    [JsonProperty(PropertyName = "languagecode")]
    [JsonPropertyName("languagecode")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string LanguageCode { get; set; }

    /// <summary>
    /// Identifier used to track the mail.
    /// </summary>
    [JsonDocumentation("Identifier used to track the mail.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "trackingid")]
    [JsonPropertyName("trackingid")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public Guid? TrackingId { get; set; }

    /// <summary>
    /// Registration details included in the mail.
    /// </summary>
    [JsonDocumentation("Registration details included in the mail.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "registration")]
    [JsonPropertyName("registration")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public Registration Registration { get; set; }

    /// <summary>
    /// Unsubscribe details included in the mail.
    /// </summary>
    [JsonDocumentation("Unsubscribe details included in the mail.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "unsubscribe")]
    [JsonPropertyName("unsubscribe")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public Unsubscribe Unsubscribe { get; set; }

    /// <summary>
    /// Free-form body elements of the mail.
    /// </summary>
    [JsonDocumentation("Free-form body elements of the mail.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "freebody")]
    [JsonPropertyName("freebody")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public List<Freebodyelement> FreeBody { get; set; }
}
