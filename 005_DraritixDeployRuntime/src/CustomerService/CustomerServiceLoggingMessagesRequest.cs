namespace Draritix.Deploy.Runtime.CustomerService;

#nullable enable

using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

/// <summary>
/// Customer Service request object holding a collection of event logging messages.
/// </summary>
public sealed class CustomerServiceLoggingMessagesRequest
{
    // Implementation with List, while a parameter could be an IEnumerable.

    /// <summary>
    /// Metadata type serialized to the customer product community API.
    /// </summary>
    [JsonProperty("MetadataType")]
    public string MetadataType { get; } = typeof(CustomerServiceLoggingMessage).FullName!;

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomerServiceLoggingMessagesRequest"/> class.
    /// </summary>
    public CustomerServiceLoggingMessagesRequest(IPAddress? ipV6AddressExternalSender, IEnumerable<CustomerServiceLoggingMessage> messages)
    {
        // The sender address is kept on the batch as well as on each message, because each message
        // carries its own IpV6AddressExternalSender and the two are not synchronised here.
        IpV6AddressExternalSender = ipV6AddressExternalSender;
        
        // A null message sequence becomes an empty list, so Messages is never null right after
        // construction and callers can add to it or count it without a check.
        if (messages != null)
        {
            // ToList enumerates the sequence once into a new list, so a lazy query is evaluated
            // here and later changes to the source collection are not reflected; the message
            // objects themselves are shared, not copied.
            Messages = messages.ToList();
        }
        else
        {
            Messages = new List<CustomerServiceLoggingMessage>();
        }
    }

    /// <summary>
    /// Messages to be serialized.
    /// </summary>
    [JsonProperty(PropertyName="Messages")]
    public List<CustomerServiceLoggingMessage> Messages { get; set; }

    /// <summary>
    /// External IP address of the sender.
    /// </summary>
    [JsonProperty(PropertyName="IpAddressExternalSender")]
    public IPAddress? IpV6AddressExternalSender { get; set; }
}
