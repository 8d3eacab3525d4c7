/*
 * Binds a label and value pair from JSON as two strings, with attributes for both System.Text.Json
 * and Newtonsoft.Json so either serializer uses the keys label and value.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
namespace Draritix.Data.Providers.Simplicate.Organization
{
    public class Option
    {
        [System.Text.Json.Serialization.JsonPropertyName("label")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "label")]
        public string Label
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("value")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "value")]
        public string Value
        {
            get;
            set;
        }
    }
}
