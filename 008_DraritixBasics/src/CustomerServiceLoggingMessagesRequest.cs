/*
 * Wraps a batch of Customer Service logging messages for JSON, under the same property names for
 * Newtonsoft.Json and System.Text.Json, together with a MetadataType field naming the .NET type.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;


namespace Draritix.Basics;

/// <summary>
/// Request to submit a batch of Customer Service logging messages.
/// </summary>
[JsonDocumentation("Request to submit a batch of Customer Service logging messages.", Title = "Customer Service Logging Messages Request", AvailableSince = "20.0")]
public sealed class CustomerServiceLoggingMessagesRequest
{        
    /// <summary>
    /// Logging messages being submitted.
    /// </summary>
    [JsonDocumentation("Logging messages being submitted.", AvailableSince="20.0")]
    [JsonProperty(PropertyName = "Messages")]
    [JsonPropertyName("Messages")]    
    public List<CustomerServiceLoggingMessage> Messages
    {
        // The setter is public, so the non-null list set by the constructor can still be replaced.
        get;
        set;
    }

    /// <summary>
    /// Get-only and initialized per instance, so it always reads
    /// Draritix.Basics.CustomerServiceLoggingMessagesRequest.
    /// </summary>
    [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Basics.CustomerServiceLoggingMessagesRequest, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.CustomerServiceLoggingMessagesRequest", AvailableSince = "24.0")]
    [JsonProperty     (nameof (MetadataType))]
    [JsonPropertyName (nameof (MetadataType))]
    public string MetadataType { get; } = typeof (CustomerServiceLoggingMessagesRequest).FullName;

    /// <summary>
    /// Constructor with specified default parameters.
    /// </summary>
    public CustomerServiceLoggingMessagesRequest(
        IEnumerable<CustomerServiceLoggingMessage> messages
        )
    {
        if (messages != null)
        {
            // ToList builds a new list, so adding to or removing from the caller's collection
            // later leaves Messages unchanged.
            Messages = messages.ToList();
        }
        else
        {
            // A null argument becomes an empty list, so a freshly built request never has a null
            // Messages.
            Messages = new List<CustomerServiceLoggingMessage>();
        }
    }  
}
