/*
 * Holds one field entry of a metadata payload: its name, description and type, each read from a
 * lowercase JSON key by Newtonsoft.Json.
 */
namespace DynamicsCrm.GraphApi.Models.Metadata
{
	using Newtonsoft.Json;
	using System.Reflection;

	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class Field
	{
		[JsonProperty("name")]
		public string name { get; set; }
		[JsonProperty("description")]
		public string description { get; set; }
		[JsonProperty("type")]
		public string type { get; set; }
	}
}
