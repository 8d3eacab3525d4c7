using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A licence key activation on an installation: the first and last client/IUID/IP address seen using it,
/// its expiry and prolongation history.
/// </summary>
[JsonDocumentation(
  "A licence key activation on an installation: the first and last client/IUID/IP address seen using it, its expiry and prolongation history.",
  Title = "Party Contract Key Activation",
  AvailableSince = "25.0"
  )]
public class PartyContractKeyActivationModel
{
  /// <summary>
  /// Identifier of this licence key activation.
  /// </summary>
  [JsonDocumentation("Identifier of this licence key activation.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("id")]
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  public long? Id
  {
    // Each property carries both JsonProperty (Newtonsoft.Json) and JsonPropertyName
    // (System.Text.Json) with the same name. Renaming only one makes the two serialisers write
    // different JSON. This property stays null until a value is assigned.
    get;
    set;
  }

  /// <summary>
  /// Unique identifier of this licence key activation.
  /// </summary>
  [JsonDocumentation(
    "Unique identifier of this licence key activation.",
    Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
    AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("uid")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid Uid
  {
    // This is a plain Guid, so it can never be null. The value comes from whoever creates the
    // record and is not generated here.
    get;
    set;
  }

  /// <summary>
  /// Natural key of this licence key activation, combining the installation and the licence key it activated.
  /// </summary>
  [JsonDocumentation("Natural key of this licence key activation, combining the installation and the licence key it activated.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("nk")]
  [JsonProperty("NaturalKey")]
  [JsonPropertyName("NaturalKey")]
  public string NaturalKey
  {
    // Label on this model returns this value directly, so changing how the natural key is built
    // also changes the label.
    get;
    set;
  }

  /// <summary>
  /// Draritix installation identifier this licence key activation belongs to.
  /// </summary>
  [JsonDocumentation("Draritix installation identifier this licence key activation belongs to.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("draretro")]
  [JsonProperty("Draretro")]
  [JsonPropertyName("Draretro")]
  public string Draretro
  {
    get;
    set;
  }

  /// <summary>
  /// Draritix user identifier of the first client to use this licence key activation.
  /// </summary>
  [JsonDocumentation("Draritix user identifier of the first client to use this licence key activation.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("iuid_first")]
  [JsonProperty("IuidFirst")]
  [JsonPropertyName("IuidFirst")]
  public string IuidFirst
  {
    get;
    set;
  }

  /// <summary>
  /// Draritix user identifier of the last client to use this licence key activation.
  /// </summary>
  [JsonDocumentation("Draritix user identifier of the last client to use this licence key activation.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("iuid_last")]
  [JsonProperty("IuidLast")]
  [JsonPropertyName("IuidLast")]
  public string IuidLast
  {
    get;
    set;
  }

  /// <summary>
  /// Name of the Draritix product that first used this licence key activation.
  /// </summary>
  [JsonDocumentation("Name of the Draritix product that first used this licence key activation.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("application_name_first")]
  [JsonProperty("ApplicationNameFirst")]
  [JsonPropertyName("ApplicationNameFirst")]
  public string ApplicationNameFirst
  {
    get;
    set;
  }

  /// <summary>
  /// Name of the Draritix product that last used this licence key activation.
  /// </summary>
  [JsonDocumentation("Name of the Draritix product that last used this licence key activation.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("application_name_last")]
  [JsonProperty("ApplicationNameLast")]
  [JsonPropertyName("ApplicationNameLast")]
  public string ApplicationNameLast
  {
    get;
    set;
  }

  /// <summary>
  /// Version of the Draritix product that first used this licence key activation.
  /// </summary>
  [JsonDocumentation("Version of the Draritix product that first used this licence key activation.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("application_version_first")]
  [JsonProperty("ApplicationVersionFirst")]
  [JsonPropertyName("ApplicationVersionFirst")]
  public string ApplicationVersionFirst
  {
    get;
    set;
  }

  /// <summary>
  /// Version of the Draritix product that last used this licence key activation.
  /// </summary>
  [JsonDocumentation("Version of the Draritix product that last used this licence key activation.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("application_version_last")]
  [JsonProperty("ApplicationVersionLast")]
  [JsonPropertyName("ApplicationVersionLast")]
  public string ApplicationVersionLast
  {
    get;
    set;
  }

  /// <summary>
  /// Display name combining the product name and version that first used this licence key activation.
  /// Not part of the JSON contract; kept for the application's own use.
  /// </summary>
  [JsonDocumentation("Display name combining the product name and version that first used this licence key activation. Not part of the JSON contract; kept for the application's own use.", AvailableSince = "25.0")]
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public string ApplicationFirst
  {
    // This is worked out from the stored name and version on every read and kept nowhere. Both
    // JSON libraries ignore it and it has no column, so it never travels and need not be filled
    // in.
    get => FormatApplication(ApplicationNameFirst, ApplicationVersionFirst);
  }

  /// <summary>
  /// Display name combining the product name and version that last used this licence key activation.
  /// Not part of the JSON contract; kept for the application's own use.
  /// </summary>
  [JsonDocumentation("Display name combining the product name and version that last used this licence key activation. Not part of the JSON contract; kept for the application's own use.", AvailableSince = "25.0")]
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public string ApplicationLast
  {
    // This is the same rule as ApplicationFirst, built from the last-use name and version. It
    // changes as soon as either of those two is set.
    get => FormatApplication(ApplicationNameLast, ApplicationVersionLast);
  }

  /// <summary>
  /// Moment (UTC) this licence key activation was first used.
  /// </summary>
  [JsonDocumentation("Moment (UTC) this licence key activation was first used.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("date_activation_first")]
  [JsonProperty("DateActivationFirstUtc")]
  [JsonPropertyName("DateActivationFirstUtc")]
  public DateTime? DateActivationFirstUtc
  {
    // DateTime? does not enforce UTC. The Utc suffix and the documentation state the rule, so
    // callers must convert before assigning. Null means no first use has been recorded.
    get;
    set;
  }

  /// <summary>
  /// Moment (UTC) this licence key activation was last used.
  /// </summary>
  [JsonDocumentation("Moment (UTC) this licence key activation was last used.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("date_activation_last")]
  [JsonProperty("DateActivationLastUtc")]
  [JsonPropertyName("DateActivationLastUtc")]
  public DateTime? DateActivationLastUtc
  {
    // This is the last-use moment. Nothing here checks that it is not earlier than
    // DateActivationFirstUtc.
    get;
    set;
  }

  /// <summary>
  /// IP address this licence key activation was first used from.
  /// </summary>
  [JsonDocumentation("IP address this licence key activation was first used from.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("ip_address_first")]
  [JsonProperty("IpAddressFirst")]
  [JsonPropertyName("IpAddressFirst")]
  public string IpAddressFirst
  {
    get;
    set;
  }

  /// <summary>
  /// IP address this licence key activation was last used from.
  /// </summary>
  [JsonDocumentation("IP address this licence key activation was last used from.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("ip_address_last")]
  [JsonProperty("IpAddressLast")]
  [JsonPropertyName("IpAddressLast")]
  public string IpAddressLast
  {
    get;
    set;
  }

  /// <summary>
  /// Number of times this licence key activation has been prolonged.
  /// </summary>
  [JsonDocumentation("Number of times this licence key activation has been prolonged.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("prolongation_cnt")]
  [JsonProperty("ProlongationCount")]
  [JsonPropertyName("ProlongationCount")]
  public long? ProlongationCount
  {
    // This is nullable, so null (no count recorded) is a different state from 0 (counted, never
    // prolonged).
    get;
    set;
  }

  /// <summary>
  /// Moment (UTC) this licence key activation expires.
  /// </summary>
  [JsonDocumentation("Moment (UTC) this licence key activation expires.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("date_expires")]
  [JsonProperty("DateExpiresUtc")]
  [JsonPropertyName("DateExpiresUtc")]
  public DateTime? DateExpiresUtc
  {
    // This is the expiry of this activation, kept in its own field apart from the expiry on the
    // licence key. Nothing here keeps the two in step.
    get;
    set;
  }

  /// <summary>
  /// Free-text notes on this licence key activation.
  /// </summary>
  [JsonDocumentation("Free-text notes on this licence key activation.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("notes")]
  [JsonProperty("Notes")]
  [JsonPropertyName("Notes")]
  public string Notes
  {
    get;
    set;
  }

  /// <summary>
  /// Identifier of the licence key this activation belongs to.
  /// </summary>
  [JsonDocumentation("Identifier of the licence key this activation belongs to.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("pky_id")]
  [JsonProperty("LicenseKeyId")]
  [JsonPropertyName("LicenseKeyId")]
  public long? LicenseKeyId
  {
    get;
    set;
  }

  /// <summary>
  /// Identifier of the party contract this licence key activation belongs to.
  /// </summary>
  [JsonDocumentation("Identifier of the party contract this licence key activation belongs to.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("pct_id")]
  [JsonProperty("PartyContractId")]
  [JsonPropertyName("PartyContractId")]
  public long? PartyContractId
  {
    get;
    set;
  }

  /// <summary>
  /// Contract code of the licence this activation belongs to.
  /// </summary>
  [JsonDocumentation("Contract code of the licence this activation belongs to.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("pct_license_contract_code")]
  [JsonProperty("LicenseContractCode")]
  [JsonPropertyName("LicenseContractCode")]
  public string LicenseContractCode
  {
    get;
    set;
  }

  /// <summary>
  /// Serial code of the licence key this activation belongs to.
  /// </summary>
  [JsonDocumentation("Serial code of the licence key this activation belongs to.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("pky_serial_code")]
  [JsonProperty("LicenseKeySerialCode")]
  [JsonPropertyName("LicenseKeySerialCode")]
  public string LicenseKeySerialCode
  {
    get;
    set;
  }

  /// <summary>
  /// Identifier of the party (organisation) this licence key activation belongs to.
  /// </summary>
  [JsonDocumentation("Identifier of the party (organisation) this licence key activation belongs to.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("pty_id")]
  [JsonProperty("PartyId")]
  [JsonPropertyName("PartyId")]
  public long PartyId
  {
    // Unlike the nullable identifiers above, this is a plain long, so a missing value reads as 0
    // rather than null.
    get;
    set;
  }

  /// <summary>
  /// Name of the party (organisation) this licence key activation belongs to.
  /// </summary>
  [JsonDocumentation("Name of the party (organisation) this licence key activation belongs to.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("pty_name")]
  [JsonProperty("PartyName")]
  [JsonPropertyName("PartyName")]
  public string PartyName
  {
    get;
    set;
  }

  /// <summary>
  /// Whether this licence key activation is currently active.
  /// </summary>
  [JsonDocumentation("Whether this licence key activation is currently active.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("active_flag")]
  [JsonProperty("Active")]
  [JsonPropertyName("Active")]
  public bool Active
  {
    // This is a plain bool, so an object that has not been filled in reads as inactive (false).
    get;
    set;
  }

  /// <summary>
  /// Moment (UTC) this licence key activation was created.
  /// </summary>
  [JsonDocumentation("Moment (UTC) this licence key activation was created.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("date_created")]
  [JsonProperty("DateCreatedUtc")]
  [JsonPropertyName("DateCreatedUtc")]
  public DateTime? DateCreatedUtc
  {
    get;
    set;
  }

  /// <summary>
  /// Moment (UTC) this licence key activation was last modified.
  /// </summary>
  [JsonDocumentation("Moment (UTC) this licence key activation was last modified.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("date_modified")]
  [JsonProperty("DateModifiedUtc")]
  [JsonPropertyName("DateModifiedUtc")]
  public DateTime? DateModifiedUtc
  {
    get;
    set;
  }

  /// <summary>
  /// Identifier of the request that last modified this licence key activation, for
  /// correlation with the trace and the logging.
  /// </summary>
  [JsonDocumentation("Identifier of the request that last modified this licence key activation, for correlation with the trace and the logging.", AvailableSince = "26.0")]
  [ObtaRelbaseColumnName("request_id")]
  [JsonProperty("RequestId")]
  [JsonPropertyName("RequestId")]
  public string RequestId
  {
    get;
    set;
  }

  /// <summary>
  /// W3C trace id of the request of the last check of the licence key.
  /// </summary>
  [JsonDocumentation(
    "W3C trace id of the request of the last check of the licence key.",
    Example = "0af7651916cd43dd8448eb211c80319c",
    AvailableSince = "28.0")]
  [ObtaRelbaseColumnName("trace_id")]
  [JsonProperty("TraceId")]
  [JsonPropertyName("TraceId")]
  public string TraceId
  {
    // This is documented as a W3C trace id, a 32-character hex string, as the example shows. It is
    // stored as a string and not checked here.
    get;
    set;
  }

  /// <summary>
  /// Display label for this licence key activation, equal to its natural key.
  /// Not part of the JSON contract; kept for the application's own use.
  /// </summary>
  [JsonDocumentation("Display label for this licence key activation, equal to its natural key. Not part of the JSON contract; kept for the application's own use.", AvailableSince = "25.0")]
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public string Label
  {
    // This is the natural key itself, not a copy, so it is null whenever NaturalKey is null.
    get => NaturalKey;
  }

  /// <summary>
  /// The attribute promises callers a non-null result whenever applicationName is non-null, so the
  /// nullable analysis of ApplicationFirst and ApplicationLast depends on it. Any change to the
  /// branches below must keep that promise.
  /// </summary>
  [return: NotNullIfNotNull(nameof(applicationName))]
  private static string FormatApplication(string applicationName, string applicationVersion)
  {
    // The full form needs both parts non-empty. For example, name "Studio" and version "25.1" give
    // "Studio (25.1)". An empty string counts as missing here, just like null.
    if (!String.IsNullOrEmpty(applicationName) && !String.IsNullOrEmpty(applicationVersion))
    {
      return applicationName + " (" + applicationVersion + ")";
    }

    // With a name but no usable version, the name stands alone with no brackets: "Studio" and null
    // give "Studio".
    if (!String.IsNullOrEmpty(applicationName))
    {
      return applicationName;
    }

    // Both earlier checks failed, so the name is null or empty. The version is returned as it is:
    // null and "25.1" give "25.1", and two nulls give null.
    return applicationVersion;
  }

  /// <summary>
  /// Full name of the .NET type of this object, <see cref="PartyContractKeyActivationModel"/>,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyContractKeyActivationModel, which tells a reader what shape the JSON has.",
    Example = "Draritix.Cloud.Shared.Models.PartyContractKeyActivationModel",
    AvailableSince = "25.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(PartyContractKeyActivationModel).FullName;
}
