/*
 * Top-level response shape: key "d" maps to Data, which holds the results list.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Exact.Web.Api.Models.ReportingUser
{
    public class RootObject
    {
        [JsonProperty("d")]
        [JsonPropertyName("d")]
        public Data Data { get; set; }
    }
}
