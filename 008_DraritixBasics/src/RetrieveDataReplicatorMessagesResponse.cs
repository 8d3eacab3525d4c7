/*
 * Holds the reply to the queued-message request: the matching messages, the start and end of the
 * action, a message code and text, and the counts of rows retrieved and deleted. These sit on top
 * of whatever BaseCustomerServiceResponse supplies. The six-argument constructor fills the scalar
 * fields in one step, while DataReplicatorMessages must be assigned separately and otherwise stays
 * null. As in the request, each property carries the same wire name for Newtonsoft.Json and
 * System.Text.Json.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Newtonsoft.Json;


namespace Draritix.Basics;

[JsonDocumentation("Response to a retrieve/delete request for queued Data Replicator messages: the matching messages, and how many were retrieved and deleted.", Title = "Retrieve Data Replicator Messages Response", AvailableSince = "17.32")]
public sealed class RetrieveDataReplicatorMessagesResponse
    : BaseCustomerServiceResponse
{
    [JsonDocumentation("Data Replicator messages matching the request's filter.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "DataReplicatorMessages")]
    [JsonPropertyName("DataReplicatorMessages")]
    public List<DataReplicatorMessage> DataReplicatorMessages { get; set; }

    /// <summary>
    /// Non-nullable, so an instance from the parameterless constructor holds DateTime.MinValue here
    /// until it is set. ActionEnd behaves the same.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the action started.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "ActionStart")]
    [JsonPropertyName("ActionStart")]
    public DateTime ActionStart { get; set; }

    [JsonDocumentation("Date and time (UTC) the action ended.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "ActionEnd")]
    [JsonPropertyName("ActionEnd")]
    public DateTime ActionEnd { get; set; }

    [JsonDocumentation("Code of the message accompanying the response.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string MessageCode { get; set; }

    [JsonDocumentation("Text of the message accompanying the response.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "MessageText")]
    [JsonPropertyName("MessageText")]
    public string MessageText { get; set; }

    /// <summary>
    /// Both counts default to 0 and are set independently of the list, so RowsRetrieved is not
    /// derived from DataReplicatorMessages.Count and can differ from it.
    /// </summary>
    [JsonDocumentation("Number of messages retrieved.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "RowsRetrieved")]
    [JsonPropertyName("RowsRetrieved")]
    public long RowsRetrieved { get; set; }

    [JsonDocumentation("Number of messages deleted.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "RowsDeleted")]
    [JsonPropertyName("RowsDeleted")]
    public long RowsDeleted { get; set; }

    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.RetrieveDataReplicatorMessagesResponse, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.RetrieveDataReplicatorMessagesResponse", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RetrieveDataReplicatorMessagesResponse).FullName;

    /// <summary>
    /// Declared explicitly because adding the six-argument constructor removes the implicit
    /// parameterless one. Deserializers and object initializers rely on that constructor.
    /// </summary>
    public RetrieveDataReplicatorMessagesResponse()
    {
    }

    /// <summary>
    /// Copies each argument straight into its property without checks, so ActionEnd may precede
    /// ActionStart and the counts may be negative.
    /// </summary>
    public RetrieveDataReplicatorMessagesResponse(string messageCode, string messageText, DateTime actionStart, DateTime actionEnd, long rowsRetrieved, long rowsDeleted)
    {
        ActionStart = actionStart;
        ActionEnd = actionEnd;

        MessageCode = messageCode;
        MessageText = messageText;

        RowsRetrieved = rowsRetrieved;
        RowsDeleted = rowsDeleted;
    }
}
