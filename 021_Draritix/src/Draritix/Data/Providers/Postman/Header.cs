/*
 * Maps request headers. HeaderList is a BaseList of Header whose JSON handling goes through
 * HeaderListJsonConverter, and Header holds a key, a value, a disabled flag and a description.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Postman
{
    [JsonConverter(typeof(HeaderListJsonConverter))]
    public class HeaderList : BaseList<Header>
    {
    }

    public class Header : Base
    {
        private string _key;
        private string _value;
        private bool _disabled;
        private Description _description;
        [Required]
        [JsonProperty("key", Required = Required.Always)]
        public string Key
        {
            get
            {
                return _key;
            }

            set
            {
                _key = value;
            }
        }
        /// <summary>
        /// Unlike the form and url-encoded parameters, Value is required here as well, so a header
        /// without a value key fails deserialization.
        /// </summary>
        [Required]
        [JsonProperty("value", Required = Required.Always)]
        public string Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
            }
        }
        [JsonProperty("disabled")]
        public bool Disabled
        {
            get
            {
                return _disabled;
            }

            set
            {
                _disabled = value;
            }
        }
        [JsonProperty("description")]
        public Description Description
        {
            get
            {
                return _description;
            }

            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Returns "key=value" when both are set and just the key when the value is empty. It
        /// returns null when the key is empty, even if a value exists. For example, Key Accept with
        /// an empty Value gives "Accept".
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Key) && !string.IsNullOrEmpty(Value))
                return Key + "=" + Value;
            else if (!string.IsNullOrEmpty(Key))
                return Key;
            else
                return null;
        }
    }
}
