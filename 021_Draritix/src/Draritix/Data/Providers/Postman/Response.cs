using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// Body is kept as a plain string rather than a Body object. Timings is typed object, so it
    /// holds whatever the serializer produces: a JToken under Newtonsoft, a JsonElement under
    /// System.Text.Json.
    /// </summary>
    public class Response : Base
    {

        /// <summary>
        /// Gets or sets the id
        /// A unique, user defined identifier that can  be used to refer to this example from definitions,  and possibly from examples in the future (in case  this specification introduces the concept of reusable  components).
        /// </summary>
        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }


        /// <summary>
        /// Gets or sets the originalRequest
        /// Represents the "endpoints" in an API  that accepts HTTP requests.
        /// </summary>
        [JsonProperty("originalRequest")]
        [System.Text.Json.Serialization.JsonPropertyName("originalRequest")]
        public Request OriginalRequest { get; set; }


        /// <summary>
        /// Gets or sets the responseTime
        /// </summary>
        [JsonProperty("responseTime")]
        [System.Text.Json.Serialization.JsonPropertyName("responseTime")]
        public string ResponseTime { get; set; }


        /// <summary>
        /// Gets or sets the timings
        /// Represents time taken for each event on a request
        /// </summary>
        [JsonProperty("timings")]
        [System.Text.Json.Serialization.JsonPropertyName("timings")]
        public object Timings { get; set; }


        /// <summary>
        /// Gets or sets the header
        /// Represents a single HTTP Header
        /// </summary>
        [JsonProperty("header")]
        [System.Text.Json.Serialization.JsonPropertyName("header")]
        public HeaderList Headers { get; set; }


        /// <summary>
        /// Gets or sets the cookie
        /// Represents a Cookie Object
        /// </summary>
        [JsonProperty("cookie")]
        [System.Text.Json.Serialization.JsonPropertyName("cookie")]
        public CookieList Cookies { get; set; }


        /// <summary>
        /// Gets or sets the body
        /// </summary>
        [JsonProperty("body")]
        [System.Text.Json.Serialization.JsonPropertyName("body")]
        public string Body { get; set; }


        /// <summary>
        /// Gets or sets the status
        /// </summary>
        [JsonProperty("status")]
        [System.Text.Json.Serialization.JsonPropertyName("status")]
        public string Status { get; set; }


        /// <summary>
        /// Gets or sets the code
        /// </summary>
        [JsonProperty("code")]
        [System.Text.Json.Serialization.JsonPropertyName("code")]
        public int? Code { get; set; }

        /// <summary>
        /// Converts this instance to a string.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString( )
        {
            // The summary prefers the status code and adds the id only when both are present. With
            // Id "ex1": Code 200 gives "HTTP 200 (ex1)", no Code gives "ex1". With no Id: Code 404
            // gives "HTTP 404", and with no Code either the result is Id itself, null or empty.
            if (!string.IsNullOrEmpty( Id ))
            {
                // When an id is present but there is no code, this falls through. The next check
                // also fails, so the method returns the bare Id.
                if (Code.HasValue)
                    return $"HTTP {Code} ({Id})";
            }

            if (Code.HasValue)
                return $"HTTP {Code}";

            // This is reached only without a code, so the result is the id, or null or empty when
            // there is none.
            return Id;
        }
    }
}
// ReSharper restore InconsistentNaming
