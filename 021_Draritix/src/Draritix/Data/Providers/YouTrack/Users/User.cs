/*
 * Describes a user read from JSON: full name, login, email, avatar URL, ring id and Jabber account
 * name as strings, online, banned and guest flags, saved queries and tags as lists, and a profiles
 * object. Each property is named for both Newtonsoft.Json and System.Text.Json, so either
 * serializer maps the same camelCase keys. The nested SavedQuery, UserTag and Profiles types keep
 * only their "$type" tag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.YouTrack.Users
{
    public class User
    {
        public User() { }
        [JsonProperty("fullName")]
        [System.Text.Json.Serialization.JsonPropertyName("fullName")]
        public string FullName { get; set; }

        [JsonProperty("login")]
        [System.Text.Json.Serialization.JsonPropertyName("login")]
        public string Login { get; set; }

        [JsonProperty("avatarUrl")]
        [System.Text.Json.Serialization.JsonPropertyName("avatarUrl")]
        public string AvatarUrl { get; set; }

        /// <summary>
        /// These lists stay null, not empty, when their key is absent, so check them before
        /// iterating.
        /// </summary>
        [JsonProperty("savedQueries")]
        [System.Text.Json.Serialization.JsonPropertyName("savedQueries")]
        public List<SavedQuery> SavedQueries { get; set; }

        [JsonProperty("tags")]
        [System.Text.Json.Serialization.JsonPropertyName("tags")]
        public List<UserTag> Tags { get; set; }

        [JsonProperty("jabberAccountName")]
        [System.Text.Json.Serialization.JsonPropertyName("jabberAccountName")]
        public string JabberAccountName { get; set; }

        [JsonProperty("ringId")]
        [System.Text.Json.Serialization.JsonPropertyName("ringId")]
        public string RingId { get; set; }

        /// <summary>
        /// Online, Banned and Guest default to false when their keys are missing, so absence reads
        /// the same as false.
        /// </summary>
        [JsonProperty("online")]
        [System.Text.Json.Serialization.JsonPropertyName("online")]
        public bool Online { get; set; }

        [JsonProperty("profiles")]
        [System.Text.Json.Serialization.JsonPropertyName("profiles")]
        public Profiles Profiles { get; set; }

        [JsonProperty("banned")]
        [System.Text.Json.Serialization.JsonPropertyName("banned")]
        public bool Banned { get; set; }

        [JsonProperty("email")]
        [System.Text.Json.Serialization.JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonProperty("guest")]
        [System.Text.Json.Serialization.JsonPropertyName("guest")]
        public bool Guest { get; set; }

        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("$type")]
        [System.Text.Json.Serialization.JsonPropertyName("$type")]
        public string Type { get; set; }
    }
}
