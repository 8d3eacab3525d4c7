/*
 * Holds the fields of an authentication response: a token string, three timestamps and a "dn"
 * string. Both Newtonsoft and System.Text.Json attributes map each property to the same JSON name.
 */
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Bouw7.AuthResponse
{
    public class Root
    {
        [JsonProperty("token")]
        [JsonPropertyName("token")]
        public string? Token { get; set; }

        [JsonProperty("iat")]
        [JsonPropertyName("iat")]
        public DateTime IssuedAtUtc { get; set; }

        [JsonProperty("nbf")]
        [JsonPropertyName("nbf")]
        public DateTime NotBeforeUtc { get; set; }

        /// <summary>
        /// This is named as local time while the other two are named UTC; the class does no
        /// conversion itself.
        /// </summary>
        [JsonProperty("exp")]
        [JsonPropertyName("exp")]
        public DateTime ExpiresAtLocal { get; set; }

        [JsonProperty("dn")]
        [JsonPropertyName("dn")]
        public string? DistinguishedName { get; set; }
    }
}
