/*
 * Maps a results entry holding server, database, user name, password and application intent
 * strings, with key names given for both Newtonsoft.Json and System.Text.Json.
 */
namespace Exact.Web.Api.Models.ReportingUser
{
    using Newtonsoft.Json;
    using System.Reflection;


    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Result
    {
        #region Public Properties

        /// <summary>
        /// Each property names its key twice, once per serializer, so changing one attribute
        /// without the other makes the two libraries disagree.
        /// </summary>
        [JsonProperty("__metadata")]
        [System.Text.Json.Serialization.JsonPropertyName("__metadata")]
        public Metadata __metadata { get; set; }

        [JsonProperty("Server")]
        [System.Text.Json.Serialization.JsonPropertyName("Server")]
        public string Server { get; set; }

        [JsonProperty("Database")]
        [System.Text.Json.Serialization.JsonPropertyName("Database")]
        public string Database { get; set; }

        [JsonProperty("UserName")]
        [System.Text.Json.Serialization.JsonPropertyName("UserName")]
        public string UserName { get; set; }

        [JsonProperty("Password")]
        [System.Text.Json.Serialization.JsonPropertyName("Password")]
        public string Password { get; set; }

        [JsonProperty("ApplicationIntent")]
        [System.Text.Json.Serialization.JsonPropertyName("ApplicationIntent")]
        public string ApplicationIntent { get; set; }

        #endregion Public Properties
    }
}
