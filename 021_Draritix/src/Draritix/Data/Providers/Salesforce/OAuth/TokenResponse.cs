/*
 * Receives the JSON token reply of an OAuth sign-in and binds snake_case keys such as access_token
 * to PascalCase properties through explicit JsonProperty names, so the C# names can differ from
 * the wire format.
 */
using System.Reflection;

namespace Draritix.Data.Providers.Salesforce.OAuth
{
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class TokenResponse
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "access_token")]
        public string AccessToken { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "instance_url")]
        public string InstanceUrl { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// Kept as the raw string from the reply, so any conversion to a time is left to the
        /// caller.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "issued_at")]
        public string IssuedAt { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "signature")]
        public string Signature { get; set; }
    }
}
