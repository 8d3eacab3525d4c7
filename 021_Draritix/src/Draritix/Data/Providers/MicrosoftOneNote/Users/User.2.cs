/*
 * Holds the current user returned as JSON after login, filled by Newtonsoft through the
 * JsonProperty names; the provider builds its user information and data container ID from it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Reflection;

namespace Draritix.Data.Providers.MicrosoftOneNote.Users {
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true )]
    public class User
    {
        [JsonProperty("businessPhones")]
        public System.Collections.Generic.List<string> businessPhones { get; set; }
        [JsonProperty("displayName")]
        public string displayName { get; set; }
        [JsonProperty("givenName")]
        public string givenName { get; set; }
        [JsonProperty("jobTitle")]
        public string jobTitle { get; set; }
        [JsonProperty("mail")]
        public string mail { get; set; }
        [JsonProperty("mobilePhone")]
        public string mobilePhone { get; set; }
        [JsonProperty("officeLocation")]
        public string officeLocation { get; set; }
        /// <summary>
        /// Only the first two characters become the user language, so "nl-NL" gives "nl"; null,
        /// empty or shorter than two characters gives "en".
        /// </summary>
        [JsonProperty("preferredLanguage")]
        public string preferredLanguage { get; set; }
        [JsonProperty("surname")]
        public string surname { get; set; }
        [JsonProperty("userPrincipalName")]
        public string userPrincipalName { get; set; }
        /// <summary>
        /// Used as the company ID and the data container ID suffix; if it is null or empty, opening
        /// the connection throws.
        /// </summary>
        [JsonProperty("id")]
        public string id { get; set; }
        [JsonProperty("EmailAddress")]
        public string EmailAddress { get; set; }
    }
}
