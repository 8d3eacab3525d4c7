/*
 * Deserialization target for the user record in the Me namespace, with every JSON key bound
 * explicitly through JsonProperty. The dates are nullable DateTime, so missing values stay null,
 * while the password-update timestamp is kept as raw text without parsing.
 */
using Newtonsoft.Json;
using System;
using System.Reflection;

namespace Draritix.Data.Providers.ActiveCampaign.Me
{
  [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
  public class User
  {
    [JsonProperty("username")]
    public string UserName { get; set;}

    [JsonProperty("firstName")]
    public string FirstName { get; set; }

    [JsonProperty("lastName")]
    public string LastName { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("phone")]
    public string Phone  { get; set; }


    [JsonProperty("localZoneid")]
    public string LocalZoneId  { get; set; }

    [JsonProperty("lang")]
    public string Language  { get; set; }
    // "lang": "en"

    [JsonProperty("cdate")]
    public DateTime? CreationDate  { get; set; }
    // "cdate": "2010-02-03T15:56:10-05:00"

    [JsonProperty("udate")]
    public DateTime? UpdateDate  { get; set; }
    // "udate": "2019-01-10T06:26:50-06:00"

    [JsonProperty("password_updated_utc_timestamp")]
    public string PasswordUpdatedUtcTimestampText { get; set; }

    [JsonProperty("signature")]
    public string Signature { get; set; }

    /// <summary>
    /// This property is a non-nullable int, so a missing key leaves 0 and a JSON null fails
    /// deserialization.
    /// </summary>
    [JsonProperty("mfaEnabled")]
    public int MfaEnabled { get; set; }

    /// <summary>
    /// Nested object deserialized into Links; it stays null when the key is absent.
    /// </summary>
    [JsonProperty("links")]
    public Links Links { get; set; }

    [JsonProperty("id")]
    public string Id { get; set; }
  }
}
