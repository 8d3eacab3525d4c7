using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;


namespace Draritix.Basics;

/// <summary>
/// DataReplicatorMessage.
/// </summary>
[JsonDocumentation("A single queued Data Replicator message: the change event it carries — object, action and payload — and the caller, session and licence context that produced it.", Title = "Data Replicator Message", AvailableSince = "17.32")]
public class DataReplicatorMessage
{
    /// <summary>
    /// Gets or sets the id.
    /// </summary>
    [JsonDocumentation("Unique identifier of the message.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "Id")]
    [JsonPropertyName("Id")]    
    public decimal Id
    {
        // Decimal rather than an integer type, so identifiers beyond the long range still fit.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the license contract code.
    /// </summary>
    [JsonDocumentation("Code of the licence contract of the caller.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "LicenseContractCode")]
    [JsonPropertyName("LicenseContractCode")]    
    public string LicenseContractCode
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the receiving URL.
    /// </summary>
    [JsonDocumentation("Address the message was received on.", Format = "uri", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "ReceivingUrl")]
    [JsonPropertyName("ReceivingUrl")]    
    public string ReceivingUrl
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    [JsonDocumentation("Type of the message.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "Type")]
    [JsonPropertyName("Type")]    
    public string Type
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the verb.
    /// </summary>
    [JsonDocumentation("Verb describing the change the message carries.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "Verb")]
    [JsonPropertyName("Verb")]    
    public string Verb
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the external source of the sender.
    /// </summary>
    [JsonDocumentation("External IP address of the sender.", Format = "ipv6", AvailableSince = "23.0")]
    [JsonProperty    (PropertyName = "IpAddressExternalSender")]
    [JsonPropertyName("IpAddressExternalSender")]    
    public string IpV6AddressExternalSender
    {
        // The JSON name is IpAddressExternalSender without V6, unlike the property name; renaming
        // either would break existing payloads.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the date and time.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the message was received.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "DateReceived")]
    [JsonPropertyName("DateReceived")]    
    public DateTime DateReceivedUtc
    {
        // Required in the JSON shape, unlike DateOccurredUtc, which may be absent and so is
        // nullable.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the date and time.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the change the message carries occurred.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "DateOccurred")]
    [JsonPropertyName("DateOccurred")]    
    public DateTime? DateOccurredUtc
    {
        // Nullable: a message may carry no time of occurrence.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the date and time.
    /// </summary>
    [JsonDocumentation("Date and time, in the server's local time zone, the change the message carries occurred.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "DateOccurredServerLocal")]
    [JsonPropertyName("DateOccurredServerLocal")]    
    public DateTime? DateOccurredServerLocal
    {
        // Server local time with no zone attached; readers should not treat it as UTC.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the action.
    /// </summary>
    [JsonDocumentation("Action the message carries.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "Action")]
    [JsonPropertyName("Action")]    
    public string Action
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the object's entity.
    /// </summary>
    [JsonDocumentation("Entity of the object the message concerns.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "ObjectEntity")]
    [JsonPropertyName("ObjectEntity")]    
    public string ObjectEntity
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the object's key.
    /// </summary>
    [JsonDocumentation("Key of the object the message concerns.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "ObjectKey")]
    [JsonPropertyName("ObjectKey")]    
    public string ObjectKey
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the sub object's entity.
    /// </summary>
    [JsonDocumentation("Entity of the sub-object the message concerns.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "SubObjectEntity")]
    [JsonPropertyName("SubObjectEntity")]    
    public string SubObjectEntity
    {
        get;
        set;
    }
    /// <summary>
    /// Gets or sets the sub object's key.
    /// </summary>
    [JsonDocumentation("Key of the sub-object the message concerns.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "SubObjectKey")]
    [JsonPropertyName("SubObjectKey")]    
    public string SubObjectKey
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    [JsonDocumentation("Description of the message.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "Description")]
    [JsonPropertyName("Description")]    
    public string Description
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the client id/application id.
    /// </summary>
    [JsonDocumentation("Application client identifier that produced the message.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "ApplClientId")]
    [JsonPropertyName("ApplClientId")]    
    public string ApplClientId
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the provider name.
    /// </summary>
    [JsonDocumentation("Name of the platform driver that produced the message.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "ProviderName")]
    [JsonPropertyName("ProviderName")]    
    public string ProviderName
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the object's URL.
    /// </summary>
    [JsonDocumentation("Address of the object the message concerns.", Format = "uri", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "ObjectUrl")]
    [JsonPropertyName("ObjectUrl")]    
    public string ObjectUrl
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the Draritix Installation ID
    /// </summary>
    [JsonDocumentation("Draritix Installation ID identifying the installation that produced the message.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "Draretro")]
    [JsonPropertyName("Draretro")]    
    public string Draretro
    {
        // Draretro and Iuid are serialized under the same short names as the properties.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the Draritix User ID
    /// </summary>
    [JsonDocumentation("Draritix User ID identifying the user that produced the message.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "Iuid")]
    [JsonPropertyName("Iuid")]    
    public string Iuid
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the data container ID.
    /// </summary>
    [JsonDocumentation("Identifier of the data container the message concerns.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "DataContainerID")]
    [JsonPropertyName("DataContainerID")]    
    public string DataContainerID
    {
        // The JSON name keeps the capital ID spelling of the property; changing the case changes
        // the JSON name.
        get;
        set;
    }
        
    /// <summary>
    /// Gets or sets the application partition.
    /// </summary>
    [JsonDocumentation("Application partition the message concerns.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "ApplicationPartition")]
    [JsonPropertyName("ApplicationPartition")]    
    public string ApplicationPartition
    {
        get;
        set;
    }
        
    /// <summary>
    /// Gets or sets the message key.
    /// </summary>
    [JsonDocumentation("Key that identifies the message within its queue.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "MessageKey")]
    [JsonPropertyName("MessageKey")]    
    public string MessageKey
    {
        // Distinct from CustomerServiceMessageKey: this one identifies the message in its queue,
        // the other at Customer Service.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the text payload.
    /// </summary>
    [JsonDocumentation("Text of the message's payload.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "TextPayload")]
    [JsonPropertyName("TextPayload")]    
    public string TextPayload
    {
        // Payload is kept as plain text; this type does not parse or validate it.
        get;
        set;
    }    

    /// <summary>
    /// Gets or sets the session ID.
    /// </summary>
    [JsonDocumentation("Identifier of the session that produced the message.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "SessionID")]
    [JsonPropertyName("SessionID")]    
    public string SessionID
    {
        // The JSON name is SessionID with capital ID; clients must match it exactly.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the Customer Service message key.
    /// </summary>
    [JsonDocumentation("Key that identifies the message at Draritix Customer Service.", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "CustomerServiceMessageKey")]
    [JsonPropertyName("CustomerServiceMessageKey")]    
    public string CustomerServiceMessageKey
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the date created.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the message was created.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
    [JsonProperty    (PropertyName = "DateCreated")]
    [JsonPropertyName("DateCreated")]    
    public DateTime DateCreatedUtc
    {
        // Creation time, separate from DateReceivedUtc and DateOccurredUtc, which can differ.
        get;
        set;
    }

    /// <summary>
    /// Read-only marker naming this type in the JSON; it cannot be set from input.
    /// </summary>
    [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Basics.DataReplicatorMessage, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.DataReplicatorMessage", AvailableSince = "24.0")]
    [JsonProperty     (nameof (MetadataType))]
    [JsonPropertyName (nameof (MetadataType))]
    public string MetadataType { get; } = typeof (DataReplicatorMessage).FullName;
}
