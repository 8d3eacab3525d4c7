/*
 * Maps the data object nested in a JSON-RPC error: a name, debug text, a message, a list of string
 * arguments and a context object. Each key is bound under both serializers' attributes, so the
 * same JSON fills it either way.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared
{
    public class ErrorData
    {
        private string _name;
        private string _debug;
        private string _message;
        /// <summary>
        /// Each argument is read as a string. Any argument the serializer can't turn into a string
        /// fails deserialization.
        /// </summary>
        private List<string> _arguments;
        private ErrorContext _context;

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        [JsonProperty("debug")]
        [JsonPropertyName("debug")]
        public string Debug
        {
            get => _debug;
            set => _debug = value;
        }

        [JsonProperty("message")]
        [JsonPropertyName("message")]
        public string Message
        {
            get => _message;
            set => _message = value;
        }

        [JsonProperty("arguments")]
        [JsonPropertyName("arguments")]
        public List<string> Arguments
        {
            get => _arguments;
            set => _arguments = value;
        }

        [JsonProperty("context")]
        [JsonPropertyName("context")]
        public ErrorContext Context
        {
            get => _context;
            set => _context = value;
        }
    }
}
