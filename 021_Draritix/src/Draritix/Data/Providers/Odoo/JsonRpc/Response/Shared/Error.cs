/*
 * Maps the error member of a JSON-RPC response: a numeric code, a message and a nested ErrorData
 * with further detail.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared
{
    public class Error
    {
        /// <summary>
        /// Nullable, so a response that has no code reads as null rather than 0.
        /// </summary>
        private int? _code;
        private string _message;
        private ErrorData _data;

        [JsonProperty("code")]
        [JsonPropertyName("code")]
        public int? Code
        {
            get => _code;
            set => _code = value;
        }

        [JsonProperty("message")]
        [JsonPropertyName("message")]
        public string Message
        {
            get => _message;
            set => _message = value;
        }

        [JsonProperty("data")]
        [JsonPropertyName("data")]
        public ErrorData Data
        {
            get => _data;
            set => _data = value;
        }
    }
}
