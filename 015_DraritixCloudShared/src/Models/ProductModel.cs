using System.Text;
using System.Text.Json.Serialization;

using Draritix;
using Draritix.Data;

using Newtonsoft.Json;
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Voorziening product.
/// </summary>
[JsonDocumentation(
    "A sellable product with its group, production window, barcode and the SEO texts used to present it on the Cloud website.",
    Title = "Product",
    AvailableSince = "20.0")]
public class ProductModel
{
    /// <summary>
    /// Code of this product.
    /// </summary>
    [JsonDocumentation(
        "Code identifying this product.",
        Example = "BRIDGE-ONLINE",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("code")]
    [JsonProperty("Code")]
    [JsonPropertyName("Code")]
    public string? Code { get; set; }

    /// <summary>
    /// Description of this product.
    /// </summary>
    [JsonDocumentation(
        "Human-readable description of this product.",
        Example = "Draritix Bridge Online",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("description")]
    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    public string Description { get; set; }

    /// <summary>
    /// Group code of this product.
    /// </summary>
    [JsonDocumentation(
        "Code of the product group this product belongs to.",
        Example = "CLOUD",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("group_code")]
    [JsonProperty("GroupCode")]
    [JsonPropertyName("GroupCode")]
    public string GroupCode { get; set; }

    /// <summary>
    /// Group description of this product.
    /// </summary>
    [JsonDocumentation(
        "Human-readable description of the product group this product belongs to.",
        Example = "Cloud products",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("group_description")]
    [JsonProperty("GroupDescription")]
    [JsonPropertyName("GroupDescription")]
    public string GroupDescription { get; set; }

    /// <summary>
    /// Sorting order of this product.
    /// </summary>
    [JsonDocumentation(
        "Order in which this product is listed among the products of its group.",
        Example = "10",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("sorting_order")]
    [JsonProperty("SortingOrder")]
    [JsonPropertyName("SortingOrder")]
    public string SortingOrder { get; set; }

    /// <summary>
    /// Date end production in UTC of this product.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC on which this product ceases to be produced, if scheduled.",
        Example = "2027-01-01T00:00:00Z",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_end_production")]
    [JsonProperty("DateEndProductionUtc")]
    [JsonPropertyName("DateEndProductionUtc")]
    public DateTime? DateEndProductionUtc { get; set; }

    /// <summary>
    /// Date start production in UTC of this product.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC from which this product is produced.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_start_production")]
    [JsonProperty("DateStartProductionUtc")]
    [JsonPropertyName("DateStartProductionUtc")]
    public DateTime? DateStartProductionUtc { get; set; }

    /// <summary>
    /// Icon URL of this product.
    /// </summary>
    [JsonDocumentation(
        "URL of the icon representing this product.",
        Format = "uri",
        Example = "https://cloud.example/icons/bridge-online.svg",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("icon_url")]
    [JsonProperty("IconUrl")]
    [JsonPropertyName("IconUrl")]
    public string IconUrl { get; set; }

    /// <summary>
    /// SEO description of at most 45 characters of this product.
    /// </summary>
    [JsonDocumentation(
        "SEO description of this product, truncated to at most 45 characters.",
        Example = "Connect any app to any data source instantly",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("seo_description_45")]
    [JsonProperty("SeoDescription45")]
    [JsonPropertyName("SeoDescription45")]
    public string SeoDescription45 { get; set; }

    /// <summary>
    /// SEO description of at most 80 characters of this product.
    /// </summary>
    [JsonDocumentation(
        "SEO description of this product, truncated to at most 80 characters.",
        Example = "Connect any application to any data source instantly with Draritix Bridge Online",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("seo_description_80")]
    [JsonProperty("SeoDescription80")]
    [JsonPropertyName("SeoDescription80")]
    public string SeoDescription80 { get; set; }

    /// <summary>
    /// SEO description of at most 250 characters of this product.
    /// </summary>
    [JsonDocumentation(
        "SEO description of this product, truncated to at most 250 characters.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("seo_description_250")]
    [JsonProperty("SeoDescription250")]
    [JsonPropertyName("SeoDescription250")]
    public string SeoDescription250 { get; set; }

    /// <summary>
    /// SEO description of at most 450 characters of this product.
    /// </summary>
    [JsonDocumentation(
        "SEO description of this product, truncated to at most 450 characters.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("seo_description_450")]
    [JsonProperty("SeoDescription450")]
    [JsonPropertyName("SeoDescription450")]
    public string SeoDescription450 { get; set; }

    /// <summary>
    /// SEO description of at most 2000 characters of this product.
    /// </summary>
    [JsonDocumentation(
        "SEO description of this product, truncated to at most 2000 characters.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("seo_description_2000")]
    [JsonProperty("SeoDescription2000")]
    [JsonPropertyName("SeoDescription2000")]
    public string SeoDescription2000 { get; set; }

    /// <summary>
    /// SEO description of at most 4000 characters of this product.
    /// </summary>
    [JsonDocumentation(
        "SEO description of this product, truncated to at most 4000 characters.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("seo_description_4000")]
    [JsonProperty("SeoDescription4000")]
    [JsonPropertyName("SeoDescription4000")]
    public string SeoDescription4000 { get; set; }

    /// <summary>
    /// Unique selling point of this product.
    /// </summary>
    [JsonDocumentation(
        "Unique selling point of this product used in SEO copy.",
        Example = "No coding required",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("seo_usp")]
    [JsonProperty("SeoUsp")]
    [JsonPropertyName("SeoUsp")]
    public string SeoUsp { get; set; }

    /// <summary>
    /// Unique identifier of this product.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of this product.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Barcode of this product.
    /// </summary>
    [JsonDocumentation(
        "Barcode of this product.",
        Example = "8712345678901",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("barcode")]
    [JsonProperty("Barcode")]
    [JsonPropertyName("Barcode")]
    public string Barcode { get; set; }

    /// <summary>
    /// Date created in UTC of this product.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC at which this record was created.",
        Example = "2026-01-01T10:00:00Z",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_created")]
    [JsonProperty("DateCreatedUtc")]
    [JsonPropertyName("DateCreatedUtc")]
    public DateTime? DateCreatedUtc { get; set; }

    /// <summary>
    /// Date modified in UTC of this product.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC at which this record was last modified.",
        Example = "2026-06-01T08:00:00Z",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_modified")]
    [JsonProperty("DateModifiedUtc")]
    [JsonPropertyName("DateModifiedUtc")]
    public DateTime? DateModifiedUtc { get; set; }
    
    /// <summary>
    /// Label to show in ListBox etc.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Label
    {
        // The label is rebuilt on every read from the current Code and Description, and nothing is
        // cached. A change to either property shows up in the next read at once. Reading it often,
        // for instance once per row while drawing a list, repeats the concatenation each time.
        get
        {
            // The initial capacity of 128 characters is only a starting size, not a limit. Longer
            // codes or descriptions make the builder grow, and the label is never truncated. The
            // 38-character example above fits without any reallocation.
            StringBuilder builder = new StringBuilder(128);

            // Code is nullable, and StringBuilder.Append with a null string appends nothing. A
            // product without a code therefore still gets a label, starting directly with the
            // separator: a null Code and a Description of "Draritix Bridge Online" give ":
            // Draritix Bridge Online". Nothing here throws on missing values, so callers binding
            // lists to Label need no null checks of their own.
            builder.Append(Code);
            // The separator is always appended, whatever Code and Description hold. A label
            // therefore always contains ": ", even when both are null or empty; in that case the
            // result is exactly ": ". Code that splits a label back into code and description can
            // rely on the first ": " being present. It cannot rely on it being unique, because a
            // code or description that itself contains ": " adds more occurrences.
            builder.Append(": ");
            // Description is appended last, so the label reads code first and description second.
            // With Code "BRIDGE-ONLINE" and Description "Draritix Bridge Online" the result is
            // "BRIDGE-ONLINE: Draritix Bridge Online", 38 characters. A null Description appends
            // nothing, leaving a label such as "BRIDGE-ONLINE: " with a trailing space.
            builder.Append(Description);

            // The returned string is a new instance on each call, so callers may keep it without
            // it changing when the product is edited later. Both serializers ignore this property,
            // so the label never appears in the JSON sent to or read from the API, and it cannot
            // be set from incoming data.
            return builder.ToString();
        }
    }

    /// <summary>
    /// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ProductModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.ProductModel",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ProductModel).FullName;
}
