/*
 * Carries the reply a client gets when it asks for user messages: the messages to show, an
 * optional licence key replacement and information about the caller, serializable by both JSON
 * libraries. UserMessageEventTypes supplies two fixed lowercase strings marked as not to be
 * localized.
 */
using System.ComponentModel;
using System.Text;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Draritix.Basics;

public static class UserMessageEventTypes
{
    [Localizable(false)]
    public static readonly string AfterLogon = "afterlogon";

    [Localizable(false)]
    public static readonly string Startup = "startup";
}

[JsonDocumentation(
    Title = "User Messages",
    Description = "User messages retrieved from Draritix Customer Service: the messages to show, an optional licence key update, "
    + "and the caller's own information.",
    AvailableSince = "17.32")]
public sealed class UserMessages
{
    [JsonDocumentation(
        Description = "Full name of the .NET type of this object, Draritix.Basics.UserMessages, "
        + "which tells a reader what shape the JSON has.",
        Example = "Draritix.Basics.UserMessages",
        AvailableSince = "24.0")]
    [JsonProperty(nameof(MetadataType))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(UserMessages).FullName;

    /// <summary>
    /// Starts Messages as an empty list rather than null, so a default instance can be iterated by
    /// ToString. The other two properties stay null until they are set.
    /// </summary>
    public UserMessages()
    {
        CryptoLicenseKeyUpdate = null;
        MyInformation = null;
        Messages = [];
    }

    [JsonDocumentation(
        Description = "User messages to show to the caller.",
        AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "Messages")]
    [System.Text.Json.Serialization.JsonPropertyName("Messages")]
    public List<UserMessage> Messages { get; set; }

    [JsonDocumentation(
        Description = "Updated licence key, when the caller's licence key needs to be replaced.",
        AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "CryptoLicenseKeyUpdate")]
    [System.Text.Json.Serialization.JsonPropertyName("CryptoLicenseKeyUpdate")]
    public CryptoLicenseKeyUpdate CryptoLicenseKeyUpdate { get; set; }

    [JsonDocumentation(
        Description = "The caller's own information, such as its external IP address and the server's clock.",
        AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "MyInformation")]
    [System.Text.Json.Serialization.JsonPropertyName("MyInformation")]
    public MyInformation MyInformation { get; set; }

    /// <summary>
    /// Passes each message's own ToString text to AppendSeparated, with Environment.NewLine as the
    /// separator. The initial capacity reserves 128 characters per message, e.g. 512 for four
    /// messages. Messages must not be null here, since its Count is read first.
    /// </summary>
    public override string ToString()
    {
        StringBuilder result = new StringBuilder(Messages.Count * 128);

        foreach (UserMessage userMessage in Messages)
        {
            string userMessageString = userMessage.ToString();

            result.AppendSeparated(
                userMessageString,
                Environment.NewLine);
        }

        return result.ToString();
    }
}
