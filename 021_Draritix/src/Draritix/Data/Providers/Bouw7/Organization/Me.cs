/*
 * Holds the current user's profile: numeric ids, username, name parts, avatar hash, admin flag,
 * EULA acceptance times and nested Organization, Employee and Department objects. Each property
 * carries both Newtonsoft's JsonProperty and System.Text.Json's JsonPropertyName with the same
 * camelCase name, so either serializer reads and writes the same JSON.
 */
using System;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Bouw7.Organization
{
    public class Me
    {
        /// <summary>
        /// Non-nullable int, so a JSON body without "id" leaves 0 here rather than null.
        /// </summary>
        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonProperty("linkId")]
        [JsonPropertyName("linkId")]
        public int LinkId { get; set; }

        [JsonProperty("username")]
        [JsonPropertyName("username")]
        public string? Username { get; set; }

        [JsonProperty("givenName")]
        [JsonPropertyName("givenName")]
        public string? GivenName { get; set; }

        [JsonProperty("familyName")]
        [JsonPropertyName("familyName")]
        public string? FamilyName { get; set; }

        [JsonProperty("avatarFileHash")]
        [JsonPropertyName("avatarFileHash")]
        public string? AvatarFileHash { get; set; }

        /// <summary>
        /// The nested objects are nullable and stay null when the JSON omits them.
        /// </summary>
        [JsonProperty("organization")]
        [JsonPropertyName("organization")]
        public Organization? Organization { get; set; }

        [JsonProperty("employee")]
        [JsonPropertyName("employee")]
        public Employee? Employee { get; set; }

        [JsonProperty("department")]
        [JsonPropertyName("department")]
        public Department? Department { get; set; }

        [JsonProperty("isAdmin")]
        [JsonPropertyName("isAdmin")]
        public bool IsAdmin { get; set; }

        /// <summary>
        /// Nullable, so a missing or null value stays null instead of becoming DateTime.MinValue.
        /// </summary>
        [JsonProperty("eulaFirstAcceptedAt")]
        [JsonPropertyName("eulaFirstAcceptedAt")]
        public DateTime? EulaFirstAcceptedAt { get; set; }

        [JsonProperty("eulaAcceptedAt")]
        [JsonPropertyName("eulaAcceptedAt")]
        public DateTime? EulaAcceptedAt { get; set; }
    }
}
