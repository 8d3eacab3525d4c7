/*
 * Holds the signed-in user's profile; each property names its JSON key for both Newtonsoft and
 * System.Text.Json. The OneNote provider fills it from the "/me" call after opening and copies its
 * fields into the registered user information.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.MicrosoftOneNote.Users
{
    public class User
    {
        /// <summary>
        /// When null, no phone is logged; otherwise the entries are joined with ", ".
        /// </summary>
        [JsonProperty("businessPhones")]
        [JsonPropertyName("businessPhones")]
        public System.Collections.Generic.List<string> businessPhones { get; set; }
        [JsonProperty("displayName")]
        [JsonPropertyName("displayName")]
        public string displayName { get; set; }
        [JsonProperty("givenName")]
        [JsonPropertyName("givenName")]
        public string givenName { get; set; }
        [JsonProperty("jobTitle")]
        [JsonPropertyName("jobTitle")]
        public string jobTitle { get; set; }
        [JsonProperty("mail")]
        [JsonPropertyName("mail")]
        public string mail { get; set; }
        [JsonProperty("mobilePhone")]
        [JsonPropertyName("mobilePhone")]
        public string mobilePhone { get; set; }
        [JsonProperty("officeLocation")]
        [JsonPropertyName("officeLocation")]
        public string officeLocation { get; set; }
        /// <summary>
        /// Only the first two characters are kept, with "en" used when null, empty or shorter.
        /// </summary>
        [JsonProperty("preferredLanguage")]
        [JsonPropertyName("preferredLanguage")]
        public string preferredLanguage { get; set; }
        [JsonProperty("surname")]
        [JsonPropertyName("surname")]
        public string surname { get; set; }
        /// <summary>
        /// Preferred over EmailAddress as the logon name.
        /// </summary>
        [JsonProperty("userPrincipalName")]
        [JsonPropertyName("userPrincipalName")]
        public string userPrincipalName { get; set; }

        /// <summary>
        /// Serves as both user ID and company ID; if empty, opening fails.
        /// </summary>
        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public string id { get; set;  }
        
        [JsonProperty("EmailAddress")]
        [JsonPropertyName("EmailAddress")]
        public string EmailAddress { get; set; }
    }
}
