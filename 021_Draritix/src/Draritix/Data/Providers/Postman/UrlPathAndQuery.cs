/*
 * Maps URL path segments and query parameters. UrlPathList is a BaseList of UrlPathPart handled by
 * UrlPathJsonConverter, and Query is a BaseList of QueryParam with default list mapping.
 * UrlPathPart pairs a type string with a value. QueryParam carries a key, a value, a disabled flag
 * and a description, and ToString renders it as key=value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Postman
{
    [JsonConverter(typeof(UrlPathJsonConverter))]
    public class UrlPathList : BaseList<UrlPathPart>
    {
    }

    public class UrlPathPart : Base
    {
        private string _type;
        private string _value;

        [JsonProperty("type")]
        public string Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }
        [JsonProperty("value")]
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
    }

    public class Query : BaseList<QueryParam>
    {
    }

    public class QueryParam : Base
    {
        private string _key;
        private string _value;
        private bool _disabled;
        /// <summary>
        /// Description is a plain string here, not the Description type that Header uses.
        /// </summary>
        private string _description;
        /// <summary>
        /// Key has no Required setting, so a query entry without a key deserializes with Key set to
        /// null, unlike a header.
        /// </summary>
        [JsonProperty("key")]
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
        [JsonProperty("value")]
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
        public string Description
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
        /// Follows the same rule as Header.ToString. Key q with Value 1 gives "q=1", an empty value
        /// gives "q", and an empty key gives null.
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
