using Draritix.Basics;
using Draritix.Data;

using Microsoft.AspNetCore.Http;

using Newtonsoft.Json;

using System.Text;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Route types of incoming messages.
/// </summary>
public static class IncomingMessageRouteType
{
    /// <summary>
    /// Data Replicator.
    /// </summary>
    public const string DataReplicator = "D";

    /// <summary>
    /// Normal.
    /// </summary>
    public const string Normal = "N";

    /// <summary>
    /// To get the text.
    /// </summary>
    /// <param name="owner">Where does this come from?</param>
    /// <param name="executionOptions">What are the options?</param>
    /// <param name="type">Which route type to get.</param>
    /// <returns>The translated text, or the type itself when unknown.</returns>
    public static string GetTypeName(GlobalState owner, ExecutionOptions executionOptions, string type)
    {
        // Matching is exact and case-sensitive against the one-letter route codes, so "d" or "N "
        // fall through to the default branch. A null type also reaches the default branch and
        // comes back as null.
        switch (type)
        {
            // The route codes are the constants declared above. Changing a constant's value
            // changes which stored values match here, while rows already holding the old letter
            // drop to the default branch.
            case DataReplicator:
                // The label comes from the translation table for the caller's owner and options,
                // so the same code can yield different text per language. Only the key chosen here
                // is fixed.
                return DefaultCloudTranslations.fenladex_cloud_male(owner, executionOptions);
            // Each constant maps to its own translation key. Adding a route type needs both a new
            // constant and a new case here, or its raw letter is shown as the label.
            case Normal:
                return DefaultCloudTranslations.fenladex_cloud_female(owner, executionOptions);
            // Unknown codes are returned untranslated rather than rejected, so a screen listing
            // route types still shows something for values this switch does not know.
            default:
                return type;
        }
    }
}

/// <summary>
/// Aggregated statistics of incoming messages.
/// </summary>
[JsonDocumentation(
    "Aggregated counters for incoming Data Replicator messages of one type, action and period, grouped by data container and partition.",
    Title = "Incoming Message Statistic",
    AvailableSince = "22.0"
)]
public class IncomingMessageStatisticModel
{
    /// <summary>
    /// The structural identifier.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of this aggregated statistic row.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]

    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")][System.Text.Json.Serialization.JsonPropertyName("Uid")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Name of the party.
    /// </summary>
    [JsonDocumentation(
        "Name of the party the aggregated messages were received for.",
        Example = "Draritix B.V.",
        AvailableSince = "22.0")]

    [ObtaRelbaseColumnName("pty_name")]
    [JsonProperty("PartyName")][System.Text.Json.Serialization.JsonPropertyName("PartyName")]
    public string PartyName { get; set; }

    /// <summary>
    /// Identifier of the party.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the party the aggregated messages were received for.",
        Example = "12345",
        AvailableSince = "22.0")]

    [ObtaRelbaseColumnName("pty_id")]
    [JsonProperty("PartyId")][System.Text.Json.Serialization.JsonPropertyName("PartyId")]
    public long? PartyId { get; set; }

    /// <summary>
    /// The sequence number.
    /// </summary>
    [JsonDocumentation(
        "Sequence number of this aggregated statistic row.",
        Example = "42",
        AvailableSince = "22.0")]

    [ObtaRelbaseColumnName("seq")]
    [JsonProperty("Seq")][System.Text.Json.Serialization.JsonPropertyName("Seq")]
    public long Seq { get; set; }

    /// <summary>
    /// URL that received the messages.
    /// </summary>
    [JsonDocumentation(
        "URL that received the aggregated messages.",
        Format = "uri",
        Example = "https://cloud.example/api/v1/datareplicator/incoming",
        AvailableSince = "22.0")]

    [ObtaRelbaseColumnName("receiving_url")]
    [JsonProperty("ReceivingUrl")][System.Text.Json.Serialization.JsonPropertyName("ReceivingUrl")]
    public string ReceivingUrl { get; set; }

    /// <summary>
    /// Type of the change event.
    /// </summary>
    [JsonDocumentation(
        "Type of the aggregated change event.",
        Example = "Row",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("type")]
    [JsonProperty("Type")][System.Text.Json.Serialization.JsonPropertyName("Type")]
    public string Type { get; set; }

    /// <summary>
    /// Action: I for insert, U for update, D for delete.
    /// </summary>
    [JsonDocumentation(
        "Single-letter code of the aggregated action: I for insert, U for update, D for delete.",
        Example = "I",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("action")]
    [JsonProperty("Action")][System.Text.Json.Serialization.JsonPropertyName("Action")]
    public string Action { get; set; }

    /// <summary>
    /// Translation key of the action.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0"
    )]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [System.ComponentModel.Localizable(false)]
    public string ActionTextI18N => Action switch
    {
        "I" => "fenladex_cloud_insert",
        "U" => "fenladex_cloud_update",
        "D" => "fenladex_cloud_delete",
        _ => Action
    };

    /// <summary>
    /// What does the incoming message concern?
    /// </summary>
    [JsonDocumentation(
        "Name of the entity the aggregated messages concern.",
        Example = "SalesInvoices",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("object_entity")]
    [JsonProperty("ObjectEntity")][System.Text.Json.Serialization.JsonPropertyName("ObjectEntity")]
    public string ObjectEntity { get; set; }

    /// <summary>
    /// What does the incoming message concern?
    /// </summary>
    [JsonDocumentation(
        "Name of the sub-entity the aggregated messages concern, when the entity is nested.",
        Example = "SalesInvoiceLines",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("subobject_entity")]
    [JsonProperty("SubObjectEntity")][System.Text.Json.Serialization.JsonPropertyName("SubObjectEntity")]
    public string SubObjectEntity { get; set; }

    /// <summary>
    /// Data container the messages were received for.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the data container the aggregated messages were received for.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("data_container_id")]
    [JsonProperty("DataContainerId")][System.Text.Json.Serialization.JsonPropertyName("DataContainerId")]
    public string DataContainerId { get; set; }

    /// <summary>
    /// Partition the messages were received for.
    /// </summary>
    [JsonDocumentation(
        "Application partition code the aggregated messages were received for.",
        Example = "001",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("appl_partition_c")]
    [JsonProperty("Partition")][System.Text.Json.Serialization.JsonPropertyName("Partition")]
    public string Partition { get; set; }

    /// <summary>
    /// Period the aggregation covers.
    /// </summary>
    [JsonDocumentation(
        "Calendar period the aggregation covers.",
        Example = "2026-09",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("period")]
    [JsonProperty("Period")][System.Text.Json.Serialization.JsonPropertyName("Period")]
    public string Period { get; set; }

    /// <summary>
    /// Key of the partition.
    /// </summary>
    [JsonDocumentation(
        "Key of the partition the aggregated messages were received for.",
        Example = "001",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("partition_key")]
    [JsonProperty("PartitionKey")][System.Text.Json.Serialization.JsonPropertyName("PartitionKey")]
    public string PartitionKey { get; set; }

    /// <summary>
    /// Name of the driver that produced the messages.
    /// </summary>
    [JsonDocumentation(
        "Name of the driver that produced the aggregated messages.",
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
        "License contract code the aggregated messages were billed under.",
        Example = "ABC123",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("license_contract_code")]
    [JsonProperty("LicenseContractCode")][System.Text.Json.Serialization.JsonPropertyName("LicenseContractCode")]
    public string LicenseContractCode { get; set; }

    /// <summary>
    /// Forwarded message code.
    /// </summary>
    [JsonDocumentation(
        "Message code under which the aggregated messages were forwarded.",
        Example = "itgencld100",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("forwarded_message_code")]
    [JsonProperty("ForwardedMessageCode")][System.Text.Json.Serialization.JsonPropertyName("ForwardedMessageCode")]
    public string ForwardedMessageCode { get; set; }

    /// <summary>
    /// Number of messages aggregated.
    /// </summary>
    [JsonDocumentation(
        "Number of individual messages aggregated into this row.",
        Example = "42",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("cnt")]
    [JsonProperty("Count")][System.Text.Json.Serialization.JsonPropertyName("Count")]
    public long Count { get; set; }

    /// <summary>
    /// Number of batches the messages were sent in.
    /// </summary>
    [JsonDocumentation(
        "Number of delivery batches the aggregated messages were sent in.",
        Example = "3",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("batch_cnt")]
    [JsonProperty("BatchCount")][System.Text.Json.Serialization.JsonPropertyName("BatchCount")]
    public long BatchCount { get; set; }

    /// <summary>
    /// Date and time the first aggregated message was received.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC at which the first aggregated message was received.",
        Example = "2026-09-01T00:00:00Z",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("date_received_first")]
    [JsonProperty("DateReceivedFirst")][System.Text.Json.Serialization.JsonPropertyName("DateReceivedFirst")]
    public DateTime DateReceivedFirst { get; set; }

    /// <summary>
    /// Date and time the last aggregated message was received.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC at which the last aggregated message was received.",
        Example = "2026-09-26T23:59:59Z",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("date_received_last")]
    [JsonProperty("DateReceivedLast")][System.Text.Json.Serialization.JsonPropertyName("DateReceivedLast")]
    public DateTime DateReceivedLast { get; set; }

    /// <summary>
    /// Date and time this row was created.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC at which this aggregated statistic row was created.",
        Example = "2026-09-26T23:59:59Z",
        AvailableSince = "22.0"
    )]
    [ObtaRelbaseColumnName("date_created")]
    [JsonProperty("DateCreated")][System.Text.Json.Serialization.JsonPropertyName("DateCreated")]
    public DateTime DateCreated { get; set; }

    /// <summary>
    /// Label to display.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0"
    )]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Label
    {
        // The label is rebuilt on every read and never cached. Changing any of the four fields is
        // reflected on the next access, and the cost is paid each time, for example once per row
        // in a list.
        get
        {
            // 128 is only the starting capacity. A Guid takes 36 characters and the separators 4,
            // which leaves about 88 for container, partition and entity before the builder grows
            // on its own. Longer values are never cut off.
            var builder = new StringBuilder(128);

            // Append(Guid) writes the hyphenated 36-character form, for example
            // 3f2504e0-4f89-11d3-9a0c-0305e82c3301. An unset Uid writes all zeros rather than
            // being left out.
            builder.Append(Uid);
            // The uid always comes first and is followed by a colon, so the label stays unique per
            // row even when the remaining fields repeat across rows.
            builder.Append(": ");
            // A null string appends nothing while the separators are still written. A row with no
            // container yields "uid:  001 SalesInvoices" with two spaces, and the field positions
            // stay recognisable.
            builder.Append(DataContainerId);
            // A single space is the only separator, so a container, partition or entity value that
            // contains spaces cannot be split back out of the label reliably. Treat the label as
            // display-only.
            builder.Append(' ');
            builder.Append(Partition);
            builder.Append(' ');
            // The entity ends the label, and the sub-entity, period and counts are not included.
            // Two rows for the same container, partition and entity differ in the label only by
            // their uid.
            builder.Append(ObjectEntity);

            // For uid U, container "C1", partition "001" and entity "SalesInvoices", the result is
            // "U: C1 001 SalesInvoices".
            return builder.ToString();
        }
    }

    /// <summary>
    /// Full name of the .NET type of this object, so that a reader of the JSON can tell which shape it has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.IncomingMessageStatisticModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.IncomingMessageStatisticModel",
        AvailableSince = "24.0"
    )]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(IncomingMessageStatisticModel).FullName;
}
