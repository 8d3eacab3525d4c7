/*
 * Top-level shape that Newtonsoft.Json fills from an object with name and id strings and a nested
 * metadata section typed as Metadata.
 */
namespace DynamicsCrm.GraphApi.Models.Metadata
{

	using Newtonsoft.Json;
	using System.Reflection;

	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class RootObject
	{
		[JsonProperty("name")]
		public string name { get; set; }
		[JsonProperty("metadata")]
		public Metadata metadata { get; set; }
		[JsonProperty("id")]
		public string id { get; set; }
	}
}
