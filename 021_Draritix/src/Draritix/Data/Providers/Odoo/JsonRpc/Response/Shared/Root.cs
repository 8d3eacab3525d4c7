/*
 * Abstract base that holds the members shared by every JSON-RPC response: version, id and error.
 * Derived types add their own result content.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared
{
    public abstract class Root
    {
        private string _jsonRpc;
        /// <summary>
        /// Nullable, so a response that has no id reads as null instead of 0.
        /// </summary>
        private int? _id;
        /// <summary>
        /// Left null when the response has no error member.
        /// </summary>
        private Error _error;

        [JsonProperty("jsonrpc")]
        [JsonPropertyName("jsonrpc")]
        public string JsonRpc
        {
            get => _jsonRpc;
            set => _jsonRpc = value;
        }

        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public int? Id
        {
            get => _id;
            set => _id = value;
        }

        [JsonProperty("error")]
        [JsonPropertyName("error")]
        public Error Error
        {
            get => _error;
            set => _error = value;
        }
    }
}
