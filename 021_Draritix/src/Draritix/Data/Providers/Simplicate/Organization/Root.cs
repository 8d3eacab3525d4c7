/*
 * Top-level response wrapper that puts the payload under data and any error details under errors,
 * with both keys named for either serializer.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Draritix.Data.Providers.Simplicate.Errors;
using Newtonsoft.Json;
namespace Draritix.Data.Providers.Simplicate.Organization
{
    public class Root
    {
        [System.Text.Json.Serialization.JsonPropertyName("data")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "data")]
        public Data Data
        {
            get;
            set;
        }
        /// <summary>
        /// Either property may stay null when its key is absent, so check both.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("errors")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "errors")]
        public Draritix.Data.Providers.Simplicate.Errors.Errors2 Errors
        {
            get;
            set;
        }
    }
}
