/*
 * Models an API catalog in which each named result maps feature names to an Api that holds its
 * openAPI value and stage.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

using DateTime = System.DateTime;

namespace Draritix.Data.Providers.HubSpot.ApiCatalog2023
{
    public class Api
    {
        /// <summary>
        /// The wire name is "openAPI". System.Text.Json matches names case-sensitively by default,
        /// so a payload using "openApi" would leave this null there, while Json.NET would still
        /// bind it.
        /// </summary>
        [JsonProperty("openAPI")]
        [JsonPropertyName("openAPI")]
        public string OpenAPI { get; set; }

        [JsonProperty("stage")]
        [JsonPropertyName("stage")]
        public string Stage { get; set; }
    }

    public class Result
    {
        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("features")]
        [JsonPropertyName("features")]
        public Dictionary<string, Api> Features { get; set; }
    }

    public class Root
    {
        [JsonProperty("results")]
        [JsonPropertyName("results")]
        public List<Result> Results { get; set; }
    }
}
