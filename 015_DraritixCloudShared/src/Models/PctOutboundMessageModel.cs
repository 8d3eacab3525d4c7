using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System.Net;
using System.Text;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Meant for an outbound forwarding message on a party contract.
/// </summary>
[JsonDocumentation(
    "A message on a party contract queued for outbound forwarding: what changed, on which object, who sent it and where in the delivery lifecycle it currently is.",
    Title = "Party Contract Outbound Message",
    AvailableSince = "22.0"
)]
public class PctOutboundMessageModel
{
    /// <summary>
    /// Full name of the .NET type of this object, so that a reader of the JSON can tell which shape it has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PctOutboundMessageModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.PctOutboundMessageModel",
        AvailableSince = "24.0"
    )]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(PctOutboundMessageModel).FullName;

    /// <summary>
    /// The identifier.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of this outbound message.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")][System.Text.Json.Serialization.JsonPropertyName("Uid")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Name of the party.
    /// </summary>
    [JsonDocumentation(
        "Name of the party (organisation) this outbound message concerns.",
        AvailableSince = "22.0"
    )]

    [ObtaRelbaseColumnName("pty_name")]
    [JsonProperty("PartyName")][System.Text.Json.Serialization.JsonPropertyName("PartyName")]
    public string PartyName { get; set; }

    /// <summary>
    /// Identifier of the party.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the party (organisation) this outbound message concerns.",
        AvailableSince = "22.0"
    )]

    [ObtaRelbaseColumnName("pty_id")]
    [JsonProperty("PartyId")][System.Text.Json.Serialization.JsonPropertyName("PartyId")]
    public long? PartyId { get; set; }

    /// <summary>
    /// The sequence number.
    /// </summary>
    [JsonDocumentation(
        "Sequence number of this outbound message.",
        AvailableSince = "22.0"
    )]

    [ObtaRelbaseColumnName("seq")]
    [JsonProperty("Seq")][System.Text.Json.Serialization.JsonPropertyName("Seq")]
    public long Seq { get; set; }

    /// <summary>
    /// URL the message was originally received on.
    /// </summary>
    [JsonDocumentation(
        "URL the underlying incoming message was originally received on.",
        Format = "uri",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("receiving_url")]
    [JsonProperty("ReceivingUrl")][System.Text.Json.Serialization.JsonPropertyName("ReceivingUrl")]
    public string ReceivingUrl { get; set; }

    /// <summary>
    /// Kind of message.
    /// </summary>
    [JsonDocumentation(
        "Kind of this outbound message.",
        AvailableSince = "22.0"
    )]

    [ObtaRelbaseColumnName("type")]
    [JsonProperty("Type")][System.Text.Json.Serialization.JsonPropertyName("Type")]
    public string Type { get; set; }

    /// <summary>
    /// HTTP verb the message was originally received with.
    /// </summary>
    [JsonDocumentation(
        "HTTP verb the underlying incoming message was originally received with.",
        Example = "POST",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("verb")]
    [JsonProperty("Verb")][System.Text.Json.Serialization.JsonPropertyName("Verb")]
    public string Verb { get; set; }

    /// <summary>
    /// External IP address of the last network hop that sent the underlying incoming message, in IPv6 notation.
    /// </summary>
    [JsonDocumentation(
        "External IP address of the last network hop that sent the underlying incoming message, in IPv6 notation.",
        Example = "2001:db8::1",
        Format = "ipv6",
        AvailableSince = "22.0"
    )]

    [ObtaRelbaseColumnName("ip_address_external_sender")]
    [JsonProperty("IpAddressExternalSender")][System.Text.Json.Serialization.JsonPropertyName("IpAddressExternalSender")]
    public IPAddress IpAddressExternalSender { get; set; }

    /// <summary>
    /// Date and time UTC the change was received.
    /// </summary>
    [JsonDocumentation(
        "Moment (UTC) the underlying incoming message was received.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("date_received")]
    [JsonProperty("DateReceived")][System.Text.Json.Serialization.JsonPropertyName("DateReceived")]
    public DateTime DateReceived { get; set; }

    /// <summary>
    /// Action: I for insert, U for update, D for delete.
    /// </summary>
    [JsonDocumentation(
        "Action this outbound message reports: I for insert, U for update or D for delete.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("action")]
    [JsonProperty("Action")][System.Text.Json.Serialization.JsonPropertyName("Action")]
    public string Action { get; set; }

    /// <summary>
    /// Translation key of the action.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [JsonDocumentation(
        "Translation key for the action of this outbound message, or the raw action when it does not map to a known one. Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0"
    )]
    public string ActionTextI18N => Action switch
    {
        "I" => "fenladex_cloud_insert",
        "U" => "fenladex_cloud_update",
        "D" => "fenladex_cloud_delete",
        _ => Action
    };

    /// <summary>
    /// Entity the message concerns.
    /// </summary>
    [JsonDocumentation(
        "Entity this outbound message concerns.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("object_entity")]
    [JsonProperty("ObjectEntity")][System.Text.Json.Serialization.JsonPropertyName("ObjectEntity")]
    public string ObjectEntity { get; set; }

    /// <summary>
    /// Key of the object.
    /// </summary>
    [JsonDocumentation(
        "Key of the object this outbound message concerns.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("object_key")]
    [JsonProperty("ObjectKey")][System.Text.Json.Serialization.JsonPropertyName("ObjectKey")]
    public string ObjectKey { get; set; }

    /// <summary>
    /// Description.
    /// </summary>
    [JsonDocumentation(
        "Description of this outbound message.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("description")]
    [JsonProperty("Description")][System.Text.Json.Serialization.JsonPropertyName("Description")]
    public string Description { get; set; }

    /// <summary>
    /// Client identifier of the application sending the data message.
    /// </summary>
    [JsonDocumentation(
        "Application client identifier that sent the underlying incoming message.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("appl_client_id")]
    [JsonProperty("ClientId")][System.Text.Json.Serialization.JsonPropertyName("ClientId")]
    public string ClientId { get; set; }

    /// <summary>
    /// Driver that produced the message.
    /// </summary>
    [JsonDocumentation(
        "System name of the Draritix driver that produced this outbound message.",
        Example = "ExactOnlineRest",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("provider_name")]
    [JsonProperty("ProviderName")][System.Text.Json.Serialization.JsonPropertyName("ProviderName")]
    public string ProviderName { get; set; }

    /// <summary>
    /// License contract code.
    /// </summary>
    [JsonDocumentation(
        "Contract code of the licence active when the underlying incoming message was received.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("license_contract_code")]
    [JsonProperty("LicenseContractCode")][System.Text.Json.Serialization.JsonPropertyName("LicenseContractCode")]
    public string LicenseContractCode { get; set; }

    /// <summary>
    /// Link towards the object.
    /// </summary>
    [JsonDocumentation(
        "URL of the object this outbound message concerns.",
        Format = "uri",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("object_url")]
    [JsonProperty("ObjectUrl")][System.Text.Json.Serialization.JsonPropertyName("ObjectUrl")]
    public string ObjectUrl { get; set; }

    /// <summary>
    /// DRARETRO.
    /// </summary>
    [JsonDocumentation(
        "Draritix installation identifier of the sender of the underlying incoming message.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("draretro")]
    [JsonProperty("Draretro")][System.Text.Json.Serialization.JsonPropertyName("Draretro")]
    public string Draretro { get; set; }

    /// <summary>
    /// IUID.
    /// </summary>
    [JsonDocumentation(
        "Draritix user identifier of the sender of the underlying incoming message.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("iuid")]
    [JsonProperty("Iuid")][System.Text.Json.Serialization.JsonPropertyName("Iuid")]
    public string Iuid { get; set; }

    /// <summary>
    /// Identifier of the sending session.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the session that sent the underlying incoming message.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("session_id")]
    [JsonProperty("SessionId")][System.Text.Json.Serialization.JsonPropertyName("SessionId")]
    public string SessionId { get; set; }

    /// <summary>
    /// Identifier of the data container.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the data container this outbound message concerns.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("data_container_id")]
    [JsonProperty("DataContainerId")][System.Text.Json.Serialization.JsonPropertyName("DataContainerId")]
    public string DataContainerId { get; set; }

    /// <summary>
    /// Application partition.
    /// </summary>
    [JsonDocumentation(
        "Application partition this outbound message concerns.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("appl_partition_c")]
    [JsonProperty("Partition")][System.Text.Json.Serialization.JsonPropertyName("Partition")]
    public string Partition { get; set; }

    /// <summary>
    /// Key of message for deduplication.
    /// </summary>
    [JsonDocumentation(
        "Key of this outbound message, used for deduplication.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("message_key")]
    [JsonProperty("MessageKey")][System.Text.Json.Serialization.JsonPropertyName("MessageKey")]
    public string MessageKey { get; set; }

    /// <summary>
    /// Key of the related customer service message.
    /// </summary>
    [JsonDocumentation(
        "Key linking this outbound message to its Draritix Customer Service message, when one exists.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("cs_message_key")]
    [JsonProperty("CsMessageKey")][System.Text.Json.Serialization.JsonPropertyName("CsMessageKey")]
    public string CsMessageKey { get; set; }

    /// <summary>
    /// Sub-entity the message concerns.
    /// </summary>
    [JsonDocumentation(
        "Sub-entity this outbound message concerns, when it concerns a nested object.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("subobject_entity")]
    [JsonProperty("SubObjectEntity")][System.Text.Json.Serialization.JsonPropertyName("SubObjectEntity")]
    public string SubObjectEntity { get; set; }

    /// <summary>
    /// Key of the sub-object.
    /// </summary>
    [JsonDocumentation(
        "Key of the sub-object this outbound message concerns, when it concerns a nested object.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("subobject_key")]
    [JsonProperty("SubObjectKey")][System.Text.Json.Serialization.JsonPropertyName("SubObjectKey")]
    public string SubObjectKey { get; set; }

    /// <summary>
    /// Date and time UTC the change occurred.
    /// </summary>
    [JsonDocumentation(
        "Moment (UTC) the change reported by this outbound message occurred.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("date_occurred")]
    [JsonProperty("DateOccurred")][System.Text.Json.Serialization.JsonPropertyName("DateOccurred")]
    public DateTime? DateOccurred { get; set; }

    /// <summary>
    /// Date and time the change occurred, in server local time.
    /// </summary>
    [JsonDocumentation(
        "Moment the change reported by this outbound message occurred, in the local time of the server that received it.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("date_occurred_server_local")]
    [JsonProperty("DateOccurredServerLocal")][System.Text.Json.Serialization.JsonPropertyName("DateOccurredServerLocal")]
    public DateTime? DateOccurredServerLocal { get; set; }

    /// <summary>
    /// Payload as text.
    /// </summary>
    [JsonDocumentation(
        "Payload of this outbound message, as text.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("text_payload")]
    [JsonProperty("TextPayload")][System.Text.Json.Serialization.JsonPropertyName("TextPayload")]
    public string TextPayload { get; set; }

    /// <summary>
    /// Date and time UTC the message was created.
    /// </summary>
    [JsonDocumentation(
        "Moment (UTC) this outbound message was created.",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("date_created")]
    [JsonProperty("DateCreated")][System.Text.Json.Serialization.JsonPropertyName("DateCreated")]
    public DateTime DateCreated { get; set; }

    /// <summary>
    /// Label to display.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [JsonDocumentation(
        "Display label combining the unique identifier, party name, data container, partition, object entity and object key of this outbound message. Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0"
    )]
    public string Label
    {
        // The label is recomputed on every read from the current field values and is not stored,
        // so it always matches the object, at the cost of a new string per access.
        get
        {
            // 128 is an initial capacity, not a limit. The 36-character Guid plus 6 separator
            // characters leaves about 86 for the other five fields before the builder enlarges
            // itself, and nothing is truncated.
            var builder = new StringBuilder(128);

            // The Guid is written in its hyphenated form, and an unset Uid shows as all zeros.
            // Because the uid leads the label, two messages with the same party, container and
            // object still get distinct labels.
            builder.Append(Uid);
            // The colon sets the identifier apart from the descriptive part, so the label can be
            // cut at the first ": " to recover the uid. The Guid format never contains that
            // sequence.
            builder.Append(": ");
            // A party name often contains spaces, as in "Draritix B.V.", so the single-space
            // separators that follow cannot be used to split the label back into fields.
            builder.Append(PartyName);
            builder.Append(' ');
            // A null or empty value appends nothing while its separator is still written. A
            // message without a container gives two adjacent spaces, and every field keeps its
            // place in the sequence.
            builder.Append(DataContainerId);
            builder.Append(' ');
            // The partition sits between the container and the entity, matching the order of the
            // statistic row's label after the party name, so labels from both models line up when
            // shown together.
            builder.Append(Partition);
            builder.Append(' ');
            // Only the entity is written, not the sub-entity. Messages about lines of the same
            // invoice differ here only by uid and object key.
            builder.Append(ObjectEntity);
            builder.Append(' ');
            // The object key ends the label. For uid U, party "P", container "C1", partition
            // "001", entity "SalesInvoices" and key "42", the result is "U: P C1 001 SalesInvoices
            // 42". A null key leaves a trailing space.
            builder.Append(ObjectKey);

            // The result is used only for display and is excluded from both JSON serializers.
            // Changing its format does not affect stored data or the JSON shape.
            return builder.ToString();
        }
    }
}
