/*
 * Holds one party contract record as a plain data shape with no logic except two read-only
 * properties. Each stored property carries the same name for both Newtonsoft.Json and
 * System.Text.Json, so either serializer reads and writes identical JSON keys. Each stored
 * property also carries an ObtaRelbaseColumnName value that ties it to a snake_case name. Label
 * joins a few fields into a display string. MetadataType puts the model's own type name into the
 * JSON output.
 */
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System;
using System.Text;
using System.Text.Json.Serialization;

using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;
using JsonIgnoreAttribute = Newtonsoft.Json.JsonIgnoreAttribute;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The JsonDocumentation metadata on the class and on each property gives a description, an
/// optional example and the AvailableSince value at which that member appeared.
/// </summary>
[JsonDocumentation("A contract granting a party the right to use a product for a period of time.", Title = "Party Contract", AvailableSince = "20.0")]
public class PartyContractModel
{
    [JsonDocumentation("Identifier of this party contract.", Example = "12345", AvailableSince = "20.0")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    [ObtaRelbaseColumnName("id")]
    public long? Id { get; set; }

    [JsonDocumentation("Name of the party this contract was made with.", Example = "Draritix B.V.", AvailableSince = "20.0")]
    [JsonProperty("PartyName")]
    [JsonPropertyName("PartyName")]
    [ObtaRelbaseColumnName("pty_name")]
    public string? PartyName { get; set; }

    [JsonDocumentation("Identifier of the party this contract was made with.", Example = "12345", AvailableSince = "20.0")]
    [JsonProperty("PartyId")]
    [JsonPropertyName("PartyId")]
    [ObtaRelbaseColumnName("pty_id")]
    public long? PartyId { get; set; }

    [JsonDocumentation("License contract code this party contract belongs to.", Example = "ABC123", AvailableSince = "20.0")]
    [JsonProperty("LicenseContractCode")]
    [JsonPropertyName("LicenseContractCode")]
    [ObtaRelbaseColumnName("license_contract_code")]
    public string? LicenseContractCode { get; set; }

    [JsonDocumentation("Code of the product this contract grants the right to use.", Example = "BRIDGE-ONLINE", AvailableSince = "20.0")]
    [JsonProperty("ProductCode")]
    [JsonPropertyName("ProductCode")]
    [ObtaRelbaseColumnName("product_code")]
    public string? ProductCode { get; set; }

    [JsonDocumentation("Unique identifier of the product this contract grants the right to use.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "20.0")]
    [JsonProperty("ProductUid")]
    [JsonPropertyName("ProductUid")]
    [ObtaRelbaseColumnName("product_uid")]
    public Guid? ProductUid { get; set; }

    [JsonDocumentation("Free-text description of this party contract.", AvailableSince = "20.0")]
    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    [ObtaRelbaseColumnName("description")]
    public string? Description { get; set; }

    [JsonDocumentation("Date and time in UTC from which this contract's right of use starts.", Example = "2026-01-01T00:00:00Z", AvailableSince = "22.0")]
    [JsonProperty("DateStartRightOfUseUtc")]
    [JsonPropertyName("DateStartRightOfUseUtc")]
    [ObtaRelbaseColumnName("date_start_right_of_use")]
    public DateTime? DateStartRightOfUseUtc { get; set; }

    [JsonDocumentation("Date and time in UTC at which this contract's right of use ends.", Example = "2026-12-31T23:59:59Z", AvailableSince = "22.0")]
    [JsonProperty("DateEndRightOfUseUtc")]
    [JsonPropertyName("DateEndRightOfUseUtc")]
    [ObtaRelbaseColumnName("date_end_right_of_use")]
    public DateTime? DateEndRightOfUseUtc { get; set; }

    [JsonDocumentation("Date and time in UTC at which this record was created.", Example = "2025-12-15T09:00:00Z", AvailableSince = "22.0")]
    [JsonProperty("DateCreatedUtc")]
    [JsonPropertyName("DateCreatedUtc")]
    [ObtaRelbaseColumnName("date_created")]
    public DateTime? DateCreatedUtc { get; set; }

    [JsonDocumentation("Date and time in UTC at which this record was last modified.", Example = "2026-06-01T08:00:00Z", AvailableSince = "22.0")]
    [JsonProperty("DateModifiedUtc")]
    [JsonPropertyName("DateModifiedUtc")]
    [ObtaRelbaseColumnName("date_modified")]
    public DateTime? DateModifiedUtc { get; set; }

    /// <summary>
    /// Unlike the nullable fields, this is a plain bool, so it is false whenever the JSON or the
    /// source omits it.
    /// </summary>
    [JsonDocumentation("Whether this party contract is currently active.", AvailableSince = "20.0")]
    [JsonProperty("Active")]
    [JsonPropertyName("Active")]
    [ObtaRelbaseColumnName("active_flag")]
    public bool Active { get; set; }

    /// <summary>
    /// Both the Newtonsoft and the System.Text.Json ignore attributes are needed, because each
    /// serializer honours only its own attribute.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string? Label
    {
        // The string is rebuilt on every read, so it always reflects the current field values. It
        // is never null despite the nullable type.
        get
        {
            // The 128 is only the starting capacity. Longer names still fit, because the builder
            // grows as needed.
            StringBuilder result = new StringBuilder(128);

            // When Id is null, nothing is appended, so a record with no values yields ": "
            // followed by two spaces. With values set, for example Id 12345, PartyName "North",
            // ProductCode "P1" and LicenseContractCode "L9", the result is "12345: North P1 L9".
            result.Append(Id);
            result.Append(": ");
            // Null strings append nothing, but the separators are still added, so missing parts
            // leave doubled spaces rather than being skipped.
            result.Append(PartyName);
            result.Append(" ");
            result.Append(ProductCode);
            result.Append(" ");
            result.Append(LicenseContractCode);

            return result.ToString();
        }
    }

    /// <summary>
    /// The value is fixed once per instance from typeof(...).FullName. It has no setter, so it is
    /// written out but not assigned from incoming JSON.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyContractModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.PartyContractModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(PartyContractModel).FullName!;
}
