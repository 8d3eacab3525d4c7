/*
 * Carries a request to fetch and/or delete queued messages for one backing data container. The
 * messages are narrowed by an identifier range, a received-date range and several exact-match
 * fields, and the request also carries a block of caller context. Each settable property is an
 * auto-property tagged for both Newtonsoft.Json and System.Text.Json with the same wire name, so
 * either serializer writes and reads the same JSON. GetEstimateSizeBytes walks those properties
 * and adds up a per-value size estimate from SizeUtility, so the request can be measured wherever
 * IMeasurable is used. MetadataType is fixed at construction to the class's full name and travels
 * with the JSON.
 */
using System;
using System.Text.Json.Serialization;

using Newtonsoft.Json;


namespace Draritix.Basics;

/// <summary>
/// Because the class is sealed, the typeof in MetadataType always equals the runtime type of any
/// instance, so the name written to JSON always matches the object's actual shape.
/// </summary>
[JsonDocumentation("Request to retrieve or delete queued Data Replicator messages for a backing data container, filtered by identifier range, date range and caller context.", Title = "Retrieve Data Replicator Messages Request", AvailableSince = "17.32")]
public sealed class RetrieveDataReplicatorMessagesRequest
    : IMeasurable
{
    /// <summary>
    /// Implements IMeasurable by summing one SizeUtility estimate per settable property. The owner
    /// and executionOptions arguments are passed through unchanged to every call, so this method
    /// adds no sizing rules of its own.
    /// </summary>
    public long GetEstimateSizeBytes(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Each call binds at compile time to the SizeUtility overload for the argument's declared
        // type (string, bool, decimal?, long? or DateTime?), so the nullable filters reach their
        // nullable overloads. The list holds all 42 settable properties in declaration order. A
        // property added to the class is only counted once it is also added here.
        return SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Draretro) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseContractCode) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseKeyIdentifier) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BackingDataContainerId) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Token) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GetMessages) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DeleteMessages) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MinimumId) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MaximumId) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MaximumNumberOfRows) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MinimumDateReceived) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MaximumDateReceived) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ReceivingUrl) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Action) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplPartition) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DataContainerId) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Iuid) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ProviderName) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplClientId) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ObjectEntity) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiOsUser) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiMachine) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModule) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleName) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleVersion) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiAction) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, TimeOccurredUtc) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LogonTimeUtc) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiIpAddressInternal) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiIpAddressExternal) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IpAddressExternalSender) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SqlStatement) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BillingId) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BillingPoolIdentityId) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BillingReference) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SessionId) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationUser) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationName) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PoolIdentity) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationNameWithoutVersion) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationVersion) +
               SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiLanguageCode);
    }

    /// <summary>
    /// Both attributes must carry the same name. Newtonsoft.Json reads JsonProperty and
    /// System.Text.Json reads JsonPropertyName, so changing only one makes the two serializers
    /// disagree on the wire name. The same pairing holds for every property below.
    /// </summary>
    [JsonDocumentation("Draritix Installation ID identifying the installation that sends the request.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "Draretro")]
    [JsonPropertyName("Draretro")]
    public string Draretro { get; set; }

    /// <summary>
    /// Plain string with no validation in this class; a null value stays null and is handed to
    /// SizeUtility as is.
    /// </summary>
    [JsonDocumentation("Code of the licence contract of the caller.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "LicenseContractCode")]
    [JsonPropertyName("LicenseContractCode")]
    public string LicenseContractCode { get; set; }

    [JsonDocumentation("Identifier of the licence key of the caller.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "LicenseKeyIdentifier")]
    [JsonPropertyName("LicenseKeyIdentifier")]
    public string LicenseKeyIdentifier { get; set; }

    /// <summary>
    /// Names the container whose queue the request targets. This is separate from DataContainerId
    /// further down, which is one of the match filters.
    /// </summary>
    [JsonDocumentation("Identifier of the backing data container where the Data Replicator facts are stored.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "BackingDataContainerId")]
    [JsonPropertyName("BackingDataContainerId")]
    public string BackingDataContainerId { get; set; }

    /// <summary>
    /// The documentation attribute only tags this value with the password format. The property
    /// itself is an ordinary string, serialized and size-estimated like the others.
    /// </summary>
    [JsonDocumentation("Authentication token of the backing data container.", Format = "password", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "Token")]
    [JsonPropertyName("Token")]
    public string Token { get; set; }

    /// <summary>
    /// GetMessages and DeleteMessages are independent non-nullable flags that both default to
    /// false. A request built without setting either has both off, and nothing here stops both from
    /// being true at once.
    /// </summary>
    [JsonDocumentation("Whether to return the messages matching the filter.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "GetMessages")]
    [JsonPropertyName("GetMessages")]
    public bool GetMessages { get; set; }

    [JsonDocumentation("Whether to delete the messages matching the filter.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "DeleteMessages")]
    [JsonPropertyName("DeleteMessages")]
    public bool DeleteMessages { get; set; }

    /// <summary>
    /// MinimumId and MaximumId are nullable decimals, so an unset bound is null rather than 0, and
    /// a bound of 0 is a distinct value from a missing one. Nothing in this class checks that
    /// MinimumId is not above MaximumId.
    /// </summary>
    [JsonDocumentation("Lower bound, inclusive, of the message identifier filter.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "MinimumId")]
    [JsonPropertyName("MinimumId")]
    public decimal? MinimumId { get; set; }

    [JsonDocumentation("Upper bound, inclusive, of the message identifier filter.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "MaximumId")]
    [JsonPropertyName("MaximumId")]
    public decimal? MaximumId { get; set; }

    /// <summary>
    /// Nullable long, so leaving it unset is distinguishable from asking for zero rows.
    /// </summary>
    [JsonDocumentation("Maximum number of messages to retrieve.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "MaximumNumberOfRows")]
    [JsonPropertyName("MaximumNumberOfRows")]
    public long? MaximumNumberOfRows { get; set; }

    /// <summary>
    /// Nullable DateTime whose Kind is kept exactly as the caller set it. No conversion to UTC
    /// happens in this class, for this bound or for MaximumDateReceived.
    /// </summary>
    [JsonDocumentation("Lower bound, inclusive, of the date-received filter.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "MinimumDateReceived")]
    [JsonPropertyName("MinimumDateReceived")]
    public DateTime? MinimumDateReceived { get; set; }

    [JsonDocumentation("Upper bound, inclusive, of the date-received filter.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "MaximumDateReceived")]
    [JsonPropertyName("MaximumDateReceived")]
    public DateTime? MaximumDateReceived { get; set; }

    /// <summary>
    /// Typed as string, so nothing here parses or checks it as a URI despite the uri format tag.
    /// </summary>
    [JsonDocumentation("Address messages must have been received on to match the filter.", Format = "uri", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "ReceivingUrl")]
    [JsonPropertyName("ReceivingUrl")]
    public string ReceivingUrl { get; set; }

    /// <summary>
    /// Shares its name with the System.Action delegate type, but inside this class the simple name
    /// Action resolves to this property. That is why the size sum above can pass it directly.
    /// </summary>
    [JsonDocumentation("Action messages must carry to match the filter.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "Action")]
    [JsonPropertyName("Action")]
    public string Action { get; set; }

    [JsonDocumentation("Application partition messages must belong to, to match the filter.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "ApplPartition")]
    [JsonPropertyName("ApplPartition")]
    public string ApplPartition { get; set; }

    [JsonDocumentation("Data container messages must belong to, to match the filter.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "DataContainerId")]
    [JsonPropertyName("DataContainerId")]
    public string DataContainerId { get; set; }

    [JsonDocumentation("Draritix User ID identifying the user that sends the request.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "Iuid")]
    [JsonPropertyName("Iuid")]
    public string Iuid { get; set; }

    [JsonDocumentation("Name of the platform driver messages must have been sent through, to match the filter.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "ProviderName")]
    [JsonPropertyName("ProviderName")]
    public string ProviderName { get; set; }

    [JsonDocumentation("Application client identifier messages must carry, to match the filter.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "ApplClientId")]
    [JsonPropertyName("ApplClientId")]
    public string ApplClientId { get; set; }

    [JsonDocumentation("Object entity messages must reference, to match the filter.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "ObjectEntity")]
    [JsonPropertyName("ObjectEntity")]
    public string ObjectEntity { get; set; }

    /// <summary>
    /// The Gui* fields from here through GuiAction describe the calling client rather than the
    /// filter. This class only stores them and counts their size.
    /// </summary>
    [JsonDocumentation("Name of the operating system user account running the GUI.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "GuiOsUser")]
    [JsonPropertyName("GuiOsUser")]
    public string GuiOsUser { get; set; }

    [JsonDocumentation("Name of the machine the GUI runs on.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "GuiMachine")]
    [JsonPropertyName("GuiMachine")]
    public string GuiMachine { get; set; }

    [JsonDocumentation("Name of the module of the GUI that sent the request.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "GuiModule")]
    [JsonPropertyName("GuiModule")]
    public string GuiModule { get; set; }

    /// <summary>
    /// A JSON document without this key leaves the property null under either serializer; the same
    /// holds for GuiModuleVersion and the other reference-typed members.
    /// </summary>
    [JsonDocumentation("Name of the GUI module for logging purposes.", AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "GuiModuleName")]
    [JsonPropertyName("GuiModuleName")]
    public string GuiModuleName { get; set; }

    [JsonDocumentation("Version of the GUI module for logging purposes.", AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "GuiModuleVersion")]
    [JsonPropertyName("GuiModuleVersion")]
    public string GuiModuleVersion { get; set; }

    [JsonDocumentation("Action the GUI was performing when the request was sent.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "GuiAction")]
    [JsonPropertyName("GuiAction")]
    public string GuiAction { get; set; }

    /// <summary>
    /// The C# name ends in Utc, but the wire name is TimeOccurred. Renaming the property leaves the
    /// JSON unchanged, while editing the attribute values changes the JSON key. The Utc suffix is
    /// not enforced, since the value's Kind is never checked. LogonTimeUtc below follows the same
    /// pattern.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the request occurred.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "TimeOccurred")]
    [JsonPropertyName("TimeOccurred")]
    public DateTime? TimeOccurredUtc { get; set; }

    [JsonDocumentation("Date and time (UTC) the caller logged on.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "LogonTime")]
    [JsonPropertyName("LogonTime")]
    public DateTime? LogonTimeUtc { get; set; }

    [JsonDocumentation("Internal IP address of the GUI.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "GuiIpAddressInternal")]
    [JsonPropertyName("GuiIpAddressInternal")]
    public string GuiIpAddressInternal { get; set; }

    [JsonDocumentation("External IP address of the GUI.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "GuiIpAddressExternal")]
    [JsonPropertyName("GuiIpAddressExternal")]
    public string GuiIpAddressExternal { get; set; }

    /// <summary>
    /// Stored exactly as given; this class never assigns it itself.
    /// </summary>
    [JsonDocumentation("External IP address of the last hop that sent the message; typically filled in by the Customer Service logger.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "IpAddressExternalSender")]
    [JsonPropertyName("IpAddressExternalSender")]
    public string IpAddressExternalSender { get; set; }

    /// <summary>
    /// Held only as text for transport and size estimation; this class neither parses nor runs it.
    /// </summary>
    [JsonDocumentation("SQL statement that triggered the message being logged.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "SqlStatement")]
    [JsonPropertyName("SqlStatement")]
    public string SqlStatement { get; set; }

    /// <summary>
    /// BillingId, BillingPoolIdentityId and BillingReference are separate strings, and no relation
    /// between them is enforced here.
    /// </summary>
    [JsonDocumentation("Identifier used to bill the request, which can deviate from the agreement code.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "BillingId")]
    [JsonPropertyName("BillingId")]
    public string BillingId { get; set; }

    [JsonDocumentation("Identifier of the billing pool identity the request is billed to.", AvailableSince = "23.0")]
    [JsonProperty(PropertyName = "BillingPoolIdentityId")]
    [JsonPropertyName("BillingPoolIdentityId")]
    public string BillingPoolIdentityId { get; set; }

    [JsonDocumentation("Reference used to bill the request.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "BillingReference")]
    [JsonPropertyName("BillingReference")]
    public string BillingReference { get; set; }

    [JsonDocumentation("Identifier of the caller's session.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "SessionId")]
    [JsonPropertyName("SessionId")]
    public string SessionId { get; set; }

    [JsonDocumentation("Name of the application-level user account signed in to the caller.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "ApplicationUser")]
    [JsonPropertyName("ApplicationUser")]
    public string ApplicationUser { get; set; }

    [JsonDocumentation("Name of the caller's application, including its version.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "ApplicationName")]
    [JsonPropertyName("ApplicationName")]
    public string ApplicationName { get; set; }

    /// <summary>
    /// A plain string that is typed and serialized independently of BillingPoolIdentityId, under
    /// its own key.
    /// </summary>
    [JsonDocumentation("Identifier of the connection pool the caller used when sending this request.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "PoolIdentity")]
    [JsonPropertyName("PoolIdentity")]
    public string PoolIdentity { get; set; }

    /// <summary>
    /// Uses the positional JsonProperty constructor instead of PropertyName =, and in
    /// Newtonsoft.Json both forms set the same wire name. ApplicationVersion below does the same.
    /// </summary>
    [JsonDocumentation("Name of the caller's application, without its version.", AvailableSince = "17.32")]
    [JsonProperty("ApplicationNameWithoutVersion")]
    [JsonPropertyName("ApplicationNameWithoutVersion")]
    public string ApplicationNameWithoutVersion { get; set; }

    [JsonDocumentation("Version of the caller's application.", AvailableSince = "17.32")]
    [JsonProperty("ApplicationVersion")]
    [JsonPropertyName("ApplicationVersion")]
    public string ApplicationVersion { get; set; }

    /// <summary>
    /// Free-form string: no culture parsing or validation takes place, so any text is kept as
    /// given.
    /// </summary>
    [JsonDocumentation("User interface language code of the GUI application.", Example = "nl-NL", AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "GuiLanguageCode")]
    [JsonPropertyName("GuiLanguageCode")]
    public string GuiLanguageCode { get; set; }

    /// <summary>
    /// Get-only with an initializer, so every instance holds the class's namespace-qualified name
    /// from construction. Having no setter, it is written to JSON but is not assigned from incoming
    /// JSON.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.RetrieveDataReplicatorMessagesRequest, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.RetrieveDataReplicatorMessagesRequest", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RetrieveDataReplicatorMessagesRequest).FullName;
}
