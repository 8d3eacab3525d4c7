using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A component included in a product, with its own documentation, icon, group and the quantity it contributes to the product.
/// </summary>
[JsonDocumentation("A component included in a product, with its own documentation, icon, group and the quantity it contributes to the product.", Title = "Product Component", AvailableSince = "20.0")]
public class ProductComponentModel
{
    /// <summary>
    /// Identifier of this product-component link.
    /// </summary>
    [JsonDocumentation("Identifier of this product-component link.", Example = "12345", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long? Id { get; set; }

    /// <summary>
    /// Unique identifier of the product this component belongs to.
    /// </summary>
    [JsonDocumentation("Unique identifier of the product this component belongs to.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("pdt_uid")]
    [JsonProperty("ProductUid")]
    [JsonPropertyName("ProductUid")]
    public Guid ProductUid { get; set; }

    /// <summary>
    /// Code of the product this component belongs to.
    /// </summary>
    [JsonDocumentation("Code of the product this component belongs to.", Example = "BRIDGE-ONLINE", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("pdt_code")]
    [JsonProperty("ProductCode")]
    [JsonPropertyName("ProductCode")]
    public string ProductCode { get; set; }

    /// <summary>
    /// Description of the product this component belongs to.
    /// </summary>
    [JsonDocumentation("Description of the product this component belongs to.", Example = "Draritix Bridge Online", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("pdt_description")]
    [JsonProperty("ProductDescription")]
    [JsonPropertyName("ProductDescription")]
    public string ProductDescription { get; set; }

    /// <summary>
    /// Unique identifier of this component.
    /// </summary>
    [JsonDocumentation("Unique identifier of this component.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("cpt_uid")]
    [JsonProperty("ComponentUid")]
    [JsonPropertyName("ComponentUid")]
    public Guid ComponentUid { get; set; }

    /// <summary>
    /// Code of this component.
    /// </summary>
    [JsonDocumentation("Code of this component.", Example = "EXTRA-USER", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("cpt_code")]
    [JsonProperty("ComponentCode")]
    [JsonPropertyName("ComponentCode")]
    public string ComponentCode { get; set; }

    /// <summary>
    /// Description of this component.
    /// </summary>
    [JsonDocumentation("Description of this component.", Example = "Extra user", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("cpt_description")]
    [JsonProperty("ComponentDescription")]
    [JsonPropertyName("ComponentDescription")]
    public string ComponentDescription { get; set; }

    /// <summary>
    /// URL of this component's documentation.
    /// </summary>
    [JsonDocumentation("URL of this component's documentation.", Format = "uri", Example = "https://documentation.example/components/extra-user", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("cpt_documentation_url")]
    [JsonProperty("ComponentDocumentationUrl")]
    [JsonPropertyName("ComponentDocumentationUrl")]
    public string ComponentDocumentationUrl { get; set; }

    /// <summary>
    /// URL of this component's icon.
    /// </summary>
    [JsonDocumentation("URL of this component's icon.", Format = "uri", Example = "https://cloud.example/icons/extra-user.svg", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("cpt_icon_url")]
    [JsonProperty("ComponentIconUrl")]
    [JsonPropertyName("ComponentIconUrl")]
    public string ComponentIconUrl { get; set; }

    /// <summary>
    /// Code of the group this component belongs to.
    /// </summary>
    [JsonDocumentation("Code of the group this component belongs to.", Example = "USERS", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("cpt_group_code")]
    [JsonProperty("ComponentGroupCode")]
    [JsonPropertyName("ComponentGroupCode")]
    public string ComponentGroupCode { get; set; }

    /// <summary>
    /// Description of the group this component belongs to.
    /// </summary>
    [JsonDocumentation("Description of the group this component belongs to.", Example = "Users", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("cpt_group_description")]
    [JsonProperty("ComponentGroupDescription")]
    [JsonPropertyName("ComponentGroupDescription")]
    public string ComponentGroupDescription { get; set; }

    /// <summary>
    /// Order in which this component's group is listed among the product's other component groups.
    /// </summary>
    [JsonDocumentation("Order in which this component's group is listed among the product's other component groups.", Example = "10", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("cpt_group_sorting_order")]
    [JsonProperty("ComponentGroupSortingOrder")]
    [JsonPropertyName("ComponentGroupSortingOrder")]
    public int ComponentGroupSortingOrder { get; set; }

    /// <summary>
    /// Unique identifier of this product-component link.
    /// </summary>
    [JsonDocumentation("Unique identifier of this product-component link.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Quantity of this component included in the product.
    /// </summary>
    [JsonDocumentation("Quantity of this component included in the product.", Example = "1", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("quantity")]
    [JsonProperty("Quantity")]
    [JsonPropertyName("Quantity")]
    public decimal? Quantity { get; set; }

    /// <summary>
    /// Human-readable value shown for this component's quantity, e.g. including its unit.
    /// </summary>
    [JsonDocumentation("Human-readable value shown for this component's quantity, e.g. including its unit.", Example = "1 user", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("display_value")]
    [JsonProperty("DisplayValue")]
    [JsonPropertyName("DisplayValue")]
    public string DisplayValue { get; set; }
    
    /// <summary>
    /// Date and time in UTC at which this record was created.
    /// </summary>
    [JsonDocumentation("Date and time in UTC at which this record was created.", Example = "2026-01-01T10:00:00Z", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_created")]
    [JsonProperty("DateCreatedUtc")]
    [JsonPropertyName("DateCreatedUtc")]
    public DateTime? DateCreatedUtc { get; set; }

    /// <summary>
    /// Date and time in UTC at which this record was last modified.
    /// </summary>
    [JsonDocumentation("Date and time in UTC at which this record was last modified.", Example = "2026-06-01T08:00:00Z", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_modified")]
    [JsonProperty("DateModifiedUtc")]
    [JsonPropertyName("DateModifiedUtc")]
    public DateTime? DateModifiedUtc { get; set; }

    /// <summary>
    /// Not part of the JSON contract; kept for the application's own use.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "20.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Label => $"{ProductCode} - {ComponentCode}";

    /// <summary>
    /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.ProductComponentModel</c>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ProductComponentModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.ProductComponentModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ProductComponentModel).FullName;
}
