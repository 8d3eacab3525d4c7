/*
 * Holds an error reply read by Newtonsoft.Json and picks one message text from its two message
 * fields.
 */
using System.Reflection;
using Newtonsoft.Json;

namespace DocumentCloud.Errors
{
	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class Error
	{
		[JsonProperty("status")]
		public string? Status { get; set; }
		/// <summary>
		/// Not null version of ErrorMessageAlt or ErrorMessage.
		/// </summary>
		public string ErrorMessageNotNull
		{
			get
			{
				// An empty "error" value counts as absent, so "detail" is returned.
				return string.IsNullOrEmpty(ErrorMessageAlt) ? ErrorMessage : ErrorMessageAlt;
			}
		}

		[JsonProperty("error")]
		public string? ErrorMessageAlt { get; set; }
		[JsonProperty("detail")]
		public string? ErrorMessage { get; set; }
	}
}
