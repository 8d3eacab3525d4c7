/*
 * Holds a token response body as a plain data class that either Newtonsoft.Json or
 * System.Text.Json can fill, because each property carries a matching key attribute for both
 * libraries. The class has no logic of its own.
 */
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Bouw7.Core;
using Draritix.Exceptions;
using Draritix.Data;
using Draritix.Data.Provider;
using Draritix.Data.Provider.ADO;
using Draritix.Query;
using Draritix.UserInterface;

using System;

namespace Draritix.Data.Providers.Bouw7.AuthResponse
{
    public class Root
    {
        [Newtonsoft.Json.JsonPropertyAttribute("token")]
        [System.Text.Json.Serialization.JsonPropertyName("token")]
        public string Token{ get; set; }
        /// <summary>
        /// The three DateTime values are non-nullable. A missing key leaves DateTime.MinValue, and
        /// nothing here converts time zones, whatever Utc or Local in the names suggests.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("iat")]
        [System.Text.Json.Serialization.JsonPropertyName("iat")]
        public DateTime IssuedAtUtc{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("nbf")]
        [System.Text.Json.Serialization.JsonPropertyName("nbf")]
        public DateTime NotBeforeUtc{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("exp")]
        [System.Text.Json.Serialization.JsonPropertyName("exp")]
        public DateTime ExpiresAtLocal{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("dn")]
        [System.Text.Json.Serialization.JsonPropertyName("dn")]
        public string DistinguishedName{ get; set; }
    }

}
