/*
 * Maps the top-level JSON envelope, made of the "links" object and the "collection" array, which
 * fills Collections.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class Root
    {
        [JsonProperty("links")]
        [System.Text.Json.Serialization.JsonPropertyName("links")]
        public Links Links { get; set; }
        /// <summary>
        /// Collections is null, not empty, when the "collection" key is absent.
        /// </summary>
        [JsonProperty("collection")]
        [System.Text.Json.Serialization.JsonPropertyName("collection")]
        public List<Collection> Collections { get; set; }
    }
}
