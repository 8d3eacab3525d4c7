using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Key data and activation data live in separate models that share column names such as pct_id and
/// pty_id. A column rename must be made in both.
/// </summary>
[JsonDocumentation(
  "A single license key issued under a party contract, with its serial identity, activation window and disablement history.",
  Title = "Party Contract Key",
  AvailableSince = "20.0"
  )]
public class PartyContractKeyModel
{
  /// <summary>
  /// This constant matches the Category example value. Comparisons against Category should use it
  /// rather than repeating the literal.
  /// </summary>
  public const string DraritixCategory = "Draritix";

  /// <summary>
  /// Identifier of this party contract key.
  /// </summary>
  [JsonDocumentation(
    "Identifier of this party contract key.",
    Example = "12345",
    AvailableSince = "20.0"
  )]
  [ObtaRelbaseColumnName("id")]
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  public long? Id
  {
    get;
    set;
  }

  /// <summary>
  /// Unique identifier of this party contract key.
  /// </summary>
  [JsonDocumentation(
    "Unique identifier of this party contract key.",
    Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
    AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("uid")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid Uid
  {
    get;
    set;
  }

  /// <summary>
  /// Natural key of this party contract key, stable across a resend of the same record.
  /// </summary>
  [JsonDocumentation(
    "Natural key of this party contract key, stable across a resend of the same record.",
    Format = "password",
    AvailableSince = "20.0"
  )]
  [ObtaRelbaseColumnName("nk")]
  [JsonProperty("NaturalKey")]
  [JsonPropertyName("NaturalKey")]
  public string NaturalKey
  {
    // The documentation marks this with the "password" format, the same as LicenseKey, so
    // generated documentation treats it as a masked value.
    get;
    set;
  }

  /// <summary>
  /// Identifier of the party contract this key was issued under.
  /// </summary>
  [JsonDocumentation(
    "Identifier of the party contract this key was issued under.",
    Example = "6789",
    AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("pct_id")]
  [JsonProperty("PartyContractId")]
  [JsonPropertyName("PartyContractId")]
  public long? PartyContractId
  {
    get;
    set;
  }

  /// <summary>
  /// The license key value itself, entered into a product to unlock it.
  /// </summary>
  [JsonDocumentation(
    "The license key value itself, entered into a product to unlock it.",
    Format = "password",
    AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("key")]
  [JsonProperty("LicenseKey")]
  [JsonPropertyName("LicenseKey")]
  public string LicenseKey
  {
    // The documentation gives the "password" format and no example value, unlike the other
    // members.
    get;
    set;
  }

  /// <summary>
  /// Name of the party this license key was issued to.
  /// </summary>
  [JsonDocumentation(
    "Name of the party this license key was issued to.",
    Example = "Draritix B.V.",
    AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("pty_name")]
  [JsonProperty("PartyName")]
  [JsonPropertyName("PartyName")]
  public string PartyName
  {
    get;
    set;
  }

  /// <summary>
  /// Identifier of the party this license key was issued to.
  /// </summary>
  [JsonDocumentation(
    "Identifier of the party this license key was issued to.",
    Example = "12345",
    AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("pty_id")]
  [JsonProperty("PartyId")]
  [JsonPropertyName("PartyId")]
  public long PartyId
  {
    // This is a plain long like the PartyId on the activation model, so it reads as 0 when not
    // set.
    get;
    set;
  }

  /// <summary>
  /// License contract code this key belongs to.
  /// </summary>
  [JsonDocumentation(
    "License contract code this key belongs to.",
    Example = "ABC123",
    AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("license_contract_code")]
  [JsonProperty("LicenseContractCode")]
  [JsonPropertyName("LicenseContractCode")]
  public string LicenseContractCode
  {
    get;
    set;
  }

  /// <summary>
  /// Date and time in UTC at which this license key was generated.
  /// </summary>
  [JsonDocumentation(
    "Date and time in UTC at which this license key was generated.",
    Example = "2026-01-15T10:00:00Z",
    AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_generated")]
  [JsonProperty("DateGeneratedUtc")]
  [JsonPropertyName("DateGeneratedUtc")]
  public DateTime? DateGeneratedUtc
  {
    // DateGeneratedUtc and DateExpiresUtc are nullable and their order is not checked here.
    // Callers must handle null and also an expiry earlier than generation.
    get;
    set;
  }

  /// <summary>
  /// Date and time in UTC at which this license key expires.
  /// </summary>
  [JsonDocumentation(
    "Date and time in UTC at which this license key expires.",
    Example = "2027-01-15T10:00:00Z",
    AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_expires")]
  [JsonProperty("DateExpiresUtc")]
  [JsonPropertyName("DateExpiresUtc")]
  public DateTime? DateExpiresUtc
  {
    get;
    set;
  }

  /// <summary>
  /// Date and time in UTC at which this license key was disabled, if it was.
  /// </summary>
  [JsonDocumentation(
    "Date and time in UTC at which this license key was disabled, if it was.",
    Example = "2026-06-01T08:00:00Z",
    AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_disabled")]
  [JsonProperty("DateDisabledUtc")]
  [JsonPropertyName("DateDisabledUtc")]
  public DateTime? DateDisabledUtc
  {
    // This date is set independently of Active and of the disable reason fields. Nothing in this
    // class keeps them consistent.
    get;
    set;
  }

  /// <summary>
  /// Date and time in UTC at which this license key was activated for the first time.
  /// </summary>
  [JsonDocumentation(
    "Date and time in UTC at which this license key was activated for the first time.",
    Example = "2026-01-16T09:00:00Z",
    AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_activation_first")]
  [JsonProperty("DateActivationFirstUtc")]
  [JsonPropertyName("DateActivationFirstUtc")]
  public DateTime? DateActivationFirstUtc
  {
    get;
    set;
  }

  /// <summary>
  /// Date and time in UTC at which this license key was activated most recently.
  /// </summary>
  [JsonDocumentation(
    "Date and time in UTC at which this license key was activated most recently.",
    Example = "2026-09-20T09:00:00Z",
    AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_activation_last")]
  [JsonProperty("DateActivationLastUtc")]
  [JsonPropertyName("DateActivationLastUtc")]
  public DateTime? DateActivationLastUtc
  {
    get;
    set;
  }

  /// <summary>
  /// Code identifying why this license key was disabled.
  /// </summary>
  [JsonDocumentation(
    "Code identifying why this license key was disabled.",
    Example = "EXPIRED",
    AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("disable_reason")]
  [JsonProperty("DisableReasonCode")]
  [JsonPropertyName("DisableReasonCode")]
  public string DisableReasonCode
  {
    // This code and DisableReasonDescription only mean something together with DateDisabledUtc.
    // They are free strings and no set of codes is checked here.
    get;
    set;
  }

  /// <summary>
  /// Human-readable description of why this license key was disabled.
  /// </summary>
  [JsonDocumentation(
    "Human-readable description of why this license key was disabled.",
    Example = "Contract expired.",
    AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("disable_description")]
  [JsonProperty("DisableReasonDescription")]
  [JsonPropertyName("DisableReasonDescription")]
  public string DisableReasonDescription
  {
    get;
    set;
  }

  /// <summary>
  /// Free-text description of this license key.
  /// </summary>
  [JsonDocumentation(
    "Free-text description of this license key.",
    Example = "Production licence",
    AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("description")]
  [JsonProperty("Description")]
  [JsonPropertyName("Description")]
  public string Description
  {
    get;
    set;
  }

  /// <summary>
  /// Free-text notes about this license key.
  /// </summary>
  [JsonDocumentation(
    "Free-text notes about this license key.",
    Example = "Reissued after a hardware change.",
    AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("notes")]
  [JsonProperty("Notes")]
  [JsonPropertyName("Notes")]
  public string Notes
  {
    get;
    set;
  }

  /// <summary>
  /// Whether this license key is currently active.
  /// </summary>
  [JsonDocumentation("Whether this license key is currently active.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("active_flag")]
  [JsonProperty("Active")]
  [JsonPropertyName("Active")]
  public bool Active
  {
    get;
    set;
  }

  /// <summary>
  /// Date and time in UTC at which this record was created.
  /// </summary>
  [JsonDocumentation(
    "Date and time in UTC at which this record was created.",
    Example = "2026-01-15T10:00:00Z",
    AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_created")]
  [JsonProperty("DateCreatedUtc")]
  [JsonPropertyName("DateCreatedUtc")]
  public DateTime? DateCreatedUtc
  {
    get;
    set;
  }

  /// <summary>
  /// Date and time in UTC at which this record was last modified.
  /// </summary>
  [JsonDocumentation(
    "Date and time in UTC at which this record was last modified.",
    Example = "2026-06-01T08:00:00Z",
    AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_modified")]
  [JsonProperty("DateModifiedUtc")]
  [JsonPropertyName("DateModifiedUtc")]
  public DateTime? DateModifiedUtc
  {
    get;
    set;
  }

  /// <summary>
  /// Serial code printed on or accompanying this license key.
  /// </summary>
  [JsonDocumentation(
    "Serial code printed on or accompanying this license key.",
    Example = "SC-000123",
    AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("serial_code")]
  [JsonProperty("SerialCode")]
  [JsonPropertyName("SerialCode")]
  public string SerialCode
  {
    get;
    set;
  }

  /// <summary>
  /// Serial number of this license key.
  /// </summary>
  [JsonDocumentation(
    "Serial number of this license key.",
    Example = "123456789",
    AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("serial_number")]
  [JsonProperty("SerialNumber")]
  [JsonPropertyName("SerialNumber")]
  public string SerialNumber
  {
    get;
    set;
  }

  /// <summary>
  /// Category of this license key, distinguishing a CryptoLicensing key from an Draritix key.
  /// </summary>
  [JsonDocumentation(
    "Category of this license key, distinguishing a CryptoLicensing key from an Draritix key.",
    Example = "Draritix",
    AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("category")]
  [JsonProperty("Category")]
  [JsonPropertyName("Category")]
  public string Category
  {
    // This is a free string. DraritixCategory holds the value for one category, and any other
    // value is stored unchanged.
    get;
    set;
  }

  /// <summary>
  /// Not part of the JSON contract; kept for the application's own use.
  /// </summary>
  [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public string Label
  {
    // The label is rebuilt on every read and both serialisers ignore it, so it never appears in
    // JSON and never needs setting.
    get
    {
      // 128 is only the starting capacity; the builder grows for longer values.
      // StringBuilder.Append adds nothing for a null string, so null parts leave just their
      // separators.
      StringBuilder sb = new StringBuilder(128);
      // The order is NaturalKey, ": ", SerialCode, a space, then Description. For example, "K1",
      // "SC-000123" and "Production licence" give "K1: SC-000123 Production licence".
      sb.Append(NaturalKey);
      sb.Append(": ");
      // When SerialCode and Description are both null, the result is still "K1: " with a trailing
      // space. When all three are null, the result is ": ".
      sb.Append(SerialCode);
      sb.Append(' ');
      sb.Append(Description);
      return sb.ToString();
    }
  }

  /// <summary>
  /// Full name of the .NET type of this object, <see cref="PartyContractKeyModel"/>,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyContractKeyModel, which tells a reader what shape the JSON has.",
    Example = "Draritix.Cloud.Shared.Models.PartyContractKeyModel",
    AvailableSince = "24.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(PartyContractKeyModel).FullName;
}
