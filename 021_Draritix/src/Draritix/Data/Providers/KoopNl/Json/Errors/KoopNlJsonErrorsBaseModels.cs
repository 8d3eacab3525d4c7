/*
 * Models the error body of a response. Root holds searchRetrieveResponse, which carries a version
 * and a diagnostics block with one diagnostic made of a uri and a message. Each property has both
 * a Newtonsoft and a System.Text.Json attribute, so either serializer maps the same JSON names.
 */
using System;
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Draritix.Data.Providers.KoopNl.Json.Errors {
    public class Diagnostic {
        [JsonProperty( "uri" )]
        [System.Text.Json.Serialization.JsonPropertyName( "uri" )]
        public string Uri { get; set; }

        [JsonProperty( "message" )]
        [System.Text.Json.Serialization.JsonPropertyName( "message" )]
        public string Message { get; set; }
    }

    public class Diagnostics {
        /// <summary>
        /// Holds a single Diagnostic object rather than a list.
        /// </summary>
        [JsonProperty( "diagnostic" )]
        [System.Text.Json.Serialization.JsonPropertyName( "diagnostic" )]
        public Diagnostic Diagnostic { get; set; }
    }

    public class Root {
        [JsonProperty( "searchRetrieveResponse" )]
        [System.Text.Json.Serialization.JsonPropertyName( "searchRetrieveResponse" )]
        public SearchRetrieveResponse SearchRetrieveResponse { get; set; }
    }

    public class SearchRetrieveResponse {
        [JsonProperty( "version" )]
        [System.Text.Json.Serialization.JsonPropertyName( "version" )]
        public decimal Version { get; set; }

        [JsonProperty( "diagnostics" )]
        [System.Text.Json.Serialization.JsonPropertyName( "diagnostics" )]
        public Diagnostics Diagnostics { get; set; }
    }
}
