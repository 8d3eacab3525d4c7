/*
 * Maps a collection version made of numeric major, minor and patch parts, plus an optional
 * identifier string and a free-form meta value.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Postman
{
    public class CollectionVersion : Base
    {
        /// <summary>
        /// The parts are int?, so a new instance starts with null in each. Required.Always still
        /// makes deserialization throw JsonSerializationException when any part is missing or null
        /// in the JSON.
        /// </summary>
        private int? _major;
        private int? _minor;
        private int? _patch;
        private string _identifier;
        /// <summary>
        /// Meta is typed as object and keeps whatever Newtonsoft builds for it, for example a
        /// JObject for a JSON object.
        /// </summary>
        private object _meta;
        [Required]
        [JsonProperty("major", Required = Required.Always)]
        public int? Major
        {
            get
            {
                return _major;
            }

            set
            {
                _major = value;
            }
        }
        [Required]
        [JsonProperty("minor", Required = Required.Always)]
        public int? Minor
        {
            get
            {
                return _minor;
            }

            set
            {
                _minor = value;
            }
        }
        [Required]
        [JsonProperty("patch", Required = Required.Always)]
        public int? Patch
        {
            get
            {
                return _patch;
            }

            set
            {
                _patch = value;
            }
        }
        [JsonProperty("identifier")]
        public string Identifier
        {
            get
            {
                return _identifier;
            }

            set
            {
                _identifier = value;
            }
        }
        [JsonProperty("meta")]
        public object Meta
        {
            get
            {
                return _meta;
            }

            set
            {
                _meta = value;
            }
        }
    }
}
