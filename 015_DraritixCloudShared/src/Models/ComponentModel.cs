using System;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Component.
/// </summary>
[JsonDocumentation("A licensable component that can be included in a product, with its group, icon, documentation and the SEO texts used to present it.", Title = "Component", AvailableSince = "20.0")]
public class ComponentModel
{
  /// <summary>
  /// Code.
  /// </summary>
  [JsonDocumentation("Code identifying this component.", Example = "EXTRA-USER", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("code")]
  [JsonProperty("Code")]
  [JsonPropertyName("Code")]
  public string Code { get; set; }

  /// <summary>
  /// Description.
  /// </summary>
  [JsonDocumentation("Human-readable description of this component.", Example = "Extra user", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("description")]
  [JsonProperty("Description")]
  [JsonPropertyName("Description")]
  public string Description { get; set; }

  /// <summary>
  /// Group code.
  /// </summary>
  [JsonDocumentation("Code of the group this component belongs to.", Example = "USERS", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("group_code")]
  [JsonProperty("GroupCode")]
  [JsonPropertyName("GroupCode")]
  public string GroupCode { get; set; }

  /// <summary>
  /// Group description.
  /// </summary>
  [JsonDocumentation("Human-readable description of the group this component belongs to.", Example = "Users", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("group_description")]
  [JsonProperty("GroupDescription")]
  [JsonPropertyName("GroupDescription")]
  public string GroupDescription { get; set; }

  /// <summary>
  /// Sorting order of the group among groups.
  /// </summary>
  [JsonDocumentation("Order in which this component's group is listed among the other groups.", Example = "10", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("group_sorting_order")]
  [JsonProperty("GroupSortingOrder")]
  [JsonPropertyName("GroupSortingOrder")]
  public decimal GroupSortingOrder { get; set; }

  /// <summary>
  /// Icon URL.
  /// </summary>
  [JsonDocumentation("URL of the icon representing this component.", Format = "uri", Example = "https://cloud.example/icons/extra-user.svg", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("icon_url")]
  [JsonProperty("IconUrl")]
  [JsonPropertyName("IconUrl")]
  public string IconUrl { get; set; }

  /// <summary>
  /// Documentation URL.
  /// </summary>
  [JsonDocumentation("URL of this component's documentation.", Format = "uri", Example = "https://documentation.example/components/extra-user", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("documentation_url")]
  [JsonProperty("DocumentationUrl")]
  [JsonPropertyName("DocumentationUrl")]
  public string DocumentationUrl { get; set; }

  /// <summary>
  /// SEO description to at most 80 characters.
  /// </summary>
  [JsonDocumentation("SEO description of this component, truncated to at most 80 characters.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("seo_description_80")]
  [JsonProperty("SeoDescription80")]
  [JsonPropertyName("SeoDescription80")]
  public string SeoDescription80 { get; set; }

  /// <summary>
  /// SEO description to at most 250 characters.
  /// </summary>
  [JsonDocumentation("SEO description of this component, truncated to at most 250 characters.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("seo_description_250")]
  [JsonProperty("SeoDescription250")]
  [JsonPropertyName("SeoDescription250")]
  public string SeoDescription250 { get; set; }

  /// <summary>
  /// SEO description to at most 450 characters.
  /// </summary>
  [JsonDocumentation("SEO description of this component, truncated to at most 450 characters.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("seo_description_450")]
  [JsonProperty("SeoDescription450")]
  [JsonPropertyName("SeoDescription450")]
  public string SeoDescription450 { get; set; }

  /// <summary>
  /// SEO description to at most 2000 characters.
  /// </summary>
  [JsonDocumentation("SEO description of this component, truncated to at most 2000 characters.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("seo_description_2000")]
  [JsonProperty("SeoDescription2000")]
  [JsonPropertyName("SeoDescription2000")]
  public string SeoDescription2000 { get; set; }

  /// <summary>
  /// SEO description to at most 4000 characters.
  /// </summary>
  [JsonDocumentation("SEO description of this component, truncated to at most 4000 characters.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("seo_description_4000")]
  [JsonProperty("SeoDescription4000")]
  [JsonPropertyName("SeoDescription4000")]
  public string SeoDescription4000 { get; set; }

  /// <summary>
  /// UID.
  /// </summary>
  [JsonDocumentation("Unique identifier of this component.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("uid")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid Uid { get; set; }

  /// <summary>
  /// Central date of creation.
  /// </summary>
  [JsonDocumentation("Date and time in UTC at which this record was created.", Example = "2026-01-01T10:00:00Z", AvailableSince = "22.0")]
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
  /// Full name of the .NET type of this object, <c>{{example}}</c>, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ComponentModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.ComponentModel", AvailableSince = "24.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(ComponentModel).FullName;
}
