/*
 * Maps one entry of the results list to five strings, each read from the JSON key of the same
 * name, plus metadata. It has attributes for both Newtonsoft and System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Exact.Web.Api.Models.ReportingUser
{
    public class Result
    {
        /// <summary>
        /// The property keeps the JSON key as its own name, so code reads it as __metadata.
        /// </summary>
        [JsonProperty("__metadata")]
        [JsonPropertyName("__metadata")]
        public Metadata __metadata { get; set; }
        
        [JsonProperty("Server")]
        [JsonPropertyName("Server")]
        public string Server { get; set; }
        
        [JsonProperty("Database")]
        [JsonPropertyName("Database")]
        public string Database { get; set; }
        
        [JsonProperty("UserName")]
        [JsonPropertyName("UserName")]
        public string UserName { get; set; }
        
        [JsonProperty("Password")]
        [JsonPropertyName("Password")]
        public string Password { get; set; }
        
        [JsonProperty("ApplicationIntent")]
        [JsonPropertyName("ApplicationIntent")]
        public string ApplicationIntent { get; set; }
    }
}
