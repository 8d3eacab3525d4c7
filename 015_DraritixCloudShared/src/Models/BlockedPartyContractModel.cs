using System;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Party contract.
/// </summary>
[JsonDocumentation("A party contract that has been blocked from use, with the product it concerned and its right-of-use period.", Title = "Blocked Party Contract", AvailableSince = "22.0")]
public class BlockedPartyContractModel
{
  /// <summary>
  /// Id.
  /// </summary>
  [JsonDocumentation("Identifier of this blocked party contract.", Example = "12345", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("id")]
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  public long? Id { get; set; }

  /// <summary>
  /// Party name.
  /// </summary>
  [JsonDocumentation("Name of the party this contract was made with.", Example = "Example Party Ltd.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("pty_name")]
  [JsonProperty("PartyName")]
  [JsonPropertyName("PartyName")]
  public string PartyName { get; set; }

  /// <summary>
  /// Party Id.
  /// </summary>
  [JsonDocumentation("Identifier of the party this contract was made with.", Example = "12345", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("pty_id")]
  [JsonProperty("PartyId")]
  [JsonPropertyName("PartyId")]
  public long? PartyId { get; set; }

  /// <summary>
  /// License contract code.
  /// </summary>
  [JsonDocumentation("License contract code this party contract belongs to.", Example = "ABC123", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("license_contract_code")]
  [JsonProperty("LicenseContractCode")]
  [JsonPropertyName("LicenseContractCode")]
  public string LicenseContractCode { get; set; }

  /// <summary>
  /// Code of the product of the right of use that was blocked.
  /// </summary>
  [JsonDocumentation("Code of the product this contract granted the right to use.", Example = "BRIDGE-ONLINE", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("product_code")]
  [JsonProperty("ProductCode")]
  [JsonPropertyName("ProductCode")]
  public string ProductCode { get; set; }

  /// <summary>
  /// Unique identifier of the product of the right of use that was blocked.
  /// </summary>
  [JsonDocumentation("Unique identifier of the product this contract granted the right to use.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("product_uid")]
  [JsonProperty("ProductUid")]
  [JsonPropertyName("ProductUid")]
  public Guid? ProductUid { get; set; }

  /// <summary>
  /// Description of the party contract.
  /// </summary>
  [JsonDocumentation("Free-text description of this blocked party contract.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("description")]
  [JsonProperty("Description")]
  [JsonPropertyName("Description")]
  public string Description { get; set; }

  /// <summary>
  /// Centralized start date of right of use usage.
  /// </summary>
  [JsonDocumentation("Date and time in UTC from which this contract's right of use would have started.", Example = "2026-01-01T00:00:00Z", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_start_right_of_use")]
  [JsonProperty("DateStartRightOfUseUtc")]
  [JsonPropertyName("DateStartRightOfUseUtc")]
  public DateTime? DateStartRightOfUseUtc { get; set; }

  /// <summary>
  /// Centralized end date of right of use usage.
  /// </summary>
  [JsonDocumentation("Date and time in UTC at which this contract's right of use would have ended.", Example = "2026-12-31T23:59:59Z", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_end_right_of_use")]
  [JsonProperty("DateEndRightOfUseUtc")]
  [JsonPropertyName("DateEndRightOfUseUtc")]
  public DateTime? DateEndRightOfUseUtc { get; set; }

  /// <summary>
  /// Central date of creation.
  /// </summary>
  [JsonDocumentation("Date and time in UTC at which this record was created.", Example = "2025-12-15T09:00:00Z", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_created")]
  [JsonProperty("DateCreatedUtc")]
  [JsonPropertyName("DateCreatedUtc")]
  public DateTime? DateCreatedUtc { get; set; }

  /// <summary>
  /// Central date of modification.
  /// </summary>
  [JsonDocumentation("Date and time in UTC at which this record was last modified.", Example = "2026-06-01T08:00:00Z", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_modified")]
  [JsonProperty("DateModifiedUtc")]
  [JsonPropertyName("DateModifiedUtc")]
  public DateTime? DateModifiedUtc { get; set; }

  /// <summary>
  /// Indicates whether the party contract would otherwise be active, ignoring the block.
  /// </summary>
  [JsonDocumentation("Whether this party contract would otherwise be active, ignoring the block.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("active_flag")]
  [JsonProperty("Active")]
  [JsonPropertyName("Active")]
  public bool Active { get; set; }

  /// <summary>
  /// Application label. Not part of the JSON contract; kept for the application's own use.
  /// </summary>
  [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public string Label
  {
    // Built fresh on every read from the current property values. Both serializers ignore it, so
    // the string never appears in the JSON and changing its format does not affect the JSON
    // contract.
    get
    {
      // 128 is only the starting capacity. The builder grows as needed, so long party names or
      // codes are kept whole rather than cut off.
      var result = new StringBuilder(128);

      // A null Id appends nothing. The label then starts with ": " and has no identifier before
      // it.
      result.Append(Id);
      // The separators are always written, even when the values around them are null. For example,
      // if every field is null the result is ":" followed by three spaces, so callers cannot test
      // for an empty label to detect missing data.
      result.Append(": ");
      // Null party names, product codes and contract codes each append nothing. Their separating
      // spaces remain, so the positions of the later fields are not stable and the label should
      // not be split back into parts.
      result.Append(PartyName);
      result.Append(" ");
      result.Append(ProductCode);
      result.Append(" ");
      result.Append(LicenseContractCode);

      // Example: Id 12345, party "Example Party Ltd.", product "BRIDGE-ONLINE" and contract
      // "ABC123" give "12345: Example Party Ltd. BRIDGE-ONLINE ABC123".
      return result.ToString();
    }
  }

  /// <summary>
  /// Full name of the .NET type of this object, <c>{{example}}</c>, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.BlockedPartyContractModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.BlockedPartyContractModel", AvailableSince = "24.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(BlockedPartyContractModel).FullName;
}
