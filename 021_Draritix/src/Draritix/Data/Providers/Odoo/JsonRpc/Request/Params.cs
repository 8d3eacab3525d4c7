/*
 * Holds the params object of a JSON-RPC request: the target service, the method to run and its
 * positional argument list. Each property carries both a Newtonsoft and a System.Text.Json name
 * attribute, so either serializer writes the same lowercase keys. Clone gives the request envelope
 * its own copy of this object.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Request
{
    public class Params
    {
        private string _service;
        private string _method;
        private List<object> _args;

        [JsonProperty("service")]
        [JsonPropertyName("service")]
        public string Service
        {
            get => _service;
            set => _service = value;
        }

        [JsonProperty("method")]
        [JsonPropertyName("method")]
        public string Method
        {
            get => _method;
            set => _method = value;
        }

        [JsonProperty("args")]
        [JsonPropertyName("args")]
        public List<object> Args
        {
            get => _args;
            set => _args = value;
        }

        /// <summary>
        /// Copies the argument list but not its elements, so the clone and the source share the
        /// same argument objects. Adding to or removing from the clone's list leaves the source
        /// untouched.
        /// </summary>
        internal Params Clone()
        {
            var clone = new Params
                {
                    Method=Method
                    ,Service=Service
                };

            // A null Args stays null in the clone instead of becoming an empty list.
            if (Args != null)
            {
                clone.Args = new List<object>(Args);
            }

            return clone;
        }
    }
}
