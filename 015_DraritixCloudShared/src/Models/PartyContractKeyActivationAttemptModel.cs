using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A single attempt to activate a licence key: the client and installation that attempted it, and whether it succeeded.
/// </summary>
[JsonDocumentation("A single attempt to activate a licence key: the client and installation that attempted it, and whether it succeeded.", Title = "Party Contract Key Activation Attempt", AvailableSince = "26.0")]
public class PartyContractKeyActivationAttemptModel
{
  /// <summary>
  /// Identifier of this activation attempt.
  /// </summary>
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  [JsonDocumentation("Identifier of this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("id")]
  public long? Id { get; set; }

  /// <summary>
  /// Unique identifier of this activation attempt.
  /// </summary>
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  [JsonDocumentation("Unique identifier of this activation attempt.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("uid")]
  public Guid Uid { get; set; }

  /// <summary>
  /// Draritix installation identifier that made this activation attempt.
  /// </summary>
  [JsonProperty("Draretro")]
  [JsonPropertyName("Draretro")]
  [JsonDocumentation("Draritix installation identifier that made this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("draretro")]
  public string Draretro { get; set; }

  /// <summary>
  /// Draritix user identifier that made this activation attempt.
  /// </summary>
  [JsonProperty("Iuid")]
  [JsonPropertyName("Iuid")]
  [JsonDocumentation("Draritix user identifier that made this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("iuid")]
  public string Iuid { get; set; }

  /// <summary>
  /// Name of the Draritix product that made this activation attempt.
  /// </summary>
  [JsonProperty("ApplicationName")]
  [JsonPropertyName("ApplicationName")]
  [JsonDocumentation("Name of the Draritix product that made this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("application_name")]
  public string ApplicationName { get; set; }

  /// <summary>
  /// Version of the Draritix product that made this activation attempt.
  /// </summary>
  [JsonProperty("ApplicationVersion")]
  [JsonPropertyName("ApplicationVersion")]
  [JsonDocumentation("Version of the Draritix product that made this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("application_version")]
  public string ApplicationVersion { get; set; }

  /// <summary>
  /// Display name combining the product name and version that made this activation attempt. Not part of the JSON contract; kept for the application's own use.
  /// </summary>
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  [JsonDocumentation("Display name combining the product name and version that made this activation attempt. Not part of the JSON contract; kept for the application's own use.", AvailableSince = "26.0")]
  public string? Application => FormatApplication(
    ApplicationName,
    ApplicationVersion
  );
  /// <summary>
  /// Moment (UTC) this activation attempt was made.
  /// </summary>
  [JsonProperty("DateOccurredUtc")]
  [JsonPropertyName("DateOccurredUtc")]
  [JsonDocumentation("Moment (UTC) this activation attempt was made.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("date_occurred")]
  public DateTime? DateOccurredUtc { get; set; }

  /// <summary>
  /// IP address this activation attempt was made from.
  /// </summary>
  [JsonProperty("IpAddress")]
  [JsonPropertyName("IpAddress")]
  [JsonDocumentation("IP address this activation attempt was made from.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("ip_address")]
  public string IpAddress { get; set; }

  /// <summary>
  /// Contract code of the licence this activation attempt concerned.
  /// </summary>
  [JsonProperty("LicenseContractCode")]
  [JsonPropertyName("LicenseContractCode")]
  [JsonDocumentation("Contract code of the licence this activation attempt concerned.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("license_contract_code")]
  public string LicenseContractCode { get; set; }

  /// <summary>
  /// Identifier of the licence key this activation attempt concerned.
  /// </summary>
  [JsonProperty("LicenseKeyIdentifier")]
  [JsonPropertyName("LicenseKeyIdentifier")]
  [JsonDocumentation("Identifier of the licence key this activation attempt concerned.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("license_key_identifier")]
  public string LicenseKeyIdentifier { get; set; }

  /// <summary>
  /// Operating system user account running the user interface that made this activation attempt.
  /// </summary>
  [JsonProperty("GuiOsUser")]
  [JsonPropertyName("GuiOsUser")]
  [JsonDocumentation("Operating system user account running the user interface that made this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("gui_os_user")]
  public string GuiOsUser { get; set; }

  /// <summary>
  /// Name of the machine running the user interface that made this activation attempt.
  /// </summary>
  [JsonProperty("GuiMachine")]
  [JsonPropertyName("GuiMachine")]
  [JsonDocumentation("Name of the machine running the user interface that made this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("gui_machine")]
  public string GuiMachine { get; set; }

  /// <summary>
  /// Identifier of the data container this activation attempt was made against.
  /// </summary>
  [JsonProperty("DataContainerId")]
  [JsonPropertyName("DataContainerId")]
  [JsonDocumentation("Identifier of the data container this activation attempt was made against.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("data_container_id")]
  public string DataContainerId { get; set; }

  /// <summary>
  /// Pool identity under which this activation attempt was made.
  /// </summary>
  [JsonProperty("PoolIdentity")]
  [JsonPropertyName("PoolIdentity")]
  [JsonDocumentation("Pool identity under which this activation attempt was made.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("pool_identity")]
  public string PoolIdentity { get; set; }

  /// <summary>
  /// Identifier of the pool identity that made this activation attempt.
  /// </summary>
  [JsonProperty("PoolIdentityId")]
  [JsonPropertyName("PoolIdentityId")]
  [JsonDocumentation("Identifier of the pool identity that made this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("piy_id")]
  public long? PoolIdentityId { get; set; }

  /// <summary>
  /// Name of the pool identity that made this activation attempt.
  /// </summary>
  [JsonProperty("PoolIdentityName")]
  [JsonPropertyName("PoolIdentityName")]
  [JsonDocumentation("Name of the pool identity that made this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("piy_name")]
  public string PoolIdentityName { get; set; }

  /// <summary>
  /// Identifier of the licence key this activation attempt concerned.
  /// </summary>
  [JsonProperty("LicenseKeyId")]
  [JsonPropertyName("LicenseKeyId")]
  [JsonDocumentation("Identifier of the licence key this activation attempt concerned.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("pky_id")]
  public long? LicenseKeyId { get; set; }

  /// <summary>
  /// Contract code recorded on the licence key this activation attempt concerned.
  /// </summary>
  [JsonProperty("LicenseKeyLicenseContractCode")]
  [JsonPropertyName("LicenseKeyLicenseContractCode")]
  [JsonDocumentation("Contract code recorded on the licence key this activation attempt concerned.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("pct_license_contract_code")]
  public string LicenseKeyLicenseContractCode { get; set; }

  /// <summary>
  /// Language code of the user interface that made this activation attempt.
  /// </summary>
  [JsonProperty("GuiLanguageCode")]
  [JsonPropertyName("GuiLanguageCode")]
  [JsonDocumentation("Language code of the user interface that made this activation attempt.", Example = "nl-NL", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("gui_language_code")]
  public string GuiLanguageCode { get; set; }

  /// <summary>
  /// Identifier of the party (organisation) this activation attempt concerns.
  /// </summary>
  [JsonProperty("PartyId")]
  [JsonPropertyName("PartyId")]
  [JsonDocumentation("Identifier of the party (organisation) this activation attempt concerns.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("pty_id")]
  public long PartyId { get; set; }

  /// <summary>
  /// Name of the party (organisation) this activation attempt concerns.
  /// </summary>
  [JsonProperty("PartyName")]
  [JsonPropertyName("PartyName")]
  [JsonDocumentation("Name of the party (organisation) this activation attempt concerns.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("pty_name")]
  public string PartyName { get; set; }

  /// <summary>
  /// Whether this activation attempt succeeded.
  /// </summary>
  [JsonProperty("Success")]
  [JsonPropertyName("Success")]
  [JsonDocumentation("Whether this activation attempt succeeded.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("success_flag")]
  public bool Success { get; set; }

  /// <summary>
  /// Message code of the outcome of this activation attempt.
  /// </summary>
  [JsonProperty("ResultMessageCode")]
  [JsonPropertyName("ResultMessageCode")]
  [JsonDocumentation("Message code of the outcome of this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("result_message_code")]
  public string ResultMessageCode { get; set; }

  /// <summary>
  /// Message text of the outcome of this activation attempt.
  /// </summary>
  [JsonProperty("ResultMessageText")]
  [JsonPropertyName("ResultMessageText")]
  [JsonDocumentation("Message text of the outcome of this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("result_message_text")]
  public string ResultMessageText { get; set; }

  /// <summary>
  /// Exception raised by this activation attempt. Absent when the attempt succeeded.
  /// </summary>
  [JsonProperty("ResultException")]
  [JsonPropertyName("ResultException")]
  [JsonDocumentation("Exception raised by this activation attempt. Absent when the attempt succeeded.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("result_exception")]
  public string ResultException { get; set; }

  /// <summary>
  /// Moment (UTC) this activation attempt was recorded.
  /// </summary>
  [JsonProperty("DateCreatedUtc")]
  [JsonPropertyName("DateCreatedUtc")]
  [JsonDocumentation("Moment (UTC) this activation attempt was recorded.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("date_created")]
  public DateTime? DateCreatedUtc { get; set; }

  /// <summary>
  /// Moment (UTC) this activation attempt was last modified.
  /// </summary>
  [JsonProperty("DateModifiedUtc")]
  [JsonPropertyName("DateModifiedUtc")]
  [JsonDocumentation("Moment (UTC) this activation attempt was last modified.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("date_modified")]
  public DateTime? DateModifiedUtc { get; set; }

  /// <summary>
  /// Identifier of the request that last modified this activation attempt, for correlation with the trace and the logging.
  /// </summary>
  [JsonProperty("RequestId")]
  [JsonPropertyName("RequestId")]
  [JsonDocumentation("Identifier of the request that last modified this activation attempt, for correlation with the trace and the logging.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("request_id")]
  public string RequestId
  {
    // The accessor pair is a plain auto-property; the request id is stored and returned as given,
    // with no validation or formatting of its shape.
    get;
    set;
  }

  /// <summary>
  /// W3C trace id of the request that carried the attempt.
  /// </summary>
  [JsonProperty("TraceId")]
  [JsonPropertyName("TraceId")]
  [JsonDocumentation("W3C trace id of the request that carried the attempt.", Example = "0af7651916cd43dd8448eb211c80319c", AvailableSince = "28.0")]
  [ObtaRelbaseColumnName("trace_id")]
  public string TraceId
  {
    // The trace id is stored as given, with no check that it has the 32 lowercase hexadecimal
    // characters of a W3C trace id, so correlation relies on the writer supplying a well-formed
    // value.
    get;
    // Being an auto-property, a null or empty trace id is accepted and round-trips to the trace_id
    // column and to JSON unchanged.
    set;
  }

  /// <summary>
  /// External request identifier that last modified this activation attempt.
  /// </summary>
  [JsonProperty("ExternalRequestId")]
  [JsonPropertyName("ExternalRequestId")]
  [JsonDocumentation("External request identifier that last modified this activation attempt.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("external_request_id")]
  public string ExternalRequestId { get; set; }

  /// <summary>
  /// Display label for this activation attempt, equal to its identifier. Not part of the JSON contract; kept for the application's own use.
  /// </summary>
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  [JsonDocumentation("Display label for this activation attempt, equal to its identifier. Not part of the JSON contract; kept for the application's own use.", AvailableSince = "26.0")]
  public string? Label => Id?.ToString();

  /// <summary>
  /// The attribute tells the nullable analysis that a non-null applicationName guarantees a
  /// non-null result, which the first two branches uphold; callers passing a null name must still
  /// expect null back.
  /// </summary>
  [return: NotNullIfNotNull(nameof(applicationName))]
  private static string? FormatApplication(string? applicationName, string? applicationVersion)
  {
    // Both parts must be non-empty to produce the combined form; an empty string counts as absent
    // here, so "Bridge" with version "" falls through to the name alone rather than giving "Bridge
    // ()".
    if (!string.IsNullOrEmpty(applicationName) && !string.IsNullOrEmpty(applicationVersion))
    {
      // Example: applicationName "Bridge" and applicationVersion "4.2" give "Bridge (4.2)".
      return applicationName + " (" + applicationVersion + ")";
    }

    // Reached when the version is null or empty; a non-empty name alone is returned without
    // parentheses, for example "Bridge".
    if (!string.IsNullOrEmpty(applicationName))
    {
      // Returning the name unchanged keeps the NotNullIfNotNull promise whenever the name is
      // non-empty.
      return applicationName;
    }

    // Reached when the name is null or empty: the raw version is returned, so a version-only
    // attempt shows as "4.2", and with both absent the result is the version value itself, which
    // may be null or empty. An empty but non-null name can therefore yield null, which the
    // attribute does not cover because it only speaks of a null name.
    return applicationVersion;
  }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyContractKeyActivationAttemptModel, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyContractKeyActivationAttemptModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.PartyContractKeyActivationAttemptModel", AvailableSince = "26.0")]
  public string MetadataType { get; } = typeof(PartyContractKeyActivationAttemptModel).FullName!;
}
