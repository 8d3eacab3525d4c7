using System;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics.Daemon;

/// <summary>
/// JSON structure for an addressee of an itgencsr394.daemon task.
/// </summary>
[JsonDocumentation(
    "Addressee of an itgencsr394 daemon task: which user or company the task concerns, and the event that triggered it.",
    Title = "Json Addressee",
    AvailableSince = "25.0"
)]
public class JsonAddressee
{
    /// <summary>
    /// Full name of the .NET type of this object, <see cref="JsonAddressee"/>, which tells a reader what shape the
    /// JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.Daemon.JsonAddressee, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.Daemon.JsonAddressee", AvailableSince="25.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(JsonAddressee).FullName;

    /// <summary>
    /// Uid of the message.
    /// </summary>
    [JsonDocumentation("Unique identifier of the message the addressee belongs to.", AvailableSince="25.0")]
    [JsonProperty("messageUid")]
    [JsonPropertyName("messageUid")]
    public Guid? MessageUid { get; set; }

    /// <summary>
    /// Code of the action this daemon task carries out.
    /// </summary>
    [JsonDocumentation("Code of the action to execute for this addressee.", AvailableSince="25.0")]
    [JsonProperty("actionCode")]
    [JsonPropertyName("actionCode")]
    public string ActionCode { get; set; }

    /// <summary>
    /// Email address of the user the task concerns.
    /// </summary>
    [JsonDocumentation("Email address of the user.", Example="user@example.com", AvailableSince="25.0")]
    [JsonProperty("userEmailAddress")]
    [JsonPropertyName("userEmailAddress")]
    public string UserEmailAddress { get; set; }

    /// <summary>
    /// First name of the user the task concerns.
    /// </summary>
    [JsonDocumentation("First name of the user.", AvailableSince="25.0")]
    [JsonProperty("userFirstName")]
    [JsonPropertyName("userFirstName")]
    public string UserFirstName { get; set; }

    /// <summary>
    /// Last name of the user the task concerns.
    /// </summary>
    [JsonDocumentation("Last name of the user.", AvailableSince="25.0")]
    [JsonProperty("userLastName")]
    [JsonPropertyName("userLastName")]
    public string UserLastName { get; set; }

    /// <summary>
    /// Pool identity of the user the task concerns.
    /// </summary>
    [JsonDocumentation("Identifier of the connection pool identity of the user.", AvailableSince="25.0")]
    [JsonProperty("userPoolIdentity")]
    [JsonPropertyName("userPoolIdentity")]
    public string UserPoolIdentity { get; set; }

    /// <summary>
    /// Language code of the user the task concerns.
    /// </summary>
    [JsonDocumentation("User interface language code of the user.", Example="en", AvailableSince="25.0")]
    [JsonProperty("userLanguage")]
    [JsonPropertyName("userLanguage")]
    public string UserLanguage { get; set; }

    /// <summary>
    /// Identity of the company this addressee concerns, when the task is about a company.
    /// </summary>
    [JsonDocumentation("Identifier of the company as registered in Draritix Vision.", AvailableSince="25.0")]
    [JsonProperty("bubsLvrId")]
    [JsonPropertyName("bubsLvrId")]
    public long? BubsLvrId { get; set; }

    /// <summary>
    /// Identity of the person this addressee concerns, when the task is about a person.
    /// </summary>
    [JsonDocumentation("Identifier of the person as registered in Draritix Vision.", AvailableSince="25.0")]
    [JsonProperty("bubsGbrId")]
    [JsonPropertyName("bubsGbrId")]
    public long? BubsGbrId { get; set; }

    /// <summary>
    /// Country code of the user the task concerns.
    /// </summary>
    [JsonDocumentation("Country code of the user.", Example="NL", AvailableSince="25.0")]
    [JsonProperty("userCountrycode")]
    [JsonPropertyName("userCountrycode")]
    public string UserCountryCode { get; set; }

    /// <summary>
    /// Code of the event that triggered this daemon task.
    /// </summary>
    [JsonDocumentation("Code of the event that triggered the task.", AvailableSince="25.0")]
    [JsonProperty("eventCode")]
    [JsonPropertyName("eventCode")]
    public string EventCode { get; set; }

    /// <summary>
    /// Text describing the event that triggered this daemon task.
    /// </summary>
    [JsonDocumentation("Text describing the event that triggered the task.", AvailableSince="25.0")]
    [JsonProperty("eventText")]
    [JsonPropertyName("eventText")]
    public string EventText { get; set; }

    /// <summary>
    /// Note, if any, attached to this daemon task.
    /// </summary>
    [JsonDocumentation("Note attached to the task.", AvailableSince="25.0")]
    [JsonProperty("noteText")]
    [JsonPropertyName("noteText")]
    public string NoteText { get; set; }

    /// <summary>
    /// Phone number of the user the task concerns.
    /// </summary>
    [JsonDocumentation("Phone number of the user.", AvailableSince="25.0")]
    [JsonProperty("userPhoneNumber")]
    [JsonPropertyName("userPhoneNumber")]
    public string UserPhoneNumber { get; set; }

    /// <summary>
    /// Mobile phone number of the user the task concerns.
    /// </summary>
    [JsonDocumentation("Mobile phone number of the user.", AvailableSince="25.0")]
    [JsonProperty("userMobileNumber")]
    [JsonPropertyName("userMobileNumber")]
    public string UserMobileNumber { get; set; }

    /// <summary>
    /// Organisation name of the user the task concerns.
    /// </summary>
    [JsonDocumentation("Name of the user's organisation.", AvailableSince="25.0")]
    [JsonProperty("userOrganisationName")]
    [JsonPropertyName("userOrganisationName")]
    public string UserOrganisationName { get; set; }

    /// <summary>
    /// Date and time the event that triggered this daemon task occurred.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the event that triggered the task occurred.", Example="2026-01-01T00:00:00Z", AvailableSince="25.0")]
    [JsonProperty("dateOccurredUtc")]
    [JsonPropertyName("dateOccurredUtc")]
    public DateTime? DateOccurredUtc { get; set; }

    /// <summary>
    /// Gender of the user the task concerns.
    /// </summary>
    [JsonDocumentation("Gender of the user.", AvailableSince="25.0")]
    [JsonProperty("userGender")]
    [JsonPropertyName("userGender")]
    public string UserGender { get; set; }

    /// <summary>
    /// Uid.
    /// </summary>
    [JsonDocumentation("Unique identifier of the addressee.", AvailableSince="25.0")]
    [JsonProperty("uid")]
    [JsonPropertyName("uid")]
    public Guid Uid { get; set; } = Uuid7Utility.CreateNew();

    /// <summary>
    /// Date and time the addressee was created.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the addressee was created.", Example="2026-01-01T00:00:00Z", AvailableSince="25.0")]
    [JsonProperty("dateCreatedUtc")]
    [JsonPropertyName("dateCreatedUtc")]
    public DateTime DateCreatedUtc { get; set; } = DateTime.UtcNow;

    /// <summary>
    /// Full name of the user the task concerns.
    /// </summary>
    [JsonDocumentation("Full name of the user.", AvailableSince="25.0")]
    [JsonProperty("userFullName")]
    [JsonPropertyName("userFullName")]
    public string UserFullName { get; set; }

    /// <summary>
    /// Calling application.
    /// </summary>
    [JsonDocumentation("Name of the caller's application, without its version.", AvailableSince="25.0")]
    [JsonProperty("applicationNameWithoutVersion")]
    [JsonPropertyName("applicationNameWithoutVersion")]
    public string ApplicationNameWithoutVersion { get; set; }
}
