using Draritix.Basics;

using Microsoft.Extensions.Configuration;

using System.Text.Json.Serialization;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// A log on code with its password, stored in plain text in the
/// configuration: the means with which a client logs on to
/// Draritix UniversalSQL Server.
/// </summary>
[JsonDocumentation($"One account which may log on to Draritix UniversalSQL Server with a log on code and a password, stored in plain text in the configuration.",  Title = "UniversalSQL Server Account", AvailableSince = "25.0")]
public class User
{
    /// <summary>
    /// This stays null when the key is absent; the attribute states that it is required, unique and
    /// compared case-sensitively, but this class checks none of those rules.
    /// </summary>
    [JsonDocumentation("Log on code of the account, compared case-sensitively with the user name a client provides. Required and unique within the list.", AvailableSince = "25.0")]
    [ConfigurationKeyName("LogOnCode")]
    [JsonPropertyName("LogOnCode")]
    public string LogOnCode { get; set; }

    /// <summary>
    /// The password policy of at least 12 characters with an uppercase letter, a lowercase letter
    /// and a digit is stated only in the documentation text and is not checked in this class; the
    /// Format value marks it as a password in the generated documentation.
    /// </summary>
    [JsonDocumentation("Password of the account: at least 12 characters with an uppercase letter, a lowercase letter and a digit. Required.", Format = "password", AvailableSince = "25.0")]
    [ConfigurationKeyName("Password")]
    [JsonPropertyName("Password")]
    public string Password   { get; set; }

    /// <summary>
    /// Full name of the running type of the JSON data, which tells
    /// the consumer what shape they can expect when they use meta data
    /// to handle this data structure.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.UniversalSQL.Server.Models.Configuration.User, which tells a reader what shape the JSON has.", Example = "Draritix.UniversalSQL.Server.Models.Configuration.User", AvailableSince = "25.0")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(User).FullName!;
}
