/*
 * Carries a metadata section with a list of Field entries, a type string, and a JSON object whose
 * keys and string values become the connections dictionary.
 */
namespace DynamicsCrm.GraphApi.Models.Metadata
{
	using Newtonsoft.Json;
	using System.Collections.Generic;
	using System.Reflection;

	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class Metadata
	{
		[JsonProperty("fields")]
		public List<Field> fields { get; set; }
		[JsonProperty("type")]
		public string type { get; set; }
		[JsonProperty("connections")]
		public Dictionary<string, string> connections { get; set; }
	}
}
