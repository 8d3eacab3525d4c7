/*
 * Holds one inbound connection entry read from JSON. Each of its six keys is mapped through both
 * Newtonsoft.Json and System.Text.Json attributes, so either serializer reads and writes the same
 * names.
 */
namespace Draritix.Data.Providers.Knack.Applications
{
    /// <summary>
    /// It has the same shape as OutboundConnection, but the two share no base type, so a new key
    /// must be added to both classes.
    /// </summary>
    public class InboundConnection
    {
        [Newtonsoft.Json.JsonPropertyAttribute("object")]
        [System.Text.Json.Serialization.JsonPropertyName("object")]
        public string Object { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("key")]
        [System.Text.Json.Serialization.JsonPropertyName("key")]
        public string Key { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("field")]
        [System.Text.Json.Serialization.JsonPropertyName("field")]
        public Field Field { get; set; }

        /// <summary>
        /// Has and BelongsTo stay raw strings with no check on their values, and an absent key
        /// leaves them null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("has")]
        [System.Text.Json.Serialization.JsonPropertyName("has")]
        public string Has { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("belongs_to")]
        [System.Text.Json.Serialization.JsonPropertyName("belongs_to")]
        public string BelongsTo { get; set; }
    }
}
