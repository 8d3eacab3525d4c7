using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A single line of a party contract invoice: the product it bills, its unit price and quantity, VAT and the period it covers.
/// </summary>
[JsonDocumentation("A single line of a party contract invoice: the product it bills, its unit price and quantity, VAT and the period it covers.", Title = "Party Contract Invoice Line", AvailableSince = "20.0")]
public class PartyContractInvoiceLineModel
{
  /// <summary>
  /// Identifier of this invoice line.
  /// </summary>
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  [JsonDocumentation("Identifier of this invoice line.", Example = "12345", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("id")]
  public long? Id { get; set; }

  /// <summary>
  /// License contract code this invoice line was billed under.
  /// </summary>
  [JsonProperty("LicenseContractCode")]
  [JsonPropertyName("LicenseContractCode")]
  [JsonDocumentation("License contract code this invoice line was billed under.", Example = "ABC123", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("license_contract_code")]
  public string LicenseContractCode { get; set; }

  /// <summary>
  /// Name of the party this invoice line was billed to.
  /// </summary>
  [JsonProperty("PartyName")]
  [JsonPropertyName("PartyName")]
  [JsonDocumentation("Name of the party this invoice line was billed to.", Example = "Draritix B.V.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("pty_name")]
  public string PartyName { get; set; }

  /// <summary>
  /// Order in which this line is listed among the invoice's other lines.
  /// </summary>
  [JsonProperty("SortingOrder")]
  [JsonPropertyName("SortingOrder")]
  [JsonDocumentation("Order in which this line is listed among the invoice's other lines.", Example = "10", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("number_in_group")]
  public string SortingOrder { get; set; }

  /// <summary>
  /// Amount charged per unit on this invoice line.
  /// </summary>
  [JsonProperty("AmountPerUnit")]
  [JsonPropertyName("AmountPerUnit")]
  [JsonDocumentation("Amount charged per unit on this invoice line.", Example = "99.00", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("amount_unit")]
  public decimal AmountPerUnit { get; set; }

  /// <summary>
  /// Number of units billed on this invoice line.
  /// </summary>
  [JsonProperty("NumberOfUnits")]
  [JsonPropertyName("NumberOfUnits")]
  [JsonDocumentation("Number of units billed on this invoice line.", Example = "3", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("units")]
  public decimal NumberOfUnits { get; set; }

  /// <summary>
  /// Total amount of this invoice line, unit price times quantity.
  /// </summary>
  [JsonProperty("TotalAmount")]
  [JsonPropertyName("TotalAmount")]
  [JsonDocumentation("Total amount of this invoice line, unit price times quantity.", Example = "297.00", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("amount_total")]
  public decimal TotalAmount { get; set; }

  /// <summary>
  /// Description of the VAT rate applied to this invoice line.
  /// </summary>
  [JsonProperty("VatDescription")]
  [JsonPropertyName("VatDescription")]
  [JsonDocumentation("Description of the VAT rate applied to this invoice line.", Example = "21% BTW", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("vat_description")]
  public string VatDescription { get; set; }

  /// <summary>
  /// Date and time in UTC from which the period billed by this invoice line starts.
  /// </summary>
  [JsonProperty("StartDateUtc")]
  [JsonPropertyName("StartDateUtc")]
  [JsonDocumentation("Date and time in UTC from which the period billed by this invoice line starts.", Example = "2026-09-01T00:00:00Z", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_start")]
  public DateTime StartDateUtc { get; set; }

  /// <summary>
  /// Date and time in UTC at which the period billed by this invoice line ends.
  /// </summary>
  [JsonProperty("EndDateUtc")]
  [JsonPropertyName("EndDateUtc")]
  [JsonDocumentation("Date and time in UTC at which the period billed by this invoice line ends.", Example = "2026-09-30T23:59:59Z", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_end")]
  public DateTime EndDateUtc { get; set; }

  /// <summary>
  /// Code of the product this invoice line bills.
  /// </summary>
  [JsonProperty("ProductCode")]
  [JsonPropertyName("ProductCode")]
  [JsonDocumentation("Code of the product this invoice line bills.", Example = "BRIDGE-ONLINE", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("product_code")]
  public string ProductCode { get; set; }

  /// <summary>
  /// Name of the product this invoice line bills.
  /// </summary>
  [JsonProperty("ProductName")]
  [JsonPropertyName("ProductName")]
  [JsonDocumentation("Name of the product this invoice line bills.", Example = "Draritix Bridge Online", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("product_name")]
  public string ProductName { get; set; }

  /// <summary>
  /// Code of the sub-product this invoice line bills, when the product has one.
  /// </summary>
  [JsonProperty("SubProductCode")]
  [JsonPropertyName("SubProductCode")]
  [JsonDocumentation("Code of the sub-product this invoice line bills, when the product has one.", Example = "BRIDGE-ONLINE-EXTRA-USER", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("subproduct_code")]
  public string SubProductCode { get; set; }

  /// <summary>
  /// Name of the sub-product this invoice line bills, when the product has one.
  /// </summary>
  [JsonProperty("SubProductName")]
  [JsonPropertyName("SubProductName")]
  [JsonDocumentation("Name of the sub-product this invoice line bills, when the product has one.", Example = "Extra user", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("subproduct_name")]
  public string SubProductName { get; set; }

  /// <summary>
  /// Free-text description of this invoice line.
  /// </summary>
  [JsonProperty("Description")]
  [JsonPropertyName("Description")]
  [JsonDocumentation("Free-text description of this invoice line.", Example = "Draritix Bridge Online, September 2026", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("description")]
  public string Description { get; set; }

  /// <summary>
  /// Free-text notes about this invoice line.
  /// </summary>
  [JsonProperty("Notes")]
  [JsonPropertyName("Notes")]
  [JsonDocumentation("Free-text notes about this invoice line.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("notes")]
  public string Notes { get; set; }

  /// <summary>
  /// Date and time in UTC at which this record was created.
  /// </summary>
  [JsonProperty("DateCreatedUtc")]
  [JsonPropertyName("DateCreatedUtc")]
  [JsonDocumentation("Date and time in UTC at which this record was created.", Example = "2026-09-01T10:00:00Z", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_created")]
  public DateTime? DateCreatedUtc { get; set; }

  /// <summary>
  /// Date and time in UTC at which this record was last modified.
  /// </summary>
  [JsonProperty("DateModifiedUtc")]
  [JsonPropertyName("DateModifiedUtc")]
  [JsonDocumentation("Date and time in UTC at which this record was last modified.", Example = "2026-09-15T08:00:00Z", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("date_modified")]
  public DateTime? DateModifiedUtc { get; set; }

  /// <summary>
  /// Not part of the JSON contract; kept for the application's own use.
  /// </summary>
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
  public string? Label
  {
    // The label is computed on each read from three stored fields and is excluded from both JSON
    // serialisers, so changing its format affects only in-application display and never the wire
    // contract or the database mapping.
    get
    {
      // 128 is an initial capacity, not a limit; long contract codes, party names or product codes
      // simply make the builder grow.
      var sb = new System.Text.StringBuilder(128);
      // Each Append of a null string adds nothing, so missing fields leave the separators in
      // place, for example a line with only a ProductCode "X" yields ": (X)".
      sb.Append(LicenseContractCode);
      // The separators are fixed literals and always appear, whatever the field values, so
      // consumers that split the label on ": " or " (" still find them even when the fields are
      // empty.
      sb.Append(": ");
      sb.Append(PartyName);
      // The product code is wrapped in parentheses after the party name; a party name that itself
      // contains " (" makes the label ambiguous to split, so treat it as display text only.
      sb.Append(" (");
      sb.Append(ProductCode);
      // A char overload is used for the closing parenthesis; it appends exactly one character, the
      // same as the string ")".
      sb.Append(')');

      // Example: LicenseContractCode "ABC123", PartyName "Draritix B.V." and ProductCode
      // "BRIDGE-ONLINE" give "ABC123: Draritix B.V. (BRIDGE-ONLINE)".
      return sb.ToString();
    }
  }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyContractInvoiceLineModel, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyContractInvoiceLineModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.PartyContractInvoiceLineModel", AvailableSince = "24.0")]
  public string MetadataType { get; } = typeof(PartyContractInvoiceLineModel).FullName!;
}
