/*
 * Holds one incoming message as a flat record. Each stored property carries a column name through
 * ObtaRelbaseColumnName and one JSON name, given to both Newtonsoft.Json and System.Text.Json, so
 * either serializer writes the same keys. JsonDocumentation attributes add the descriptions,
 * examples and formats that describe the JSON shape. MetadataType is set at construction to this
 * class's full type name and has no setter, so a deserializer has no setter through which to
 * replace it. ActionTextI18N and Label are read-only, are recomputed from the stored values on
 * every read, are left out of JSON by both serializers and carry no column name.
 */
namespace Draritix.Cloud.Shared.Models;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System;
using System.Net;
using System.Text;

/// <summary>
///     A message received by Draritix Data Replicator: what changed, on which object, who
///     sent it and where in the delivery lifecycle it currently is.
/// </summary>
[JsonDocumentation(
    "A message received by Draritix Data Replicator: what changed, on which object, who sent it and where in the delivery lifecycle it currently is.",
    Title = "Incoming Message",
    AvailableSince = "22.0"
)]
public class IncomingMessageModel
{
    /// <summary>
    ///     Full name of the .NET type this object serializes as, so any consumer — the application
    ///     or an LLM reading the documentation — knows what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.IncomingMessageModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.IncomingMessageModel",
        AvailableSince = "24.0"
    )]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(IncomingMessageModel).FullName;

    /// <summary>
    ///     Unique identifier of this incoming message.
    /// </summary>
    [ObtaRelbaseColumnName("uid")]
    [JsonDocumentation(
        "Unique identifier of this incoming message.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0"
    )]
    [JsonProperty("Uid")]
    [System.Text.Json.Serialization.JsonPropertyName("Uid")]
    public Guid Uid { get; set; }

    /// <summary>
    ///     Name of the party this incoming message concerns.
    /// </summary>
    [ObtaRelbaseColumnName("pty_name")]
    [JsonDocumentation(
        "Name of the party (organisation) this incoming message concerns.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("PartyName")]
    [System.Text.Json.Serialization.JsonPropertyName("PartyName")]
    public string PartyName { get; set; }

    /// <summary>
    ///     Identifier of the party this incoming message concerns.
    /// </summary>
    [ObtaRelbaseColumnName("pty_id")]
    [JsonDocumentation(
        "Identifier of the party (organisation) this incoming message concerns.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("PartyId")]
    [System.Text.Json.Serialization.JsonPropertyName("PartyId")]
    public long? PartyId { get; set; }

    /// <summary>
    ///     Sequence of this incoming message.
    /// </summary>
    [ObtaRelbaseColumnName("seq")]
    [JsonDocumentation(
        "Sequence number of this incoming message.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("Seq")]
    [System.Text.Json.Serialization.JsonPropertyName("Seq")]
    public long Seq { get; set; }

    /// <summary>
    ///     Receiving URL.
    /// </summary>
    [ObtaRelbaseColumnName("receiving_url")]
    [JsonDocumentation(
        "URL this incoming message was received on.",
        Format = "uri",
        AvailableSince = "22.0"
    )]
    [JsonProperty("ReceivingUrl")]
    [System.Text.Json.Serialization.JsonPropertyName("ReceivingUrl")]
    public string ReceivingUrl { get; set; }

    /// <summary>
    ///     Type.
    /// </summary>
    [ObtaRelbaseColumnName("type")]
    [JsonDocumentation(
        "Kind of this incoming message.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("Type")]
    [System.Text.Json.Serialization.JsonPropertyName("Type")]
    public string Type { get; set; }

    /// <summary>
    ///     Verb.
    /// </summary>
    [ObtaRelbaseColumnName("verb")]
    [JsonDocumentation(
        "HTTP verb this incoming message was received with.",
        Example = "POST",
        AvailableSince = "22.0"
    )]
    [JsonProperty("Verb")]
    [System.Text.Json.Serialization.JsonPropertyName("Verb")]
    public string Verb { get; set; }

    /// <summary>
    ///     External IP address of the last hop that presented the message.
    /// </summary>
    [ObtaRelbaseColumnName("ip_address_external_sender")]
    [JsonDocumentation(
        "External IP address of the last network hop that sent this incoming message, in IPv6 notation.",
        Example = "2001:db8::1",
        Format = "ipv6",
        AvailableSince = "22.0"
    )]
    [JsonProperty("IpAddressExternalSender")]
    [System.Text.Json.Serialization.JsonPropertyName("IpAddressExternalSender")]
    public IPAddress IpAddressExternalSender { get; set; }

    /// <summary>
    ///     Date received.
    /// </summary>
    [ObtaRelbaseColumnName("date_received")]
    [JsonDocumentation(
        "Moment (UTC) this incoming message was received.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("DateReceived")]
    [System.Text.Json.Serialization.JsonPropertyName("DateReceived")]
    public DateTime DateReceived { get; set; }

    /// <summary>
    ///     Forwarded flag.
    /// </summary>
    [ObtaRelbaseColumnName("forwarded_flag")]
    [JsonDocumentation(
        "Whether this incoming message has been forwarded.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("Forwarded")]
    [System.Text.Json.Serialization.JsonPropertyName("Forwarded")]
    public bool Forwarded { get; set; }

    /// <summary>
    ///     Message code.
    /// </summary>
    [ObtaRelbaseColumnName("forwarded_message_code")]
    [JsonDocumentation(
        "Message code recorded when this incoming message was forwarded.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("ForwardedMessageCode")]
    [System.Text.Json.Serialization.JsonPropertyName("ForwardedMessageCode")]
    public string ForwardedMessageCode { get; set; }

    /// <summary>
    ///     Action to be taken.
    /// </summary>
    [ObtaRelbaseColumnName("action")]
    [JsonDocumentation(
        "Action this incoming message reports: I for insert, U for update or D for delete.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("Action")]
    [System.Text.Json.Serialization.JsonPropertyName("Action")]
    public string Action { get; set; }

    /// <summary>
    ///     Action with I18N key.
    /// </summary>
    [JsonDocumentation(
        "Translation key for the action of this incoming message, or the raw action when it does not map to a known one. Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0"
    )]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string ActionTextI18N
    {
        // Computed on each read with no caching, so the result always follows the current value of
        // Action; it has no column attribute and no setter, so nothing is stored for it.
        get
        {
            // A C# string switch compares with ordinal, case-sensitive equality, so only the
            // upper-case letters I, U and D map to keys; a lower-case "i" or a padded " I" falls
            // through to the default branch. A null Action matches no case label and also reaches
            // the default.
            switch (Action)
            {
                // Example: Action "I" returns "fenladex_cloud_insert", a translation key that a
                // caller can look up rather than show as it stands.
                case "I":
                    return "fenladex_cloud_insert";
                // Action "U" yields the update key; the three keys share one prefix and differ
                // only in the trailing word insert, update or delete.
                case "U":
                    return "fenladex_cloud_update";
                // Action "D" yields the delete key. No other letters are recognised here, so any
                // further action code comes back through the default branch as its raw value.
                case "D":
                    return "fenladex_cloud_delete";
                // The fallback returns the value unchanged instead of throwing: "X" returns "X",
                // an empty string returns an empty string, and null returns null, so a caller that
                // treats the result as a key must handle null.
                default:
                    // The translation keys and the raw value come back through the same property,
                    // so a caller can only tell whether a value was mapped by comparing the result
                    // with Action.
                    return Action;
            }
        }
    }

    /// <summary>
    ///     Object Entity.
    /// </summary>
    [ObtaRelbaseColumnName("object_entity")]
    [JsonDocumentation(
        "Entity this incoming message concerns.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("ObjectEntity")]
    [System.Text.Json.Serialization.JsonPropertyName("ObjectEntity")]
    public string ObjectEntity { get; set; }

    /// <summary>
    ///     Object Key.
    /// </summary>
    [ObtaRelbaseColumnName("object_key")]
    [JsonDocumentation(
        "Key of the object this incoming message concerns.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("ObjectKey")]
    [System.Text.Json.Serialization.JsonPropertyName("ObjectKey")]
    public string ObjectKey { get; set; }

    /// <summary>
    ///     Description.
    /// </summary>
    [ObtaRelbaseColumnName("description")]
    [JsonDocumentation(
        "Description of this incoming message.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("Description")]
    [System.Text.Json.Serialization.JsonPropertyName("Description")]
    public string Description { get; set; }

    /// <summary>
    ///     Application Client.
    /// </summary>
    [ObtaRelbaseColumnName("appl_client_id")]
    [JsonDocumentation(
        "Application client identifier that sent this incoming message.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("ClientId")]
    [System.Text.Json.Serialization.JsonPropertyName("ClientId")]
    public string ClientId { get; set; }

    /// <summary>
    ///     Provider Name
    /// </summary>
    [ObtaRelbaseColumnName("provider_name")]
    [JsonDocumentation(
        "System name of the Draritix driver that produced this incoming message.",
        Example = "ExactOnlineRest",
        AvailableSince = "22.0"
    )]
    [JsonProperty("ProviderName")]
    [System.Text.Json.Serialization.JsonPropertyName("ProviderName")]
    public string ProviderName { get; set; }

    /// <summary>
    ///     License Contract.
    /// </summary>
    [ObtaRelbaseColumnName("license_contract_code")]
    [JsonDocumentation(
        "Contract code of the licence active when this incoming message was received.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("LicenseContractCode")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseContractCode")]
    public string LicenseContractCode { get; set; }

    /// <summary>
    ///     Object URL.
    /// </summary>
    [ObtaRelbaseColumnName("object_url")]
    [JsonDocumentation(
        "URL of the object this incoming message concerns.",
        Format = "uri",
        AvailableSince = "22.0"
    )]
    [JsonProperty("ObjectUrl")]
    [System.Text.Json.Serialization.JsonPropertyName("ObjectUrl")]
    public string ObjectUrl { get; set; }

    /// <summary>
    ///     Draretro.
    /// </summary>
    [ObtaRelbaseColumnName("draretro")]
    [JsonDocumentation(
        "Draritix installation identifier of the sender of this incoming message.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("Draretro")]
    [System.Text.Json.Serialization.JsonPropertyName("Draretro")]
    public string Draretro { get; set; }

    /// <summary>
    ///     Iuid.
    /// </summary>
    [ObtaRelbaseColumnName("iuid")]
    [JsonDocumentation(
        "Draritix user identifier of the sender of this incoming message.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("Iuid")]
    [System.Text.Json.Serialization.JsonPropertyName("Iuid")]
    public string Iuid { get; set; }

    /// <summary>
    ///     Session.
    /// </summary>
    [ObtaRelbaseColumnName("session_id")]
    [JsonDocumentation(
        "Identifier of the session that sent this incoming message.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("SessionId")]
    [System.Text.Json.Serialization.JsonPropertyName("SessionId")]
    public string SessionId { get; set; }

    /// <summary>
    ///     Draritix Data Replicator Data Container.
    /// </summary>
    [ObtaRelbaseColumnName("data_container_id")]
    [JsonDocumentation(
        "Identifier of the data container this incoming message concerns.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("DataContainerId")]
    [System.Text.Json.Serialization.JsonPropertyName("DataContainerId")]
    public string DataContainerId { get; set; }

    /// <summary>
    ///     Draritix Data Replicator Partition.
    /// </summary>
    [ObtaRelbaseColumnName("appl_partition_c")]
    [JsonDocumentation(
        "Application partition this incoming message concerns.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("Partition")]
    [System.Text.Json.Serialization.JsonPropertyName("Partition")]
    public string Partition { get; set; }

    /// <summary>
    ///     Message key.
    /// </summary>
    [ObtaRelbaseColumnName("message_key")]
    [JsonDocumentation(
        "Key of this incoming message, used for deduplication.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("MessageKey")]
    [System.Text.Json.Serialization.JsonPropertyName("MessageKey")]
    public string MessageKey { get; set; }

    /// <summary>
    ///     CS message key.
    /// </summary>
    [ObtaRelbaseColumnName("cs_message_key")]
    [JsonDocumentation(
        "Key linking this incoming message to its Draritix Customer Service message, when one exists.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("CsMessageKey")]
    [System.Text.Json.Serialization.JsonPropertyName("CsMessageKey")]
    public string CsMessageKey { get; set; }

    /// <summary>
    ///    Sub object entity.
    /// </summary>
    [ObtaRelbaseColumnName("subobject_entity")]
    [JsonDocumentation(
        "Sub-entity this incoming message concerns, when it concerns a nested object.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("SubObjectEntity")]
    [System.Text.Json.Serialization.JsonPropertyName("SubObjectEntity")]
    public string SubObjectEntity { get; set; }

    /// <summary>
    ///     Sub object key.
    /// </summary>
    [ObtaRelbaseColumnName("subobject_key")]
    [JsonDocumentation(
        "Key of the sub-object this incoming message concerns, when it concerns a nested object.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("SubObjectKey")]
    [System.Text.Json.Serialization.JsonPropertyName("SubObjectKey")]
    public string SubObjectKey { get; set; }

    /// <summary>
    ///     Date Occurred.
    /// </summary>
    [ObtaRelbaseColumnName("date_occurred")]
    [JsonDocumentation(
        "Moment (UTC) the change reported by this incoming message occurred.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("DateOccurred")]
    [System.Text.Json.Serialization.JsonPropertyName("DateOccurred")]
    public DateTime? DateOccurred { get; set; }

    /// <summary>
    ///     Date Occurred Server Local.
    /// </summary>
    [ObtaRelbaseColumnName("date_occurred_server_local")]
    [JsonDocumentation(
        "Moment the change reported by this incoming message occurred, in the local time of the server that received it.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("DateOccurredServerLocal")]
    [System.Text.Json.Serialization.JsonPropertyName("DateOccurredServerLocal")]
    public DateTime DateOccurredServerLocal { get; set; }

    /// <summary>
    ///     Text payload.
    /// </summary>
    [ObtaRelbaseColumnName("text_payload")]
    [JsonDocumentation(
        "Payload of this incoming message, as text.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("TextPayload")]
    [System.Text.Json.Serialization.JsonPropertyName("TextPayload")]
    public string TextPayload { get; set; }

    /// <summary>
    ///     Date The Message Was Forwarded.
    /// </summary>
    [ObtaRelbaseColumnName("date_forwarded")]
    [JsonDocumentation(
        "Moment (UTC) this incoming message was forwarded. Absent when it has not been forwarded.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("DateForwarded")]
    [System.Text.Json.Serialization.JsonPropertyName("DateForwarded")]
    public DateTime? DateForwarded { get; set; }

    /// <summary>
    ///     Creation date.
    /// </summary>
    [ObtaRelbaseColumnName("date_created")]
    [JsonDocumentation(
        "Moment (UTC) this incoming message was created.",
        AvailableSince = "22.0"
    )]
    [JsonProperty("DateCreated")]
    [System.Text.Json.Serialization.JsonPropertyName("DateCreated")]
    public DateTime DateCreated { get; set; }

    /// <summary>
    ///     Label.
    /// </summary>
    [JsonDocumentation(
        "Display label combining the unique identifier, party name, data container, partition, object entity and object key of this incoming message. Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0"
    )]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Label
    {
        // Rebuilt on every read from six stored values in a fixed order: Uid, a colon and a space,
        // then PartyName, DataContainerId, Partition, ObjectEntity and ObjectKey, with one space
        // before each after the party name. Type, Action and the sub-object pair are not part of
        // it.
        get
        {
            // The capacity of 128 characters only sizes the first buffer; a longer label makes the
            // builder grow, so long names or keys are never cut off. The Uid and its colon use 38
            // of those characters before the party name.
            StringBuilder sbLabel = new(128);

            // A Guid appends in its default hyphenated form of 36 characters, for example
            // 3f2504e0-4f89-11d3-9a0c-0305e82c3301. Uid is documented as unique, so the leading
            // Uid keeps two labels apart even when every other part matches.
            sbLabel.Append(Uid);
            // The identifier is followed by a colon and a space, unlike the single spaces between
            // the later parts, which sets it apart from the descriptive fields.
            sbLabel.Append(": ");
            // Appending a null string adds nothing, so a message with no PartyName yields the Uid
            // and ": " followed directly by the next separator space.
            sbLabel.Append(PartyName);
            // Separators are appended whether or not the neighbouring value is present. The label
            // therefore always has four single-space separators after the colon, and a missing
            // part shows up as a doubled space.
            sbLabel.Append(' ');
            // Worked example: PartyName "North", DataContainerId null, Partition "P1",
            // ObjectEntity "Order" and ObjectKey "42" give "3f2504e0-4f89-11d3-9a0c-0305e82c3301:
            // North  P1 Order 42", with two spaces where the container would be.
            sbLabel.Append(DataContainerId);
            sbLabel.Append(' ');
            sbLabel.Append(Partition);
            sbLabel.Append(' ');
            // Values are appended as they are, without quoting or escaping, so a space inside
            // ObjectEntity or ObjectKey means splitting the label on spaces does not reliably give
            // back its parts.
            sbLabel.Append(ObjectEntity);
            sbLabel.Append(' ');
            // ObjectKey ends the label with no trailing separator, so a null key leaves the label
            // ending in the space after ObjectEntity.
            sbLabel.Append(ObjectKey);

            // A new string is built on every read, so reading Label in a loop allocates each time;
            // a caller that needs it repeatedly can keep the returned value.
            return sbLabel.ToString();
        }
    }
}
