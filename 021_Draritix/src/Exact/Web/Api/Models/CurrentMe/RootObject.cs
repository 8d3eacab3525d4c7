/*
 * Wraps a JSON reply whose payload sits under the single key "d" and exposes it as the Data
 * property.
 */
using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Exact.Web.Api.Models.CurrentMe
{
    public class RootObject
    {
        [Newtonsoft.Json.JsonProperty("d")]
        [System.Text.Json.Serialization.JsonPropertyName("d")]
        public Data Data { get; set; }
    }
}
