using System;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A proposed, not-yet-final invoice line for a party's license products, with its billing batch grouping and the period it covers.
/// </summary>
[JsonDocumentation(
    "A proposed, not-yet-final invoice line for a party's license products, with its billing batch grouping and the period it covers.",
    Title = "Concept Invoice Line",
    AvailableSince = "22.0")]
public class ConceptInvoiceLineModel
{
    /// <summary>
    /// Identifier of this concept invoice line.
    /// </summary>
    [JsonDocumentation(
        "Identifier of this concept invoice line.",
        Example = "12345",
        AvailableSince = "27.1")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    [ObtaRelbaseColumnName("id")]
    public long? Id
    {
        // Nullable, unlike PartyId below, so a line can exist and be serialized without an Id.
        // Null is written to JSON as null.
        get; set;
    }

    /// <summary>
    /// Unique identifier of this concept invoice line.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of this concept invoice line.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "27.1")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    [ObtaRelbaseColumnName("uid")]
    public Guid? Uid
    {
        // Nullable like Id. Id and Uid are separate columns, and nothing here keeps them pointing
        // at the same row.
        get; set;
    }

    /// <summary>
    /// Identifier of the party this concept invoice line will be billed to.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the party this concept invoice line will be billed to.",
        Example = "12345",
        AvailableSince = "22.0")]
    [JsonProperty("PartyId")]
    [JsonPropertyName("PartyId")]
    [ObtaRelbaseColumnName("pty_id")]
    public long PartyId
    {
        // Not nullable. If the JSON or the row has no value, this stays 0 and is not flagged as
        // missing.
        get; set;
    }

    /// <summary>
    /// Code of the party this concept invoice line will be billed to.
    /// </summary>
    [JsonDocumentation(
        "Code of the party this concept invoice line will be billed to.",
        Example = "INV001",
        AvailableSince = "22.0")]
    [JsonProperty("PartyCode")]
    [JsonPropertyName("PartyCode")]
    [ObtaRelbaseColumnName("pty_code")]
    public string PartyCode
    {
        get; set;
    }

    /// <summary>
    /// Name of the party this concept invoice line will be billed to.
    /// </summary>
    [JsonDocumentation(
        "Name of the party this concept invoice line will be billed to.",
        Example = "Draritix B.V.",
        AvailableSince = "22.0")]
    [JsonProperty("PartyName")]
    [JsonPropertyName("PartyName")]
    [ObtaRelbaseColumnName("pty_name")]
    public string PartyName
    {
        get; set;
    }

    /// <summary>
    /// Batch group this concept invoice line will be invoiced in.
    /// </summary>
    [JsonDocumentation(
        "Batch group this concept invoice line will be invoiced in.",
        Example = "2026-09",
        AvailableSince = "22.0")]
    [JsonProperty("BatchGroup")]
    [JsonPropertyName("BatchGroup")]
    [ObtaRelbaseColumnName("batch_group")]
    public string BatchGroup
    {
        // A free string; the example "2026-09" groups by year and month, but no format is enforced
        // here.
        get; set;
    }

    /// <summary>
    /// Order in which this line is listed within its batch group.
    /// </summary>
    [JsonDocumentation(
        "Order in which this line is listed within its batch group.",
        Example = "10",
        AvailableSince = "22.0")]
    [JsonProperty("OrderInGroup")]
    [JsonPropertyName("OrderInGroup")]
    [ObtaRelbaseColumnName("order_in_group")]
    public string OrderInGroup
    {
        // A string, not a number. Ordered as text, "10" comes before "9", so ordering by this
        // value only matches numeric order when the values have equal width.
        get; set;
    }

    /// <summary>
    /// Code the customer uses to identify itself.
    /// </summary>
    [JsonDocumentation(
        "Code the customer uses to identify itself.",
        Example = "CUST001",
        AvailableSince = "22.0")]
    [JsonProperty("CustomerCode")]
    [JsonPropertyName("CustomerCode")]
    [ObtaRelbaseColumnName("customer_code")]
    public string CustomerCode
    {
        get; set;
    }

    /// <summary>
    /// Identifier used to bill this concept invoice line.
    /// </summary>
    [JsonDocumentation(
        "Identifier used to bill this concept invoice line.",
        Example = "INV-2026-001",
        AvailableSince = "22.0")]
    [JsonProperty("BillingId")]
    [JsonPropertyName("BillingId")]
    [ObtaRelbaseColumnName("billing_id_nn")]
    public string BillingId
    {
        // The column name "billing_id_nn" differs from the property name. Both the JSON name and
        // this column attribute must be kept if the property is renamed.
        get; set;
    }

    /// <summary>
    /// Code of the licensed product this concept invoice line concerns.
    /// </summary>
    [JsonDocumentation(
        "Code of the licensed product this concept invoice line concerns.",
        Example = "BRIDGE-ONLINE",
        AvailableSince = "22.0")]
    [JsonProperty("LicenseProductCode")]
    [JsonPropertyName("LicenseProductCode")]
    [ObtaRelbaseColumnName("license_product_code")]
    public string LicenseProductCode
    {
        get; set;
    }

    /// <summary>
    /// Code of the product used for invoicing this concept invoice line, which may differ from the licensed product.
    /// </summary>
    [JsonDocumentation(
        "Code of the product used for invoicing this concept invoice line, which may differ from the licensed product.",
        Example = "BRIDGE-ONLINE-SUB",
        AvailableSince = "22.0")]
    [JsonProperty("InvoicingProductCode")]
    [JsonPropertyName("InvoicingProductCode")]
    [ObtaRelbaseColumnName("invoicing_product_code")]
    public string InvoicingProductCode
    {
        // Stored independently of LicenseProductCode. Equal values are allowed, and no link
        // between the two is checked.
        get; set;
    }

    /// <summary>
    /// Serial number of the licensed product this concept invoice line concerns.
    /// </summary>
    [JsonDocumentation(
        "Serial number of the licensed product this concept invoice line concerns.",
        Example = "123456789",
        AvailableSince = "22.0")]
    [JsonProperty("SerialNumber")]
    [JsonPropertyName("SerialNumber")]
    [ObtaRelbaseColumnName("serial_number")]
    public string SerialNumber
    {
        get; set;
    }

    /// <summary>
    /// Number of units billed on this concept invoice line.
    /// </summary>
    [JsonDocumentation(
        "Number of units billed on this concept invoice line.",
        Example = "3",
        AvailableSince = "22.0")]
    [JsonProperty("Quantity")]
    [JsonPropertyName("Quantity")]
    [ObtaRelbaseColumnName("quantity")]
    public int Quantity
    {
        // Quantity and AmountNet are set separately. With the documented examples, 3 units and
        // 297.00 imply 99.00 per unit, but nothing recomputes or checks that relation.
        get; set;
    }

    /// <summary>
    /// Net amount of this concept invoice line, before VAT.
    /// </summary>
    [JsonDocumentation(
        "Net amount of this concept invoice line, before VAT.",
        Example = "297.00",
        AvailableSince = "22.0")]
    [JsonProperty("AmountNet")]
    [JsonPropertyName("AmountNet")]
    [ObtaRelbaseColumnName("amountnet")]
    public decimal AmountNet
    {
        // A decimal, so cents are kept exactly. The sign is not restricted, so credit lines with
        // negative amounts fit as well.
        get; set;
    }

    /// <summary>
    /// Date from which the period billed by this concept invoice line starts.
    /// </summary>
    [JsonDocumentation(
        "Date from which the period billed by this concept invoice line starts.",
        Example = "2026-09-01T00:00:00Z",
        AvailableSince = "22.0")]
    [JsonProperty("DateStart")]
    [JsonPropertyName("DateStart")]
    [ObtaRelbaseColumnName("date_start")]
    public DateTime? DateStart
    {
        // Both period dates are nullable and unchecked: DateStart may be after DateEnd, and the
        // DateTime kind (UTC or local) is not enforced.
        get; set;
    }

    /// <summary>
    /// Date at which the period billed by this concept invoice line ends.
    /// </summary>
    [JsonDocumentation(
        "Date at which the period billed by this concept invoice line ends.",
        Example = "2026-09-30T23:59:59Z",
        AvailableSince = "22.0")]
    [JsonProperty("DateEnd")]
    [JsonPropertyName("DateEnd")]
    [ObtaRelbaseColumnName("date_end")]
    public DateTime? DateEnd
    {
        // The example end 2026-09-30T23:59:59Z marks the last second of the month, so the period
        // reads as inclusive of its end.
        get; set;
    }

    /// <summary>
    /// Reference the customer used, printed on the resulting invoice.
    /// </summary>
    [JsonDocumentation(
        "Reference the customer used, printed on the resulting invoice.",
        Example = "PO-2026-0042",
        AvailableSince = "22.0")]
    [JsonProperty("YourReference")]
    [JsonPropertyName("YourReference")]
    [ObtaRelbaseColumnName("your_reference")]
    public string YourReference
    {
        get; set;
    }

    /// <summary>
    /// Free-text description of this concept invoice line.
    /// </summary>
    [JsonDocumentation(
        "Free-text description of this concept invoice line.",
        Example = "Draritix Bridge Online, September 2026",
        AvailableSince = "22.0")]
    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    [ObtaRelbaseColumnName("description")]
    public string Description
    {
        get; set;
    }

    /// <summary>
    /// Free-text notes about this concept invoice line.
    /// </summary>
    [JsonDocumentation(
        "Free-text notes about this concept invoice line.",
        AvailableSince = "22.0")]
    [JsonProperty("Notes")]
    [JsonPropertyName("Notes")]
    [ObtaRelbaseColumnName("notes")]
    public string Notes
    {
        // Notes has no Example in its documentation attribute, unlike the other text fields.
        get; set;
    }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ConceptInvoiceLineModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ConceptInvoiceLineModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.ConceptInvoiceLineModel",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ConceptInvoiceLineModel).FullName;
}
