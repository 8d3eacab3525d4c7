/*
 * Binds the name and id keys of a small JSON object to two string properties.
 */
namespace DynamicsCrm.GraphApi.Models.Users
{
	using Newtonsoft.Json;
	using System.Reflection;

	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class Me
	{
		[JsonProperty("name")]
		public string name { get; set; }
		[JsonProperty("id")]
		public string id { get; set; }
	}
}
