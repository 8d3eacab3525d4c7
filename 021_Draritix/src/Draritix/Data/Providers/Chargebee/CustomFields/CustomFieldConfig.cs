/*
 * Holds one custom field definition read by Newtonsoft.Json, with each property bound to the
 * snake_case key named in its JsonProperty attribute. A key missing from the JSON leaves the
 * property at its default: null, false or 0.
 */
using System.Reflection;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Chargebee.CustomFields;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class CustomFieldConfig
{
	[JsonProperty("entity_type")]
	public string EntityType
	{
		get;
		set;
	}

	[JsonProperty("api_name")]
	public string ApiName
	{
		get;
		set;
	}

	[JsonProperty("display_name")]
	public string DisplayName
	{
		get;
		set;
	}

	[JsonProperty("field_datatype")]
	public string FieldDatatype
	{
		get;
		set;
	}

	[JsonProperty("edit_ui")]
	public string EditUi
	{
		get;
		set;
	}

	[JsonProperty("required")]
	public bool Required
	{
		get;
		set;
	}

	[JsonProperty("props")]
	public string Props
	{
		get;
		set;
	}

	/// <summary>
	/// Field order and both timestamps are int, so a JSON number outside the Int32 range makes
	/// deserialization throw.
	/// </summary>
	[JsonProperty("field_order")]
	public int FieldOrder
	{
		get;
		set;
	}

	[JsonProperty("status")]
	public string Status
	{
		get;
		set;
	}

	[JsonProperty("published_status")]
	public string PublishedStatus
	{
		get;
		set;
	}

	[JsonProperty("created_at")]
	public int CreatedAt
	{
		get;
		set;
	}

	[JsonProperty("modified_at")]
	public int ModifiedAt
	{
		get;
		set;
	}

	[JsonProperty("object")]
	public string Object
	{
		get;
		set;
	}
}
