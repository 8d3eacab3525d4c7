/*
 * Builds the outer JSON-RPC request envelope, with defaults of version "2.0", method "call" and an
 * empty Params. Each new instance takes its id from a counter shared by all instances. Clone
 * copies the envelope together with a separate copy of its params.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Request
{
    public class Root
    {
        /// <summary>
        /// Shared by every instance. It is advanced only through Interlocked, so concurrent
        /// constructions still get distinct ids.
        /// </summary>
        private static int IdRunner = 0;

        /// <summary>
        /// The first instance gets 1, the next gets 2, and so on. Past int.MaxValue,
        /// Interlocked.Increment wraps to negative values.
        /// </summary>
        private int _id = System.Threading.Interlocked.Increment(ref IdRunner);
        private string _jsonRpc = "2.0";
        private string _method = "call";
        private Params _params = new Params();

        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public int Id
        {
            get => _id;
            set => _id = value;
        }

        [JsonProperty("jsonrpc")]
        [JsonPropertyName("jsonrpc")]
        public string JsonRpc
        {
            get => _jsonRpc;
            set => _jsonRpc = value;
        }

        [JsonProperty("method")]
        [JsonPropertyName("method")]
        public string Method
        {
            get => _method;
            set => _method = value;
        }

        [JsonProperty("params")]
        [JsonPropertyName("params")]
        public Params Params
        {
            get => _params;
            set => _params = value;
        }

        /// <summary>
        /// Building the clone takes a fresh counter value, which is then overwritten, so the clone
        /// keeps the source's id. Params must be non-null here, because its Clone is called.
        /// </summary>
        internal Root Clone()
        {
            var clone = new Root
                {
                    Method = Method
                    ,Id = Id
                    ,JsonRpc = JsonRpc
                    ,Params = Params.Clone()
                };

            return clone;
        }
    }
}
