/*
 * Describes a GitHub user record, bound from JSON by either Newtonsoft.Json or System.Text.Json;
 * every property names its snake_case key with one attribute for each. The attributes are written
 * fully qualified because both serializer namespaces are imported. Strings and URLs are
 * auto-properties that stay null when their key is absent. Numbers, flags, timestamps and the plan
 * go through private backing fields instead. No property is derived from another.
 */
using System;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.GitHub.Users
{
    public class Root
    {
        /// <summary>
        /// Timestamps are parsed into DateTime during deserialization, so a malformed value fails
        /// the whole object. An absent key leaves DateTime.MinValue.
        /// </summary>
        private System.DateTime createdAt;
        private System.DateTime updatedAt;
        /// <summary>
        /// The id and counts are Int32. A missing key leaves 0, and a number outside the Int32
        /// range makes deserialization fail rather than wrap.
        /// </summary>
        private int id;
        private int publicRepos;
        private int publicGists;
        private int followers;
        private int following;
        /// <summary>
        /// A missing key leaves false, while a JSON null makes deserialization fail, since bool
        /// cannot hold null.
        /// </summary>
        private bool siteAdmin;
        /// <summary>
        /// Typed as object, so the runtime type depends on the serializer. Newtonsoft.Json gives a
        /// plain CLR value for scalars, such as a string or bool, and a JObject or JArray for
        /// containers. System.Text.Json always gives a JsonElement. A JSON null gives null under
        /// both.
        /// </summary>
        private object location;
        private object hireable;
        /// <summary>
        /// Stays null when the key is absent, so callers must check before reading the plan's
        /// members.
        /// </summary>
        private Plan plan;

        [Newtonsoft.Json.JsonProperty("login")]
        [System. Text.Json.Serialization.JsonPropertyName("login")]
        public string Login { get; set; }

        [Newtonsoft.Json.JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public int Id { get => id; set => id = value; }

        [Newtonsoft.Json.JsonProperty("node_id")]
        [System.Text.Json.Serialization.JsonPropertyName("node_id")]
        public string NodeId { get; set; }

        [Newtonsoft.Json.JsonProperty("avatar_url")]
        [System.Text.Json.Serialization.JsonPropertyName("avatar_url")]
        public string AvatarUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("gravatar_id")]
        [System.Text.Json.Serialization.JsonPropertyName("gravatar_id")]
        public string GravatarId { get; set; }

        /// <summary>
        /// URLs are kept as text. They are not validated or turned into Uri objects, so an odd
        /// value is passed through as it stands.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("url")]
        [System.Text.Json.Serialization.JsonPropertyName("url")]
        public string Url { get; set; }

        [Newtonsoft.Json.JsonProperty("html_url")]
        [System.Text.Json.Serialization.JsonPropertyName("html_url")]
        public string HtmlUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("followers_url")]
        [System.Text.Json.Serialization.JsonPropertyName("followers_url")]
        public string FollowersUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("following_url")]
        [System.Text.Json.Serialization.JsonPropertyName("following_url")]
        public string FollowingUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("gists_url")]
        [System.Text.Json.Serialization.JsonPropertyName("gists_url")]
        public string GistsUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("starred_url")]
        [System.Text.Json.Serialization.JsonPropertyName("starred_url")]
        public string StarredUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("subscriptions_url")]
        [System.Text.Json.Serialization.JsonPropertyName("subscriptions_url")]
        public string SubscriptionsUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("organizations_url")]
        [System.Text.Json.Serialization.JsonPropertyName("organizations_url")]
        public string OrganizationsUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("repos_url")]
        [System.Text.Json.Serialization.JsonPropertyName("repos_url")]
        public string ReposUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("events_url")]
        [System.Text.Json.Serialization.JsonPropertyName("events_url")]
        public string EventsUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("received_events_url")]
        [System.Text.Json.Serialization.JsonPropertyName("received_events_url")]
        public string ReceivedEventsUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("type")]
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        public string Type { get; set; }

        [Newtonsoft.Json.JsonProperty("site_admin")]
        [System.Text.Json.Serialization.JsonPropertyName("site_admin")]
        public bool SiteAdmin { get => siteAdmin; set => siteAdmin = value; }

        [Newtonsoft.Json.JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("company")]
        [System.Text.Json.Serialization.JsonPropertyName("company")]
        public string Company { get; set; }

        /// <summary>
        /// The property name differs from the key, so renaming BlogUrl leaves the JSON shape
        /// unchanged. Serialization still writes "blog".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("blog")]
        [System.Text.Json.Serialization.JsonPropertyName("blog")]
        public string BlogUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("location")]
        [System.Text.Json.Serialization.JsonPropertyName("location")]
        public object Location { get => location; set => location = value; }

        [Newtonsoft.Json.JsonProperty("email")]
        [System.Text.Json.Serialization.JsonPropertyName("email")]
        public string Email { get; set; }

        /// <summary>
        /// Like Location, this depends on the serializer: a JSON true arrives as a boxed bool under
        /// Newtonsoft.Json but as a JsonElement under System.Text.Json.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("hireable")]
        [System.Text.Json.Serialization.JsonPropertyName("hireable")]
        public object Hireable { get => hireable; set => hireable = value; }

        [Newtonsoft.Json.JsonProperty("bio")]
        [System.Text.Json.Serialization.JsonPropertyName("bio")]
        public string Bio { get; set; }

        [Newtonsoft.Json.JsonProperty("twitter_username")]
        [System.Text.Json.Serialization.JsonPropertyName("twitter_username")]
        public string TwitterUsername { get; set; }

        [Newtonsoft.Json.JsonProperty("notification_email")]
        [System.Text.Json.Serialization.JsonPropertyName("notification_email")]
        public string NotificationEmail { get; set; }

        [Newtonsoft.Json.JsonProperty("public_repos")]
        [System.Text.Json.Serialization.JsonPropertyName("public_repos")]
        public int PublicRepos { get => publicRepos; set => publicRepos = value; }

        [Newtonsoft.Json.JsonProperty("public_gists")]
        [System.Text.Json.Serialization.JsonPropertyName("public_gists")]
        public int PublicGists { get => publicGists; set => publicGists = value; }

        [Newtonsoft.Json.JsonProperty("followers")]
        [System.Text.Json.Serialization.JsonPropertyName("followers")]
        public int Followers { get => followers; set => followers = value; }

        [Newtonsoft.Json.JsonProperty("following")]
        [System.Text.Json.Serialization.JsonPropertyName("following")]
        public int Following { get => following; set => following = value; }

        /// <summary>
        /// Read back as a DateTime; see the backing fields for failure and absent-key behaviour.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("created_at")]
        [System.Text.Json.Serialization.JsonPropertyName("created_at")]
        public System.DateTime CreatedAt { get => createdAt; set => createdAt = value; }

        [Newtonsoft.Json.JsonProperty("updated_at")]
        [System.Text.Json.Serialization.JsonPropertyName("updated_at")]
        public System.DateTime UpdatedAt { get => updatedAt; set => updatedAt = value; }

        /// <summary>
        /// Binds the nested "plan" object into a Plan instance, using whichever serializer is
        /// running.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("plan")]
        [System.Text.Json.Serialization.JsonPropertyName("plan")]
        public Plan Plan { get => plan; set => plan = value; }
    }

}
