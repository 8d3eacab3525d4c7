/*
 * Maps a d → results JSON payload to a list of feature rows, each an integer ID with a
 * description, using paired Newtonsoft.Json and System.Text.Json attributes so both serializers
 * use the same names.
 */
using System.Collections.Generic;

using System.Text.Json.Serialization;

using Exact.Web.Api.Models;

using Newtonsoft.Json;

namespace Exact.Web.Api.Models.SystemAvailableFeatures
{
    public class Result
    {
        [JsonProperty(PropertyName = "__metadata")]
        [JsonPropertyName("__metadata")]
        public Metadata Metadata { get; set; }

        /// <summary>
        /// Non-nullable int, so a row without ID deserializes to 0.
        /// </summary>
        [JsonProperty(PropertyName = "ID")]
        [JsonPropertyName("ID")]
        public int ID { get; set; }

        [JsonProperty(PropertyName = "Description")]
        [JsonPropertyName("Description")]
        public string Description { get; set; }

    }

    public class Data
    {
        [JsonProperty(PropertyName = "results")]
        [JsonPropertyName("results")]
        public List<Result> Rows { get; set; }

    }

    public class RootObject
    {
        [JsonProperty(PropertyName = "d")]
        [JsonPropertyName("d")]
        public Data Data { get; set; }

    }
}
