/*
 * Top-level shape whose list array holds CustomFieldList wrappers; List stays null without that
 * key.
 */
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Chargebee.CustomFields;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class Root
{
	[JsonProperty("list")]
	public List<CustomFieldList> List
	{
		get;
		set;
	}
}
