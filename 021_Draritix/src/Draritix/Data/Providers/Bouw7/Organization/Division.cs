/*
 * Maps a division record, the one nested inside a Branch, carrying its account, journal and
 * invoice number prefix codes.
 */
namespace Draritix.Data.Providers.Bouw7.Organization;

using Newtonsoft.Json;
using Text = System.Text.Json.Serialization;

public class Division
{
    [JsonProperty("id")]
    [Text.JsonPropertyName("id")]
    public int Id { get; set; }

    [JsonProperty("description")]
    [Text.JsonPropertyName("description")]
    public string Description { get; set; }

    /// <summary>
    /// All fields after Id are strings, so leading zeros sent in a JSON string survive; a JSON
    /// number here is converted to text by Newtonsoft.Json but rejected by System.Text.Json under
    /// default options.
    /// </summary>
    [JsonProperty("exactDivisionId")]
    [Text.JsonPropertyName("exactDivisionId")]
    public string ExactDivisionId { get; set; }

    [JsonProperty("glAccountCode")]
    [Text.JsonPropertyName("glAccountCode")]
    public string GlAccountCode { get; set; }

    [JsonProperty("glAccountCodePurchase")]
    [Text.JsonPropertyName("glAccountCodePurchase")]
    public string GlAccountCodePurchase { get; set; }

    [JsonProperty("journalCode")]
    [Text.JsonPropertyName("journalCode")]
    public string JournalCode { get; set; }

    [JsonProperty("journalCodePurchase")]
    [Text.JsonPropertyName("journalCodePurchase")]
    public string JournalCodePurchase { get; set; }

    [JsonProperty("salesInvoiceNumberPrefix")]
    [Text.JsonPropertyName("salesInvoiceNumberPrefix")]
    public string SalesInvoiceNumberPrefix { get; set; }
} // Division
