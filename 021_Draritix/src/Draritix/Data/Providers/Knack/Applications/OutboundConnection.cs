/*
 * Holds one outbound connection entry read from JSON. Its six keys are mapped identically for
 * Newtonsoft.Json and System.Text.Json, so either serializer reads and writes the same names.
 */
namespace Draritix.Data.Providers.Knack.Applications
{
    /// <summary>
    /// It mirrors InboundConnection key for key; nothing ties the two together, so a change to one
    /// must be repeated in the other.
    /// </summary>
    public class OutboundConnection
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
        /// Has and BelongsTo are kept as plain strings, not parsed, and are null when the key is
        /// absent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("has")]
        [System.Text.Json.Serialization.JsonPropertyName("has")]
        public string Has { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("belongs_to")]
        [System.Text.Json.Serialization.JsonPropertyName("belongs_to")]
        public string BelongsTo { get; set; }
    }
}
