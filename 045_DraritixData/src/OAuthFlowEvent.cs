using System;
using System.Text;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// One logged step of an OAuth authorization flow: what happened, when, for which data container, and the anonymized tokens and credentials involved.
/// </summary>
[JsonDocumentation("One logged step of an OAuth authorisation flow of a provider: what happened, when, for which data container, and the anonymised tokens and credentials involved.", Title = "OAuth Flow Event", AvailableSince = "17.32")]
public class OAuthFlowEvent
{
    /// <summary>
    /// Message counter, unique per data process.
    /// </summary>
    /// <since>25.0</since>
    private long _id;

    /// <summary>
    /// Unique identifier of the event.
    /// </summary>
    /// <since>25.0</since>
    private Guid _uid;

    /// <summary>
    /// UTC occurrence date and time of the event.
    /// </summary>
    /// <since>17.32</since>
    private DateTime _occurrenceUtc;

    /// <summary>
    /// Message code of the event.
    /// </summary>
    /// <since>17.32</since>
    private string _messageCode;

    /// <summary>
    /// Name of the provider the event was raised on.
    /// </summary>
    /// <since>17.32</since>
    private string _providerName;

    /// <summary>
    /// Instance identifier of the provider the event was raised on.
    /// </summary>
    /// <since>25.0</since>
    private Guid? _providerInstanceUid;

    /// <summary>
    /// UTC moment the token the event concerns expires, when known.
    /// </summary>
    /// <since>25.0</since>
    private DateTime? _tokenExpiryDateUtc;

    /// <summary>
    /// The data container ID involved.
    /// </summary>
    /// <since>17.32</since>
    private string _dataContainerId;

    /// <summary>
    /// The data container alias involved.
    /// </summary>
    /// <since>17.32</since>
    private string _dataContainerAlias;

    /// <summary>
    /// The event URL.
    /// </summary>
    /// <since>17.32</since>
    private string _eventUrl;

    /// <summary>
    /// The anonymized access token.
    /// </summary>
    /// <since>17.32</since>
    private string _anonymizedAccessToken;

    /// <summary>
    /// The anonymized authorisation code.
    /// </summary>
    /// <since>17.32</since>
    private string _anonymizedAuthorizationCode;

    /// <summary>
    /// The client ID.
    /// </summary>
    /// <since>25.0</since>
    private string _clientId;

    /// <summary>
    /// The anonymized client secret.
    /// </summary>
    /// <since>17.32</since>
    private string _anonymizedClientSecret;

    /// <summary>
    /// The anonymized refresh token.
    /// </summary>
    /// <since>17.32</since>
    private string _anonymizedRefreshToken;

    /// <summary>
    /// Description of the event.
    /// </summary>
    /// <since>17.32</since>
    private string _description;

    /// <summary>
    /// Parameterless form for serializers: every reference field is null and the expiry is absent.
    /// It still takes the next Id and a new Uid, and stamps the current UTC time with the fixed
    /// code itgenoft001.
    /// </summary>
    internal OAuthFlowEvent() : this(null, null, null, null, DateTime.UtcNow, "itgenoft001", "Constructor.", null, null, null, null, null, null, null)
    {
    }

    /// <summary>
    /// Takes the secrets already anonymized; this constructor masks nothing itself. Callers in
    /// OAuthFlowEvents pass the values through HttpHelper before they get here, so raw secrets
    /// never reach an event.
    /// </summary>
    internal OAuthFlowEvent(
        string                 providerName,
        string                 dataContainerAlias,
        string                 dataContainerId,
        Guid?                  providerInstanceUid,
        DateTime               occurrenceUtc,
        string                 messageCode,
        string                 description,
        string                 eventUrl,
        string                 clientId,
        string                 anonymizedClientSecret,
        string                 anonymizedAccessToken,
        string                 anonymizedRefreshToken,
        string                 anonymizedAuthorizationCode,
        DateTime?              tokenExpiryDateUtc)
    {
        // Interlocked keeps the shared counter free of duplicates when sessions on several threads
        // create events at once. The first event gets 1 and each later one the next number,
        // whichever instance list it lands in.
        Id                          = System.Threading.Interlocked.Increment(ref _idCounter);
        // Uid tells events apart across processes, where the Id sequence restarts at 1.
        Uid                         = Guid.NewGuid();
        // The caller supplies the time, so OccurrenceUtc is the moment of registration, not of
        // construction by a serializer.
        OccurrenceUtc               = occurrenceUtc;
        MessageCode                 = messageCode;
        Description                 = description;

        EventUrl                    = eventUrl;

        AnonymizedAccessToken       = anonymizedAccessToken;
        AnonymizedRefreshToken      = anonymizedRefreshToken;
        ClientId                    = clientId;
        AnonymizedClientSecret      = anonymizedClientSecret;
        AnonymizedAuthorizationCode = anonymizedAuthorizationCode;

        ProviderName                = providerName;
        DataContainerAlias          = dataContainerAlias;
        DataContainerId             = dataContainerId;
        ProviderInstanceUid         = providerInstanceUid;
        TokenExpiryDateUtc          = tokenExpiryDateUtc;
    }

    /* Static counter. */

    private static long _idCounter;

    /// <summary>
    /// Sequence number of this event, shared across every session in the process, starting at 1 and increasing by one per event.
    /// </summary>
    /// <since>25.0</since>
    [JsonDocumentation("Sequence number of this event, shared across every session in the process, starting at 1 and increasing by one per event.", Example = "1", AvailableSince = "25.0")]
    [Newtonsoft.Json.JsonProperty(nameof(Id))]
    [JsonPropertyName(nameof(Id))]
    public long Id
    {
        // The setter is private, so the Id is fixed at construction and serializers can only read
        // it.
        get => _id;
        private set => _id = value;
    }

    /// <summary>
    /// Unique identifier of this event.
    /// </summary>
    [JsonDocumentation("Unique identifier of this event.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "25.0")]
    [Newtonsoft.Json.JsonProperty(nameof(Uid))]
    [JsonPropertyName(nameof(Uid))]
    public Guid Uid
    {
        get => _uid;
        private set => _uid = value;
    }

    /// <summary>
    /// UTC occurrence date and time of the message.
    /// </summary>
    /// <result>UTC date and time of the message.</result>
    /// <since>17.32</since>
    [JsonDocumentation("Moment the event occurred, in UTC.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(OccurrenceUtc))]
    [JsonPropertyName(nameof(OccurrenceUtc))]
    public DateTime OccurrenceUtc
    {
        get => _occurrenceUtc;
        private set => _occurrenceUtc = value;
    }

    /// <summary>
    /// Message code of the * <b>event</b> *.
    /// 
    /// Message codes consist of a fixed part (fenladex), a component code of 3 letters and a sequence number
    /// of 3 digits, for instance itgenoft001.
    /// </summary>
    /// <result>The code of the message.</result>
    /// <since>17.32</since>
    [JsonDocumentation("Message code of the event: fenladex followed by three letters naming the component and three digits, unique per place in the product where a message is written. Documented per code on https://support-forum.example.", Example = "itgenoft001", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(MessageCode))]
    [JsonPropertyName(nameof(MessageCode))]
    public string MessageCode
    {
        get => _messageCode;
        private set => _messageCode = value;
    }

    /// <summary>
    /// Null when no provider was given; RegisterEvent passes null for every provider field when
    /// originatingProvider is null.
    /// </summary>
    [JsonDocumentation("Name of the provider (driver) the OAuth flow concerns. Absent when the event was not raised by a provider instance.", Example = "ExactOnlineXml", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(ProviderName))]
    [JsonPropertyName(nameof(ProviderName))]
    public string ProviderName
    {
        get => _providerName;
        private set => _providerName = value;
    }

    /// <summary>
    /// Instance identifier of the provider the event was raised on. Null when the event was not raised on a provider instance.
    /// </summary>
    [JsonDocumentation("Identifier of the provider instance the event was raised on. Absent when the event was not raised by a provider instance.", AvailableSince = "25.0")]
    [Newtonsoft.Json.JsonProperty(nameof(ProviderInstanceUid))]
    [JsonPropertyName(nameof(ProviderInstanceUid))]
    public Guid? ProviderInstanceUid
    {
        get => _providerInstanceUid;
        private set => _providerInstanceUid = value;
    }

    /// <summary>
    /// UTC moment the token this event concerns expires. Null when the event does not concern a token, or the token carries no expiry.
    /// </summary>
    [JsonDocumentation("Moment the token this event concerns expires, in UTC. Absent when the event does not concern a token or the token carries no expiry.", AvailableSince = "25.0")]
    [Newtonsoft.Json.JsonProperty(nameof(TokenExpiryDateUtc))]
    [JsonPropertyName(nameof(TokenExpiryDateUtc))]
    public DateTime? TokenExpiryDateUtc
    {
        get => _tokenExpiryDateUtc;
        private set => _tokenExpiryDateUtc = value;
    }

    /// <summary>
    /// Null under the same conditions as ProviderName; the text output then leaves out the data
    /// container ID.
    /// </summary>
    [JsonDocumentation("Identifier of the data container the OAuth flow concerns. Absent when the event was not raised by a provider instance.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(DataContainerId))]
    [JsonPropertyName(nameof(DataContainerId))]
    public string DataContainerId
    {
        get => _dataContainerId;
        private set => _dataContainerId = value;
    }


    /// <summary>
    /// Null under the same conditions as ProviderName; the text output then leaves out the data
    /// container alias.
    /// </summary>
    [JsonDocumentation("Alias of the data container the OAuth flow concerns. Absent when the event was not raised by a provider instance.", Example = "EOL1", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(DataContainerAlias))]
    [JsonPropertyName(nameof(DataContainerAlias))]
    public string DataContainerAlias
    {
        get => _dataContainerAlias;
        private set => _dataContainerAlias = value;
    }

    /// <summary>
    /// Null when the step used no address; the text output still writes the "URL:" label, with
    /// nothing after it.
    /// </summary>
    [JsonDocumentation("Address used for the information exchange this event reports. Absent when the event concerns no address.", Format = "uri", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(EventUrl))]
    [JsonPropertyName(nameof(EventUrl))]
    public string EventUrl
    {
        get => _eventUrl;
        private set => _eventUrl = value;
    }

    /// <summary>
    /// Access token connected to the message. Anonymized so that it cannot be used to authenticate later.
    /// </summary>
    [JsonDocumentation("Access token this event concerns, anonymised so it cannot be used to authenticate. Absent when the event does not concern one.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(AnonymizedAccessToken))]
    [JsonPropertyName(nameof(AnonymizedAccessToken))]
    public string AnonymizedAccessToken
    {
        get => _anonymizedAccessToken;
        private set => _anonymizedAccessToken = value;
    }

    /// <summary>
    /// Authorization code connected to the message. Anonymized so that it cannot be used to authenticate later.
    /// </summary>
    [JsonDocumentation("Authorisation code this event concerns, anonymised so it cannot be used to authenticate. Absent when the event does not concern one.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(AnonymizedAuthorizationCode))]
    [JsonPropertyName(nameof(AnonymizedAuthorizationCode))]
    public string AnonymizedAuthorizationCode
    {
        get => _anonymizedAuthorizationCode;
        private set => _anonymizedAuthorizationCode = value;
    }

    /// <summary>
    /// Client identifier connected to the message.
    /// </summary>
    [JsonDocumentation("Client identifier this event concerns, anonymised. Absent when the event does not concern one.", AvailableSince = "25.0")]
    [Newtonsoft.Json.JsonProperty(nameof(ClientId))]
    [JsonPropertyName(nameof(ClientId))]
    public string ClientId
    {
        get => _clientId;
        private set => _clientId = value;
    }

    /// <summary>
    /// Client secret connected to the message. Anonymized so that it cannot be used to authenticate later.
    /// </summary>
    [JsonDocumentation("Client secret this event concerns, anonymised so it cannot be used to authenticate. Absent when the event does not concern one.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(AnonymizedClientSecret))]
    [JsonPropertyName(nameof(AnonymizedClientSecret))]
    public string AnonymizedClientSecret
    {
        get => _anonymizedClientSecret;
        private set => _anonymizedClientSecret = value;
    }

    /// <summary>
    /// Refresh token connected to the message. Anonymized so that it cannot be used to authenticate later.
    /// </summary>
    [JsonDocumentation("Refresh token this event concerns, anonymised so it cannot be used to authenticate. Absent when the event does not concern one.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(AnonymizedRefreshToken))]
    [JsonPropertyName(nameof(AnonymizedRefreshToken))]
    public string AnonymizedRefreshToken
    {
        get => _anonymizedRefreshToken;
        private set => _anonymizedRefreshToken = value;
    }

    /// <summary>
    /// Text describing the message.
    /// </summary>
    /// <result>Description of the message.</result>
    /// <since>17.32</since>
    [JsonDocumentation("Text describing the event.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(Description))]
    [JsonPropertyName(nameof(Description))]
    public string Description
    {
        get => _description;
        private set => _description = value;
    }


    /// <summary>
    /// Builds a single line for the trace and for OAuthFlowEvents.GetTableText. Empty or null
    /// optional parts are left out along with their labels; description and URL label always
    /// appear. The owner and executionOptions arguments are not used in this method.
    /// </summary>
    public string GetTableText(GlobalState owner, ExecutionOptions executionOptions)
    {
        var lcTextBuilder = new StringBuilder(128);

        // The custom pattern is day-month-year, then 24-hour time with five decimal places of
        // seconds. The literal separators in quotes stay the same under every culture.
        lcTextBuilder.AppendFormat(OccurrenceUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff"));
        lcTextBuilder.Append(" ");

        // Leaves out the code and its trailing space when there is none, so the description
        // follows the time directly.
        if (!String.IsNullOrEmpty(MessageCode))
        {
            lcTextBuilder.Append(MessageCode);
            lcTextBuilder.Append(" ");
        }

        // Appended even when null, which StringBuilder treats as empty.
        lcTextBuilder.Append(Description);

        // The label always comes right after the description so every line has the same shape.
        lcTextBuilder.Append(", URL: ");
        if (!String.IsNullOrEmpty(EventUrl))
        {
            lcTextBuilder.Append(EventUrl);
        }

        // Authorization code, tokens and secret are written only in the form stored on the event,
        // which RegisterEvent has already anonymized.
        if (!string.IsNullOrEmpty(AnonymizedAuthorizationCode))
        {
            lcTextBuilder.Append(", authorization code: ");
            lcTextBuilder.Append(AnonymizedAuthorizationCode);
            }

        if (!string.IsNullOrEmpty(AnonymizedAccessToken))
        {
            lcTextBuilder.Append(", access token: ");
            lcTextBuilder.Append(AnonymizedAccessToken);
        }

        if (!string.IsNullOrEmpty(AnonymizedRefreshToken))
        {
            lcTextBuilder.Append(", refresh token: ");
            lcTextBuilder.Append(AnonymizedRefreshToken);
        }

        // The client ID is shown as stored on the event; RegisterEvent does not pass it through
        // HttpHelper.
        if (!string.IsNullOrEmpty(ClientId))
        {
            lcTextBuilder.Append(", client ID: ");
            lcTextBuilder.Append(ClientId);
            }

        if (!string.IsNullOrEmpty(AnonymizedClientSecret))
        {
            lcTextBuilder.Append(", client secret: ");
            lcTextBuilder.Append(AnonymizedClientSecret);
        }

        if (!String.IsNullOrEmpty(ProviderName))
        {
            lcTextBuilder.Append(", provider: ");
            lcTextBuilder.Append(ProviderName);
        }

        if (!String.IsNullOrEmpty(DataContainerAlias))
        {
            lcTextBuilder.Append(", data container alias: ");
            lcTextBuilder.Append(DataContainerAlias);
        }

        if (!String.IsNullOrEmpty(DataContainerId))
        {
            lcTextBuilder.Append(", data container ID: ");
            lcTextBuilder.Append(DataContainerId);
            }

        // Closes the line with a full stop whichever parts were written.
        lcTextBuilder.Append(".");

        return lcTextBuilder.ToString();
    }}
