/*
 * Maps the reporting user response. RootObject reads "d", and Data lists the Result entries under
 * "results". Each entry carries a server, a database, a user name, a password and an application
 * intent as plain strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Exact.Web.Api.Json;
#nullable enable
namespace Exact.Web.Api.Models.ReportingUser {

	public class Result
	{
		/// <summary>
		/// The attributes here pass the name as JsonProperty's positional argument, which sets the
		/// same PropertyName as the named form used in the other models.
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

        /// <summary>
        /// Held as a plain string exactly as received; this type does not transform it.
        /// </summary>
        [JsonProperty("Password")]
        [System.Text.Json.Serialization.JsonPropertyName("Password")]
        public string Password { get; set; }

        [JsonProperty("ApplicationIntent")]
        [System.Text.Json.Serialization.JsonPropertyName("ApplicationIntent")]
        public string ApplicationIntent { get; set; }

    }

    public class Data
    {
        [JsonProperty("results")]
        [System.Text.Json.Serialization.JsonPropertyName("results")]
        public List<Result> Results { get; set; }
    }

    public class RootObject
    {
        [JsonProperty("d")]
        [System.Text.Json.Serialization.JsonPropertyName("d")]
        public Data Data { get; set; }
    }
}
