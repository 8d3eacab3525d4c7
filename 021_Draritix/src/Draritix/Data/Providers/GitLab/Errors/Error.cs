using Newtonsoft.Json;

namespace Draritix.Data.Providers.GitLab.Errors;

/// <summary>
/// Error
/// </summary>
public class Error
{
	/// <summary>
	/// Error Code.
	/// </summary>
	[JsonProperty(PropertyName = "error")]
	[System.Text.Json.Serialization.JsonPropertyName("error")]
	public string ErrorCode { get; set; }

	/// <summary>
	/// Message.
	/// </summary>
	[JsonProperty(PropertyName = "message")]
	[System.Text.Json.Serialization.JsonPropertyName("message")]
	public string Message { get; set; }

}
