using System.Text.Json.Serialization;

using Draritix.Basics;

using NJsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;

namespace Draritix.Data;

/// <summary>
/// Answer of an OAuth token endpoint: the access token, an optional refresh token,
/// the token type and its lifetime.
/// </summary>
[JsonDocumentation(
  "Answer of an OAuth token endpoint: the access token, an optional refresh token, the token type and its lifetime.",
  Title = "OAuth Token Response",
  AvailableSince = "17.32")]
public class OAuthTokenResponse
  {
  /// <summary>
  /// The access token.
  /// </summary>
  [JsonDocumentation("The access token.", AvailableSince = "17.32")]
  [NJsonProperty("access_token")]
  [JsonPropertyName("access_token")]
  public required string access_token { get; set; }

  /// <summary>
  /// The refresh token, used to obtain a new access token once this one expires.
  /// Absent when the platform issues none.
  /// </summary>
  [JsonDocumentation("The refresh token, used to obtain a new access token once this one expires. Absent when the platform issues none.", AvailableSince = "17.32")]
  [NJsonProperty("refresh_token")]
  [JsonPropertyName("refresh_token")]
  public string? refresh_token { get; set; }

  /// <summary>
  /// Type of the access token, as sent in the Authorization header.
  /// </summary>
  [JsonDocumentation("Type of the access token, as sent in the Authorization header.", Example = "Bearer", AvailableSince = "17.32")]
  [NJsonProperty("token_type")]
  [JsonPropertyName("token_type")]
  public string? token_type { get; set; }

  /// <summary>
  /// Seconds until 'access_token' expires.
  /// </summary>
  [JsonDocumentation("Seconds until 'access_token' expires.", Example = "3600", AvailableSince = "17.32")]
  [NJsonProperty("expires_in")]
  [JsonPropertyName("expires_in")]
  public int expires_in { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object,
  /// <c>Draritix.Data.OAuthTokenResponse</c>, which tells a reader what shape the
  /// JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Data.OAuthTokenResponse, which tells a reader what shape the JSON has.", Example = "Draritix.Data.OAuthTokenResponse", AvailableSince = "24.0")]
  [NJsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(OAuthTokenResponse).FullName!;
  }
