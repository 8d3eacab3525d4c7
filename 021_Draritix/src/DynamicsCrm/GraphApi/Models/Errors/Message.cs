/*
 * Describes a JSON error reply for Newtonsoft.Json: a Message wraps an Error with code and text,
 * which may carry an Innererror with type and stack trace, each member bound to its lower-case
 * JSON name.
 */
using System.Reflection;
using Newtonsoft.Json;

namespace DynamicsCrm.GraphApi.Models.Errors
{
	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class Innererror
	{
		[JsonProperty("message")]
		public string? message { get; set; }
		[JsonProperty("type")]
		public string? type { get; set; }
		[JsonProperty("stacktrace")]
		public string? stacktrace { get; set; }
	}

	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class Error
	{
		[JsonProperty("code")]
		public string? code { get; set; }
		[JsonProperty("message")]
		public string? message { get; set; }
		/// <summary>
		/// Nested object that stays null when the reply has no innererror member.
		/// </summary>
		[JsonProperty("innererror")]
		public Innererror? innererror { get; set; }
	}

	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class Message
	{
		[JsonProperty("error")]
		public Error? error { get; set; }
	}
}
