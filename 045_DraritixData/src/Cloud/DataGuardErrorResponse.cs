namespace Draritix.Data.Cloud;

using Draritix.Basics;
using Newtonsoft.Json;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Error answered by an Draritix Cloud server: the message and its code, the request it concerns,
/// the caller context, and up to five free parameters. Read from either the flat envelope a
/// controller answers or an OData error envelope a middleware layer answers, such as the blocked-use
/// check of Draritix Bridge Online.
/// </summary>
[JsonDocumentation(
        "Error answered by a server of the Draritix Cloud family: the message and its code"
            + ", the request it concerns, the caller context, and up to five free parameters"
            + ". Read from either the flat envelope a controller answers or an OData error"
            + " envelope a middleware layer answers, such as the blocked-use check of Draritix Bridge Online.",
        Title = "Draritix Data Guard Error",
        AvailableSince = "26.0"
    )]
public class DataGuardErrorResponse
{
    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Data.Cloud.DataGuardErrorResponse, which
    /// tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Data.Cloud.DataGuardErrorResponse"
                + ", which tells a reader what shape the JSON has.",
            Example = "Draritix.Data.Cloud.DataGuardErrorResponse",
            AvailableSince = "26.0"
        )]
    public string MetadataType { get; set; } =
        typeof(DataGuardErrorResponse).FullName!;

    /// <summary>
    /// A new instance starts with a fresh Uid and the default message code. Newtonsoft fills an
    /// object built by this constructor, so a flat payload without "Uid" or "MessageCode" keeps
    /// these defaults. The OData path also builds through it, so those defaults hold there unless a
    /// detail or code replaces them.
    /// </summary>
    public DataGuardErrorResponse()
    {
        // This code stays in place whenever the payload names no code of its own, so a caller
        // always gets a non-null MessageCode.
        MessageCode = "itgenoac015";
        // The identifier is new for each instance. It is replaced only by a "Uid" in the flat
        // envelope or by a parsable "ExceptionUid" detail in the OData envelope.
        Uid = Guid.NewGuid();
    }

    public static DataGuardErrorResponse? TryParse(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string responsePayload,
        string? naturalKey = null,
        string[]? tags = null
    )
    {
        // This cheap check turns away payloads that are clearly not JSON, such as plain text or an
        // HTML page, before any parser runs. The caller then gets null without an exception being
        // thrown and traced.
        if (!DataUtility.IsTextPossiblyJson(responsePayload))
        {
            return null;
        }

        DataGuardErrorResponse? result;

        try
        {
            // A well-formed JSON payload of a different shape does not fail here. It yields an
            // object whose Message is empty, and the OData reader below then gets its chance.
            result = JsonConvert.DeserializeObject<DataGuardErrorResponse>(responsePayload, BasicJsonUtility.DefaultJsonSerializerSettings);
        }
        catch (Exception e)
        {
            // Any deserialization failure is only traced, never rethrown, because the payload is
            // merely a possible error response.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Ignore exception on deserializing possible API error response. Exception = {e}.",
                "itgenoac016",
                naturalKey: naturalKey,
                tags: tags
            );

            // A null result here still lets the OData reader try the same payload. If that reader
            // also declines, the method returns null.
            result = null;
        }

        // The flat envelope a controller answers is recognized by its message; a middleware layer in
        // front of a server answers an OData error envelope instead, which is read below.
        return !string.IsNullOrEmpty(result?.Message)
            ? result
            : TryParseODataError(owner, executionOptions, responsePayload, naturalKey, tags)
                ?? result;
    }

    /// <summary>
    /// Reads an OData error envelope, as answered by a middleware in front of an Draritix Cloud
    /// server, declining when the payload is not such an envelope.
    /// </summary>
    private static DataGuardErrorResponse? TryParseODataError(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string responsePayload,
        string? naturalKey,
        string[]? tags
    )
    {
        try
        {
            // The document is disposed at the end of the try block, which returns its pooled
            // buffers. Only strings copied out of it are kept on the result.
            using var parsedPayload = JsonDocument.Parse(responsePayload);

            // Only a root object with an "error" member that is itself an object counts as an
            // OData envelope. A root array or string, or an "error" given as text, returns null
            // rather than a partly filled result.
            if (
                parsedPayload.RootElement.ValueKind != JsonValueKind.Object
                || !parsedPayload.RootElement.TryGetProperty("error", out var error)
                || error.ValueKind != JsonValueKind.Object
            )
            {
                return null;
            }

            var message = GetStringProperty(error, "message");

            // An envelope without a non-empty message is declined. This matches the flat check, so
            // a result from either path always carries a message.
            if (string.IsNullOrEmpty(message))
            {
                return null;
            }

            var result = new DataGuardErrorResponse { Message = message };

            var messageCode = GetStringProperty(error, "code");

            // An empty or missing "code" leaves the default message code from the constructor in
            // place.
            if (!string.IsNullOrEmpty(messageCode))
            {
                result.MessageCode = messageCode;
            }

            if (
                error.TryGetProperty("details", out var details)
                && details.ValueKind == JsonValueKind.Array
            )
            {
                // Details are read in order, so a later detail with the same code overwrites an
                // earlier one.
                foreach (var detail in details.EnumerateArray())
                {
                    // Non-object entries in "details" are skipped instead of failing the whole
                    // envelope.
                    if (detail.ValueKind != JsonValueKind.Object)
                    {
                        continue;
                    }

                    var detailCode = GetStringProperty(detail, "code");
                    var detailMessage = GetStringProperty(detail, "message");

                    // A detail needs both a code and a message to be used. Entries with only one
                    // of them are ignored.
                    if (
                        string.IsNullOrEmpty(detailCode)
                        || string.IsNullOrEmpty(detailMessage)
                    )
                    {
                        continue;
                    }

                    // Detail codes are matched case-sensitively. Any code not listed below is
                    // ignored without notice.
                    switch (detailCode)
                    {
                        // An "ExceptionUid" whose message is not a valid Guid matches no case, so
                        // the fresh Uid from the constructor stays.
                        case "ExceptionUid" when Guid.TryParse(detailMessage, out var uid):
                            result.Uid = uid;
                            break;
                        case "NaturalKey":
                            result.NaturalKey = detailMessage;
                            break;
                        case "PoolIdentityId":
                            result.PoolIdentityId = detailMessage;
                            break;
                        case "RequestId":
                            result.RequestId = detailMessage;
                            break;
                        case "Url":
                            result.Url = detailMessage;
                            break;
                    }
                }
            }

            // A result from this path sets only Message, MessageCode, Uid, NaturalKey,
            // PoolIdentityId, RequestId and Url. Every other property keeps its default.
            return result;
        }
        catch (System.Text.Json.JsonException e)
        {
            // Malformed JSON that got past the text check is traced and declined. This keeps
            // parsing failures from reaching the caller.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Ignore exception on reading a possible OData error response. Exception = {e}.",
                "itgenoac025",
                naturalKey: naturalKey,
                tags: tags
            );

            return null;
        }
    }

    /// <summary>
    /// Reads a string property off a JSON object, declining when the property is absent or not a string.
    /// </summary>
    private static string? GetStringProperty(JsonElement element, string propertyName)
    {
        // Numbers, booleans, null and nested values are treated as absent rather than turned into
        // text. A numeric "code" therefore leaves the default message code in place.
        return element.TryGetProperty(propertyName, out var property)
            && property.ValueKind == JsonValueKind.String
            ? property.GetString()
            : null;
    }

    /// <summary>
    /// Unique identifier of this error occurrence.
    /// </summary>
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    [JsonDocumentation(
            "Unique identifier of this error occurrence.",
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = "26.0"

        )]
    public Guid? Uid { get; set; }

    /// <summary>
    /// Whether retrying the request later may succeed. Absent when this is not known.
    /// </summary>
    [JsonProperty("IsRecoverable")]
    [JsonPropertyName("IsRecoverable")]
    [JsonDocumentation(
            "Whether retrying the request later may succeed. Absent when this is not known.",
            Example = "false",
            AvailableSince = "26.0"
        )]

    public bool? IsRecoverable { get; set; }

    /// <summary>
    /// Message code of the error: fenladex followed by three letters naming the component and three
    /// digits, unique per place in the product where a message is written. Documented per code on
    /// the product forums.
    /// </summary>
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    [JsonDocumentation(
            "Message code of the error: fenladex followed by three letters naming the component"
                + " and three digits, unique per place in the product where a message is written."
                + " Documented per code on https://forums.example.",
            Example = "itgenoac015",
            AvailableSince = "26.0"

        )]
    public string? MessageCode { get; set; }

    /// <summary>
    /// Text of the error message.
    /// </summary>
    [JsonProperty("Message")]
    [JsonPropertyName("Message")]
    [JsonDocumentation(
            "Text of the error message.",
            AvailableSince = "26.0"
        )]

    public string? Message { get; set; }

    /// <summary>
    /// Kind of the request the error concerns, for a reader distinguishing several requests of the
    /// same call.
    /// </summary>
    [JsonProperty("KindRequest")]
    [JsonPropertyName("KindRequest")]
    [JsonDocumentation(
            "Kind of the request the error concerns, for a reader distinguishing"
                + " several requests of the same call.",
            AvailableSince = "26.0"
        )]

    public string? KindRequest { get; set; }

    /// <summary>
    /// Key identifying what the error is about, stable across repeated occurrences of the same
    /// error. Absent when the error has none.
    /// </summary>
    [JsonProperty("NaturalKey")]
    [JsonPropertyName("NaturalKey")]
    [JsonDocumentation(
            "Key identifying what the error is about, stable across repeated occurrences"
                + " of the same error. Absent when the error has none.",
            AvailableSince = "26.0"
        )]

    public string? NaturalKey { get; set; }

    /// <summary>
    /// 'Uid', 'MessageCode', 'Message' and 'KindRequest' combined into one line. Excluded from
    /// JSON: derived from those properties.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [JsonDocumentation(
            "'Uid', 'MessageCode', 'Message' and 'KindRequest' combined into one line."
                + " Excluded from JSON: derived from those properties.",
            AvailableSince = "26.0"
        )]

    public string FullMessage
    {
        get
        {
            // The capacity of 200 is only an initial size; longer messages grow the builder.
            var result = new StringBuilder(200);

            // A null Uid appends nothing, so the line then starts with " - ". For example, Uid
            // 3f2504e0-4f89-11d3-9a0c-0305e82c3301, code itgenoac015 and message "Blocked" give
            // "3f2504e0-4f89-11d3-9a0c-0305e82c3301 - itgenoac015: Blocked".
            result.Append(Uid);
            result.Append(" - ");
            result.Append(MessageCode);
            result.Append(": ");
            result.Append(Message);

            // KindRequest is added after a single space only when it is non-empty, so the line
            // never ends in a trailing space.
            if (!string.IsNullOrEmpty(KindRequest))
            {
                result.Append(" ");
                result.Append(KindRequest);
            }

            return result.ToString();
        }
    }

    /// <summary>
    /// Identifier of the pooled identity the request was made under. Absent when the call was not
    /// made under a pooled identity.
    /// </summary>
    [JsonProperty("PoolIdentityId")]
    [JsonPropertyName("PoolIdentityId")]
    [JsonDocumentation(
            "Identifier of the pooled identity the request was made under."
                + " Absent when the call was not made under a pooled identity.",
            AvailableSince = "26.0"
        )]

    public string? PoolIdentityId { get; set; }

    /// <summary>
    /// Code identifying the .NET exception type the error was raised as.
    /// </summary>
    [JsonProperty("TypeCode")]
    [JsonPropertyName("TypeCode")]
    [JsonDocumentation(
            "Code identifying the .NET exception type the error was raised as.",
            AvailableSince = "26.0"
        )]

    public string? TypeCode { get; set; }

    /// <summary>
    /// Code of the table partition the error concerns, when it concerns one.
    /// </summary>
    [JsonProperty("PartitionCode")]
    [JsonPropertyName("PartitionCode")]
    [JsonDocumentation(
            "Code of the table partition the error concerns, when it concerns one.",
            AvailableSince = "26.0"
        )]

    public string? PartitionCode { get; set; }

    /// <summary>
    /// Identifier of the request this error answers.
    /// </summary>
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    [JsonDocumentation(
            "Identifier of the request this error answers.",
            AvailableSince = "26.0"
        )]

    public string? RequestId { get; set; }

    /// <summary>
    /// IP address of the caller, in IPv6 notation.
    /// </summary>
    [JsonProperty("IpV6Address")]
    [JsonPropertyName("IpV6Address")]
    [JsonDocumentation(
            "IP address of the caller, in IPv6 notation.",
            Example = "2001:db8::1",
            Format = "ipv6",
            AvailableSince = "26.0"
        )]

    public IPAddress? IpV6Address { get; set; }

    /// <summary>
    /// Port of the caller, paired with 'IpV6Address'.
    /// </summary>
    [JsonProperty("IpV6Port")]
    [JsonPropertyName("IpV6Port")]
    [JsonDocumentation(
            "Port of the caller, paired with 'IpV6Address'.",
            AvailableSince = "26.0"
        )]

    public ushort? IpV6Port { get; set; }

    /// <summary>
    /// Name of the user interface module the request was made from.
    /// </summary>
    [JsonProperty("GuiModuleName")]
    [JsonPropertyName("GuiModuleName")]
    [JsonDocumentation(
            "Name of the user interface module the request was made from.",
            Example = "Draritix.Producer",
            AvailableSince = "26.0"
        )]

    public string? GuiModuleName { get; set; }

    /// <summary>
    /// Version of the user interface module named by 'GuiModuleName'.
    /// </summary>
    [JsonProperty("GuiModuleVersion")]
    [JsonPropertyName("GuiModuleVersion")]
    [JsonDocumentation(
            "Version of the user interface module named by 'GuiModuleName'.",
            AvailableSince = "26.0"
        )]

    public string? GuiModuleVersion { get; set; }

    /// <summary>
    /// Name of the user interface action the request was made from.
    /// </summary>
    [JsonProperty("GuiAction")]
    [JsonPropertyName("GuiAction")]
    [JsonDocumentation(
            "Name of the user interface action the request was made from.",
            AvailableSince = "26.0"
        )]

    public string? GuiAction { get; set; }

    /// <summary>
    /// Moment the error occurred, in UTC.
    /// </summary>
    [JsonProperty("TimeOccurredUtc")]
    [JsonPropertyName("TimeOccurredUtc")]
    [JsonDocumentation(
            "Moment the error occurred, in UTC.",
            AvailableSince = "26.0"
        )]

    public DateTime TimeOccurredUtc { get; set; }

    /// <summary>
    /// Address of the request the error answers.
    /// </summary>
    [JsonProperty("Url")]
    [JsonPropertyName("Url")]
    [JsonDocumentation(
            "Address of the request the error answers.",
            Format = "uri",
            AvailableSince = "26.0"
        )]

    public string? Url { get; set; }

    /// <summary>
    /// Client identifier of the caller, sent as its HTTP user agent.
    /// </summary>
    [JsonProperty("HttpUserAgent")]
    [JsonPropertyName("HttpUserAgent")]
    [JsonDocumentation(
            "Client identifier of the caller, sent as its HTTP user agent.",
            Example = "Draritix_Customer_Service/26.1.119.6260",
            AvailableSince = "26.0"
        )]

    public string? HttpUserAgent { get; set; }

    /// <summary>
    /// Unique identifier of the party (customer) the request concerns. Absent when the error does
    /// not concern one.
    /// </summary>
    [JsonProperty("PartyUid")]
    [JsonPropertyName("PartyUid")]
    [JsonDocumentation(
            "Unique identifier of the party (customer) the request concerns."
                + " Absent when the error does not concern one.",
            AvailableSince = "26.0"
        )]

    public Guid? PartyUid { get; set; }

    /// <summary>
    /// Value of the first free parameter of the message. Absent when the message does not use one.
    /// </summary>
    [JsonProperty("Parameter1")]
    [JsonPropertyName("Parameter1")]
    [JsonDocumentation(
            "Value of the first free parameter of the message."
                + " Absent when the message does not use one.",
            AvailableSince = "26.0"
        )]

    public string? Parameter1 { get; set; }

    /// <summary>
    /// Value of the second free parameter of the message. Absent when the message does not use one.
    /// </summary>
    [JsonProperty("Parameter2")]
    [JsonPropertyName("Parameter2")]
    [JsonDocumentation(
            "Value of the second free parameter of the message."
                + " Absent when the message does not use one.",
            AvailableSince = "26.0"
        )]

    public string? Parameter2 { get; set; }

    /// <summary>
    /// Value of the third free parameter of the message. Absent when the message does not use one.
    /// </summary>
    [JsonProperty("Parameter3")]
    [JsonPropertyName("Parameter3")]
    [JsonDocumentation(
            "Value of the third free parameter of the message."
                + " Absent when the message does not use one.",
            AvailableSince = "26.0"
        )]

    public string? Parameter3 { get; set; }

    /// <summary>
    /// Value of the fourth free parameter of the message. Absent when the message does not use one.
    /// </summary>
    [JsonProperty("Parameter4")]
    [JsonPropertyName("Parameter4")]
    [JsonDocumentation(
            "Value of the fourth free parameter of the message."
                + " Absent when the message does not use one.",
            AvailableSince = "26.0"
        )]

    public string? Parameter4 { get; set; }

    /// <summary>
    /// Value of the fifth free parameter of the message. Absent when the message does not use one.
    /// </summary>
    [JsonProperty("Parameter5")]
    [JsonPropertyName("Parameter5")]
    [JsonDocumentation(
            "Value of the fifth free parameter of the message."
                + " Absent when the message does not use one.",
            AvailableSince = "26.0"
        )]

    public string? Parameter5 { get; set; }

    /// <summary>
    /// Online help tips shown to the user alongside the error. Absent when there are none.
    /// </summary>
    [JsonProperty("OnlineHelpTips")]
    [JsonPropertyName("OnlineHelpTips")]
    [JsonDocumentation(
            "Online help tips shown to the user alongside the error."
                + " Absent when there are none.",
            AvailableSince = "26.0"
        )]

    public List<OnlineHelpTip>? OnlineHelpTips { get; set; }
}
