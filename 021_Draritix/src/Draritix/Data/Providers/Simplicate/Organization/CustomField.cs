using System.Collections.Generic;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Simplicate.Organization;

/// <summary>
/// Custom field for an object.
/// </summary>
public class CustomField
{
	/// <summary>
	/// The name.
	/// </summary>
	[JsonProperty(PropertyName = "name")]
	[JsonPropertyName("name")]
	public string Name { get; set; }

	/// <summary>
	/// The label.
	/// </summary>
	[JsonProperty(PropertyName = "label")]
	[JsonPropertyName("label")]
	public string Label { get; set; }

	/// <summary>
	/// The render type.
	/// </summary>
	[JsonProperty(PropertyName = "render_type")]
	[JsonPropertyName("render_type")]
	public string RenderType { get; set; }

	/// <summary>
	/// The position of the field in the custom fields group.
	/// </summary>
	[JsonProperty(PropertyName = "position")]
	[JsonPropertyName("position")]
	public int Position { get; set; }

	/// <summary>
	/// Whether the custom field can be used for filtering.
	/// </summary>
	[JsonProperty(PropertyName = "filterable")]
	[JsonPropertyName("filterable")]
	public bool IsFilterable { get; set; }

	/// <summary>
	/// Whether the custom field can be used for searchable.
	/// </summary>
	[JsonProperty(PropertyName = "searchable")]
	[JsonPropertyName("searchable")]
	public bool IsSearchable { get; set; }

	/// <summary>
	/// Whether the custom field has to supplied on inserts or updates.
	/// </summary>
	[JsonProperty(PropertyName = "mandatory")]
	[JsonPropertyName("mandatory")]
	public bool IsMandatory { get; set; }

	/// <summary>
	/// The value type.
	/// </summary>
	[JsonProperty(PropertyName = "value_type")]
	[JsonPropertyName("value_type")]
	public string ValueType { get; set; }

	/// <summary>
	/// The custom field group the custom field belongs to.
	/// </summary>
	[JsonProperty(PropertyName = "custom_field_group")]
	[JsonPropertyName("custom_field_group")]
	public CustomFieldGroup CustomFieldGroup { get; set; }

	/// <summary>
	/// The value for the field if has options.
	/// </summary>
	[JsonProperty(PropertyName = "options")]
	[JsonPropertyName("options")]
	public List<Option> Options { get; set; }

	/// <summary>
	/// The tracking identifier.
	/// </summary>
	[JsonProperty(PropertyName = "id")]
	[JsonPropertyName("id")]
	public string Id { get; set; }

	/// <summary>
	/// The value for the custom field.
	/// </summary>
	[JsonProperty(PropertyName = "value")]
	[JsonPropertyName("value")]
	public string Value { get; set; }
}

/// <summary>
/// Custom field group.
/// </summary>
public class CustomFieldGroup
{
	/// <summary>
	/// The identifier.
	/// </summary>
	[JsonProperty(PropertyName = "id")]
	[JsonPropertyName("id")]
	public string Id { get; set; }

	/// <summary>
	/// The name.
	/// </summary>
	[JsonProperty(PropertyName = "name")]
	[JsonPropertyName("name")]
	public string Name { get; set; }

	/// <summary>
	/// The position.
	/// </summary>
	[JsonProperty(PropertyName = "position")]
	[JsonPropertyName("position")]
	public string Position { get; set; }
}
