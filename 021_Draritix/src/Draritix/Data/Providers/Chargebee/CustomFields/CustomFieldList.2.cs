/*
 * Wraps one field definition found under the custom_field_config key of a list entry.
 */
using System.Reflection;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Chargebee.CustomFields;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class CustomFieldList
{
	[JsonProperty("custom_field_config")]
	public CustomFieldConfig CustomFieldConfig
	{
		get;
		set;
	}
}
