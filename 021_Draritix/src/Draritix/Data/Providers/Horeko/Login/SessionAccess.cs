/*
 * Carries the fields of a token login response, which Newtonsoft.Json maps from JSON keys onto
 * typed properties.
 */
using Newtonsoft.Json;
using System.Data.Common;

namespace Draritix.Data.Providers.Horeko.Login
{
  /// <summary>
  /// Properties.
  /// </summary>    
  public class SessionAccess
  {        
        [JsonProperty(PropertyName = "access_token")]
          public string AccessToken { get; set; } 
        [JsonProperty(PropertyName = "token_type")]
          public string TokenType { get; set; } 
        /// <summary>
        /// This is nullable, so a response without expires_in leaves it null instead of zero.
        /// </summary>
        [JsonProperty(PropertyName = "expires_in")]
          public int? ExpiresInSeconds { get; set; } 
        /// <summary>
        /// These nullable ids stay null when the response omits their keys.
        /// </summary>
        [JsonProperty(PropertyName = "employeeid")]
          public int? EmployeeId { get; set; } 
        [JsonProperty(PropertyName = "userid")]
          public int? UserId { get; set; } 
        [JsonProperty(PropertyName = "usertypeid")]
          public int? UserTypeId { get; set; } 
        [JsonProperty(PropertyName = "databaseculturename")]
          public string DatabaseCultureName { get; set; } 
        /// <summary>
        /// These keys start with a dot, and both timestamps stay unparsed strings.
        /// </summary>
        [JsonProperty(PropertyName = ".issued")]
          public string Issued { get; set; } 
        [JsonProperty(PropertyName = ".expires")]
          public string Expires { get; set; } 
  }
  
}
