/*
 * Holds the entries found under the "results" key, one Result each; a missing key leaves Results
 * null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Exact.Web.Api.Models.ReportingUser
{
    public class Data
    {
        [JsonProperty("results")]
        [JsonPropertyName("results")]
        public List<Result> Results { get; set; }
    }
}
