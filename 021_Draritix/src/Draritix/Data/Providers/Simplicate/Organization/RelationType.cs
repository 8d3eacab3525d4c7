/*
 * Binds a relation type's id, label and color from JSON as strings, with each key named for both
 * System.Text.Json and Newtonsoft.Json.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
namespace Draritix.Data.Providers.Simplicate.Organization
{
    public class RelationType
    {
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public string Id
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("label")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "label")]
        public string Label
        {
            get;
            set;
        }
        /// <summary>
        /// The color is kept as raw text and is not parsed into a color value here.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("color")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "color")]
        public string Color
        {
            get;
            set;
        }
    }
}
