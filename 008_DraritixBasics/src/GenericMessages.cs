/*
 * Carries the list of generic broadcast messages from Customer Service, with a MetadataType field
 * naming the .NET type.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Basics;

/// <summary>
/// Generic messages from Customer Service.
/// </summary>
[JsonDocumentation("Generic broadcast messages retrieved from Draritix Customer Service.", Title = "Generic Messages", AvailableSince = "24.0")]
public sealed class GenericMessages
{
    /// <summary>
    /// Get-only and set per instance to Draritix.Basics.GenericMessages.
    /// </summary>
    [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Basics.GenericMessages, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.GenericMessages", AvailableSince = "24.0")]
    [JsonProperty     (nameof (MetadataType))]
    [JsonPropertyName (nameof (MetadataType))]
    public string MetadataType { get; } = typeof (GenericMessages).FullName;

    /// <summary>
    /// Constructor.
    /// </summary>
    public GenericMessages()
    {
        // Starting with an empty list means a new instance serializes Messages as an empty array
        // rather than null.
        Messages = new List<GenericMessage>();
    }

    /// <summary>
    /// Generic messages to display.
    /// </summary>
    [JsonDocumentation("Generic broadcast messages to display.", AvailableSince = "24.0")]
    [JsonProperty    (PropertyName = "Messages") ]
    [JsonPropertyName("Messages") ]    
    public List<GenericMessage> Messages
    {
        get;
        set;
    }
}
