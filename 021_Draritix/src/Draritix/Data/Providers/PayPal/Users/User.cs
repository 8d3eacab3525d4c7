namespace Draritix.Data.Providers.PayPal.Users;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

/// <summary>
/// PayPal REST API - user (https://developer.paypal.com/docs/api/identity/v1/#userinfo_get).
/// </summary>
public class User
{
  /// <summary>
  /// The profile match between the requesting party (client) and end-user. If there is no match, the profile id will be empty.
  /// </summary>
  [JsonProperty("user_id")]
  [JsonPropertyName("user_id")]
  public string user_id { get; set; }

  /// <summary>
  /// The name of the user, depending on what personally identifiable information was requested. For example: 'Jane Doe'.
  /// </summary>
  [JsonProperty("name")]
  [JsonPropertyName("name")]
  public string name { get; set; }

  /// <summary>
  /// Given name(s) or first name(s) of the user.
  /// </summary>
  [JsonProperty("given_name")]
  [JsonPropertyName("given_name")]
  public string given_name { get; set; }

  /// <summary>
  /// Family name(s) or last name(s) of the user.
  /// </summary>
  [JsonProperty("family_name")]
  [JsonPropertyName("family_name")]
  public string family_name { get; set; }

  /// <summary>
  /// The email address of the user that is the fallback contact email address for the PayPal account.
  /// </summary>
  [JsonProperty("email")]
  [JsonPropertyName("email")]
  public string email { get; set; }
}
