/*
 * Maps the JSON that describes a token's session and user to typed fields for Newtonsoft.Json.
 * Several C# names differ from their keys, so only the JsonProperty strings decide binding.
 */
using System;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.LoketNlRest.Token
{
    using global::System;
    using global::System.Collections.Generic;

    using global::Newtonsoft.Json;

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class TokenInformation
    {
        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        /// <summary>
        /// This binds from the key omgeving, so the attribute string must match the payload while
        /// the property name can change freely.
        /// </summary>
        [JsonProperty("omgeving")]
        public int Environment { get; set; }

        /// <summary>
        /// A userId that is not a valid GUID string makes deserialization fail, and a missing one
        /// leaves Guid.Empty.
        /// </summary>
        [JsonProperty("userId")]
        public Guid UserId { get; set; }

        [JsonProperty("sessionLifeTime")]
        public int SessionLifeTime { get; set; }

        [JsonProperty("role")]
        public int RoleNumber { get; set; }

        [JsonProperty("username")]
        public string UserLogonCode { get; set; }

        [JsonProperty("email")]
        public string UserEmailAddress { get; set; }

        [JsonProperty("isExternal")]
        public bool IsExternal { get; set; }
    }
}
