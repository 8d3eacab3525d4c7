using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System;
using System.Text;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A single financial transaction of a party's contract, with its amounts, VAT, currency and payment references.
/// </summary>
[JsonDocumentation("A single financial transaction of a party's contract, with its amounts, VAT, currency and payment references.", Title = "Party Transaction", AvailableSince = "22.0")]
public class PartyTransactionModel
{
    /// <summary>
    /// Identifier of this transaction.
    /// </summary>
    [JsonDocumentation("Identifier of this transaction.", Example = "12345", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long? Id { get; set; }

    /// <summary>
    /// Unique identifier of this transaction.
    /// </summary>
    [JsonDocumentation("Unique identifier of this transaction.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid? Uid { get; set; }

    /// <summary>
    /// Identifier of this transaction in Exact Online, its source ledger.
    /// </summary>
    [JsonDocumentation("Identifier of this transaction in Exact Online, its source ledger.", Example = "987654", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("eol_id")]
    [JsonProperty("TransactionId")]
    [JsonPropertyName("TransactionId")]
    public string TransactionId { get; set; }

    /// <summary>
    /// Name of the party this transaction was booked for.
    /// </summary>
    [JsonDocumentation("Name of the party this transaction was booked for.", Example = "Draritix B.V.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_name")]
    [JsonProperty("PartyName")]
    [JsonPropertyName("PartyName")]
    public string PartyName { get; set; }

    /// <summary>
    /// Identifier of the party this transaction was booked for.
    /// </summary>
    [JsonDocumentation("Identifier of the party this transaction was booked for.", Example = "12345", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_id")]
    [JsonProperty("PartyId")]
    [JsonPropertyName("PartyId")]
    public long? PartyId { get; set; }

    /// <summary>
    /// Sequence number of this transaction.
    /// </summary>
    [JsonDocumentation("Sequence number of this transaction.", Example = "42", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("number")]
    [JsonProperty("Number")]
    [JsonPropertyName("Number")]
    public int? Number { get; set; }

    /// <summary>
    /// Amount of this transaction in its foreign currency, including VAT.
    /// </summary>
    [JsonDocumentation("Amount of this transaction in its foreign currency, including VAT.", Example = "1210.00", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("amount_fc")]
    [JsonProperty("AmountForeignCurrency")]
    [JsonPropertyName("AmountForeignCurrency")]
    public decimal? AmountForeignCurrency { get; set; }

    /// <summary>
    /// Amount of this transaction in its foreign currency, excluding VAT.
    /// </summary>
    [JsonDocumentation("Amount of this transaction in its foreign currency, excluding VAT.", Example = "1000.00", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("amount_fc_excl_vat")]
    [JsonProperty("AmountForeignCurrencyExcludingVat")]
    [JsonPropertyName("AmountForeignCurrencyExcludingVat")]
    public decimal? AmountForeignCurrencyExcludingVat { get; set; }

    /// <summary>
    /// VAT amount of this transaction in its foreign currency.
    /// </summary>
    [JsonDocumentation("VAT amount of this transaction in its foreign currency.", Example = "210.00", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("amount_vat_fc")]
    [JsonProperty("VatAmountForeignCurrency")]
    [JsonPropertyName("VatAmountForeignCurrency")]
    public decimal? VatAmountForeignCurrency { get; set; }

    /// <summary>
    /// Code of the product group this transaction concerns.
    /// </summary>
    [JsonDocumentation("Code of the product group this transaction concerns.", Example = "CLOUD", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("product_group_code")]
    [JsonProperty("ProductGroupCode")]
    [JsonPropertyName("ProductGroupCode")]
    public string ProductGroupCode { get; set; }

    /// <summary>
    /// Free-text description of this transaction.
    /// </summary>
    [JsonDocumentation("Free-text description of this transaction.", Example = "Draritix Bridge Online subscription", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("description")]
    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    public string Description { get; set; }

    /// <summary>
    /// Description of the general ledger account type this transaction was booked to.
    /// </summary>
    [JsonDocumentation("Description of the general ledger account type this transaction was booked to.", Example = "Revenue", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("gl_account_type_description")]
    [JsonProperty("GlAccountTypeDescription")]
    [JsonPropertyName("GlAccountTypeDescription")]
    public string GlAccountTypeDescription { get; set; }

    /// <summary>
    /// Description of the category this transaction was booked under.
    /// </summary>
    [JsonDocumentation("Description of the category this transaction was booked under.", Example = "Subscriptions", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("category_description")]
    [JsonProperty("CategoryDescription")]
    [JsonPropertyName("CategoryDescription")]
    public string CategoryDescription { get; set; }

    /// <summary>
    /// Description of the type of this transaction.
    /// </summary>
    [JsonDocumentation("Description of the type of this transaction.", Example = "Invoice", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("type_description")]
    [JsonProperty("TypeDescription")]
    [JsonPropertyName("TypeDescription")]
    public string TypeDescription { get; set; }

    /// <summary>
    /// Currency code of this transaction's amounts.
    /// </summary>
    [JsonDocumentation("Currency code of this transaction's amounts.", Example = "EUR", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("currency_code")]
    [JsonProperty("CurrencyCode")]
    [JsonPropertyName("CurrencyCode")]
    public string CurrencyCode { get; set; }

    /// <summary>
    /// Reference the customer used for this transaction.
    /// </summary>
    [JsonDocumentation("Reference the customer used for this transaction.", Example = "PO-2026-0042", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("customer_reference")]
    [JsonProperty("CustomerReference")]
    [JsonPropertyName("CustomerReference")]
    public string CustomerReference { get; set; }

    /// <summary>
    /// Reference used to match this transaction's payment.
    /// </summary>
    [JsonDocumentation("Reference used to match this transaction's payment.", Example = "RF18539007547034", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("payment_reference")]
    [JsonProperty("PaymentReference")]
    [JsonPropertyName("PaymentReference")]
    public string PaymentReference { get; set; }

    /// <summary>
    /// Free-text notes about this transaction.
    /// </summary>
    [JsonDocumentation("Free-text notes about this transaction.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("notes")]
    [JsonProperty("Notes")]
    [JsonPropertyName("Notes")]
    public string Notes { get; set; }

    /// <summary>
    /// Date and time in UTC at which this transaction was booked.
    /// </summary>
    [JsonDocumentation("Date and time in UTC at which this transaction was booked.", Example = "2026-09-01T00:00:00Z", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date")]
    [JsonProperty("Date")]
    [JsonPropertyName("Date")]
    public DateTime? Date { get; set; }

    /// <summary>
    /// Not part of the JSON contract; kept for the application's own use.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Label
    {
        // The label is built again on each read, so it always reflects the current field values.
        // Both serializers skip it, so it never appears in the JSON and cannot be set from JSON.
        get
        {
            // The capacity of 128 is only a starting size. A long Description or PartyName makes
            // the builder grow, and the label is never cut short.
            StringBuilder rs=new StringBuilder(128);
            // Id is a long?, so it goes through the object overload of Append. A null Id adds
            // nothing, and the label then starts with ": ". Nothing here checks for that, so
            // anyone parsing a label must allow for an empty leading segment.
            rs.Append(Id);
            rs.Append(": ");
            rs.Append(PartyName);
            rs.Append(" ");
            // Number is an int?, so the object overload of Append is used. A null Number adds
            // nothing, but the spaces on both sides stay, leaving two spaces in a row.
            rs.Append(Number);
            rs.Append(" ");
            rs.Append(Description);
            // With Id 12345, PartyName "Draritix B.V.", Number 42 and Description "Draritix Bridge
            // Online subscription", the result is "12345: Draritix B.V. 42 Draritix Bridge Online
            // subscription". With every field null, the result is ":   ", a colon and three
            // spaces. Fields are joined in this order with no escaping, so a space or colon inside
            // PartyName or Description cannot be told apart from a separator.
            return rs.ToString();
        }
    }

    /// <summary>
    /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.PartyTransactionModel</c>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyTransactionModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.PartyTransactionModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(PartyTransactionModel).FullName;
}
