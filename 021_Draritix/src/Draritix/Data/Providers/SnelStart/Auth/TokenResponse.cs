using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.SnelStart.Auth;

/// <summary>
/// SnelStart token response.
/// </summary>
public class TokenResponse
{
	/// <summary>
	/// The access token.
	/// </summary>
	[JsonProperty(PropertyName = "access_token")]
	[JsonPropertyName("access_token")]
	public string AccessToken { get; set; }

	/// <summary>
	/// The token type.
	/// </summary>
	[JsonProperty(PropertyName = "token_type")]
	[JsonPropertyName("token_type")]
	public string TokenType { get; set; }

	/// <summary>
	/// The number of seconds after which the token expires.
	/// </summary>
	[JsonProperty(PropertyName = "expires_in")]
	[JsonPropertyName("expires_in")]
	public int ExpiresInSec { get; set; }
}
