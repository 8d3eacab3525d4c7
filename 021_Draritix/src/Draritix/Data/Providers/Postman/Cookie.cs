/*
 * Maps cookies. CookieList is a BaseList of Cookie with no members of its own, and Cookie stores
 * each attribute as it appears in JSON. Domain and Path are the only required keys, so reading a
 * cookie that lacks either one throws, while every other attribute may be absent. ToString builds
 * a short label from the name, value, domain and path.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Postman
{
    public class CookieList : BaseList<Cookie>
    {
    }

    public class Cookie : Base
    {
        private string _domain;
        /// <summary>
        /// Expires and MaxAge are kept as strings, and no date or number parsing happens here.
        /// </summary>
        private string _expires;
        private string _maxAge;
        /// <summary>
        /// These flags are bool?, so a missing key stays null and can be told apart from an
        /// explicit false.
        /// </summary>
        private bool? _hostOnly;
        private bool? _httpOnly;
        private string _name;
        private string _path;
        private bool? _secure;
        private bool? _session;
        private string _value;
        /// <summary>
        /// Extensions is an untyped object array, so each element keeps whatever Newtonsoft builds
        /// for it.
        /// </summary>
        private object[] _extensions;

        [Required]
        [JsonProperty("domain", Required = Required.Always)]
        public string Domain
        {
            get
            {
                return _domain;
            }

            set
            {
                _domain = value;
            }
        }
        [JsonProperty("expires")]
        public string Expires
        {
            get
            {
                return _expires;
            }

            set
            {
                _expires = value;
            }
        }
        [JsonProperty("maxAge")]
        public string MaxAge
        {
            get
            {
                return _maxAge;
            }

            set
            {
                _maxAge = value;
            }
        }
        [JsonProperty("hostOnly")]
        public bool? HostOnly
        {
            get
            {
                return _hostOnly;
            }

            set
            {
                _hostOnly = value;
            }
        }
        [JsonProperty("httpOnly")]
        public bool? HttpOnly
        {
            get
            {
                return _httpOnly;
            }

            set
            {
                _httpOnly = value;
            }
        }
        [JsonProperty("name")]
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }
        [Required]
        [JsonProperty("path", Required = Required.Always)]
        public string Path
        {
            get
            {
                return _path;
            }

            set
            {
                _path = value;
            }
        }
        [JsonProperty("secure")]
        public bool? Secure
        {
            get
            {
                return _secure;
            }

            set
            {
                _secure = value;
            }
        }
        [JsonProperty("session")]
        public bool? Session
        {
            get
            {
                return _session;
            }

            set
            {
                _session = value;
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
        [JsonProperty("extensions")]
        public object[] Extensions
        {
            get
            {
                return _extensions;
            }

            set
            {
                _extensions = value;
            }
        }

        /// <summary>
        /// Picks the fullest label that Name and Value allow. Domain and Path always appear, and
        /// interpolation turns a null in either into an empty string.
        /// </summary>
        public override string ToString()
        {
            // With Name sid, Value 1, Domain a and Path /, the result is "sid=1 (a - /)". With
            // Value empty it is "sid (a - /)". With Name empty, Value is dropped and the result is
            // "a - /".
            if (!string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Value))
                return $"{Name}={Value} ({Domain} - {Path})";
            else if (!string.IsNullOrEmpty(Name))
                return $"{Name} ({Domain} - {Path})";
            else
                return $"{Domain} - {Path}";
        }
    }
}
