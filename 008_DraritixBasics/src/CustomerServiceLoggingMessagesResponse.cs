using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;


namespace Draritix.Basics;

/// <summary>
/// Response confirming a Customer Service logging message was processed: the action's timing and outcome, in rows succeeded and failed.
/// </summary>
[JsonDocumentation("Response confirming a Customer Service logging message was processed: the action's timing and outcome, in rows succeeded and failed.", Title = "Customer Service Logging Messages Response", AvailableSince = "20.0")]
public sealed class CustomerServiceLoggingMessagesResponse : BaseCustomerServiceResponse
{
    /// <summary>
    /// Constructor with specified default values.
    /// </summary>
    public CustomerServiceLoggingMessagesResponse()
    {
    }

    /// <summary>
    /// Constructor with default values.
    /// </summary>
    /// <param name="loggingLevel">Message is regular information, a warning or an error.</param>
    /// <param name="messageCode">Message code.</param>
    /// <param name="messageText">Message.</param>
    /// <param name="actionStartUtc">Start of the action.</param>
    /// <param name="actionEndUtc">End of the action.</param>
    /// <param name="rowsFailed">Rows failed.</param>
    /// <param name="rowsSuccessful">Rows successful.</param>
    /// <param name="requestId">ID of the request which generated this response.</param>
    public CustomerServiceLoggingMessagesResponse(
        LoggingLevel   loggingLevel,
        string         messageCode,
        string         messageText,
        DateTime       actionStartUtc,
        DateTime       actionEndUtc,
        long           rowsFailed,
        long           rowsSuccessful,
        string         requestId
        )
    {
        // Fills every reported field from the arguments; the parameterless constructor leaves them
        // at their defaults.
        LoggingLevel = loggingLevel;

        ActionStartUtc = actionStartUtc;
        ActionEndUtc = actionEndUtc;
        MessageCode = messageCode;
        MessageText = messageText;
        RowsFailed = rowsFailed;
        RowsSuccessful = rowsSuccessful;
        RequestId = requestId;
    }

    /// <summary>
    /// Gets or sets the date and time.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the action started.", Example = "2026-01-01T00:00:00Z", AvailableSince = "20.0")]
    [JsonProperty    (PropertyName = "ActionStart")]
    [JsonPropertyName("ActionStart")]    
    public DateTime ActionStartUtc
    {
        // Serialized as ActionStart; the property name carries Utc but the JSON name does not.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the date and time.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the action ended.", Example = "2026-01-01T00:00:00Z", AvailableSince = "20.0")]
    [JsonProperty    (PropertyName = "ActionEnd") ]
    [JsonPropertyName("ActionEnd") ]    
    public DateTime ActionEndUtc
    {
        // Serialized as ActionEnd; used with ActionStartUtc to compute the server duration.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the message code.
    /// </summary>
    [JsonDocumentation("Code of the message accompanying the response.", AvailableSince = "20.0")]
    [JsonProperty    (PropertyName = "MessageCode") ]
    [JsonPropertyName("MessageCode") ]        
    public string MessageCode
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the message text.
    /// </summary>
    [JsonDocumentation("Text of the message accompanying the response.", AvailableSince = "20.0")]
    [JsonProperty    (PropertyName = "MessageText") ]
    [JsonPropertyName("MessageText") ]    
    public string MessageText
    {
        get;
        set;
    }    

    /// <summary>
    /// Gets or sets the rows failed.
    /// </summary>
    [JsonDocumentation("Number of logging messages that failed to process.", AvailableSince = "20.0")]
    [JsonProperty    (PropertyName = "RowsFailed") ]
    [JsonPropertyName("RowsFailed") ]    
    public long RowsFailed
    {
        // Counts of failed and successful messages are reported separately; nothing here requires
        // them to add up to the request size.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the rows successful.
    /// </summary>
    [JsonDocumentation("Number of logging messages processed successfully.", AvailableSince = "20.0")]
    [JsonProperty    (PropertyName = "RowsSuccessful") ]
    [JsonPropertyName("RowsSuccessful") ]    
    public long RowsSuccessful
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the logging level.
    /// Message is regular information, a warning or an error.
    /// </summary>
    [JsonDocumentation("Severity of the response's message.", Example = "Debug", AvailableSince = "20.0")]
    [JsonProperty    (PropertyName = "LoggingLevel") ]
    [JsonPropertyName("LoggingLevel") ]    
    public LoggingLevel LoggingLevel
    {
        get;
        set;
    }

    /// <summary>
    /// Gets the action duration on the server.
    /// </summary>
    public double ActionDurationOnServerMs
    {
        // Derived and not serialized: it has no JSON attributes. Example: start 10:00:00.000, end
        // 10:00:01.250 gives 1250. It is negative if the end is before the start.
        get
        {
            return (ActionEndUtc - ActionStartUtc).TotalMilliseconds;
        }
    }

    /// <summary>
    /// Read-only marker naming this type in the JSON; it cannot be set from input.
    /// </summary>
    [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Basics.CustomerServiceLoggingMessagesResponse, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.CustomerServiceLoggingMessagesResponse", AvailableSince = "24.0")]
    [JsonProperty     (nameof (MetadataType))]
    [JsonPropertyName (nameof (MetadataType))]
    public string MetadataType { get; } = typeof (CustomerServiceLoggingMessagesResponse).FullName;

}
