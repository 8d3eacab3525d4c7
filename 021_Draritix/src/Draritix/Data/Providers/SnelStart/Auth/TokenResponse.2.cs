/*
 * Holds a token reply read with Newtonsoft.Json, mapping its snake_case keys to properties;
 * expires_in arrives as whole seconds.
 */
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.SnelStart.Auth
{
  [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
  public class TokenResponse
  {
    [JsonProperty("access_token")]
    public string AccessToken { get; set; }
      
    [JsonProperty("token_type")]
    public string TokenType { get; set; }
      
    [JsonProperty("expires_in")]
    public int ExpiresInSec { get; set; }
  }
}
