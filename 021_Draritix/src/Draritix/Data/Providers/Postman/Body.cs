/*
 * Models a Postman request body as classes mapped by Newtonsoft.Json. Body holds a mode string and
 * one member per kind of body, and it nests BodyFile, UrlEncodedParameter arrays and FormParameter
 * arrays. FormParameter is abstract, with TextFormParameter and FileFormParameter as concrete
 * subclasses that each add a fixed type string. Reading the formdata array goes through
 * FormParameterJsonConverter, because Newtonsoft cannot create an abstract type by itself. Every
 * class derives from Base and keeps its data in private backing fields behind get/set properties,
 * and no setter validates anything.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Postman
{
    public class Body : Base
    {
        /// <summary>
        /// Mode is free text, and nothing in this class checks it or clears the other members when
        /// it changes. Several body kinds can therefore be set at once, and a consumer has to
        /// choose among them by Mode itself.
        /// </summary>
        private string _mode;

        private string _raw;
        /// <summary>
        /// Graphql and Options are typed as object, so each holds whatever Newtonsoft builds for an
        /// untyped member, such as a JObject for a JSON object.
        /// </summary>
        private object _graphql;
        private UrlEncodedParameter[] _urlEncodedParameters;
        private FormParameter[] _formParameters;

        private BodyFile _file;
        private object _options;
        private bool _disabled;

        [JsonProperty("mode")]
        public string Mode
        {
            get
            {
                return _mode;
            }

            set
            {
                _mode = value;
            }
        }
        [JsonProperty("raw")]
        public string Raw
        {
            get
            {
                return _raw;
            }

            set
            {
                _raw = value;
            }
        }
        [JsonProperty("graphql")]
        public object Graphql
        {
            get
            {
                return _graphql;
            }

            set
            {
                _graphql = value;
            }
        }
        [JsonProperty("urlencoded")]
        public UrlEncodedParameter[] UrlEncodedParameters
        {
            get
            {
                return _urlEncodedParameters;
            }

            set
            {
                _urlEncodedParameters = value;
            }
        }
        /// <summary>
        /// This converter is needed because deserialization cannot create the abstract
        /// FormParameter element type without it.
        /// </summary>
        [JsonProperty("formdata")]
        [JsonConverter(typeof(FormParameterJsonConverter))]
        public FormParameter[] FormParameters
        {
            get
            {
                return _formParameters;
            }

            set
            {
                _formParameters = value;
            }
        }
        [JsonProperty("file")]
        public BodyFile File
        {
            get
            {
                return _file;
            }

            set
            {
                _file = value;
            }
        }
        [JsonProperty("options")]
        public object Options
        {
            get
            {
                return _options;
            }

            set
            {
                _options = value;
            }
        }

        /// <summary>
        /// Disabled is a plain bool, so a missing disabled key reads as false and cannot be told
        /// apart from an explicit false.
        /// </summary>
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
    }

    /// <summary>
    /// BodyFile holds a file reference in src and optional inline content as plain strings, and
    /// nothing here opens or reads the file.
    /// </summary>
    public class BodyFile : Base
    {
        private string _src;

        private string _content;

        [JsonProperty("src")]
        public string Src
        {
            get
            {
                return _src;
            }

            set
            {
                _src = value;
            }
        }
        [JsonProperty("content")]
        public string Content
        {
            get
            {
                return _content;
            }

            set
            {
                _content = value;
            }
        }
    }

    /// <summary>
    /// Type has only a getter, so Newtonsoft writes "text" on output and skips any incoming type
    /// value when it fills this class.
    /// </summary>
    public class TextFormParameter : FormParameter
    {
        [JsonProperty("type")]
        public string Type
        {
            get
            {
                return "text";
            }
        }
    }

    public class FileFormParameter : FormParameter
    {
        /// <summary>
        /// Src is typed as object, so it keeps whatever shape the JSON gives it, such as a string
        /// or an array, unlike the string-typed Key and Value.
        /// </summary>
        private object _src;
        [JsonProperty("type")]
        public string Type
        {
            get
            {
                return "file";
            }
        }
        [JsonProperty("src")]
        public object Src
        {
            get
            {
                return _src;
            }

            set
            {
                _src = value;
            }
        }
    }

    /// <summary>
    /// FormParameter holds the fields shared by both form parameter kinds. If Key is missing or
    /// null, Newtonsoft throws JsonSerializationException while reading, but Value may be absent.
    /// </summary>
    public abstract class FormParameter : Base
    {
        private string _key;
        private string _value;
        private bool _disabled;
        /// <summary>
        /// Description is a plain string here, while UrlEncodedParameter uses the Description type
        /// for the same key.
        /// </summary>
        private string _contentType;
        private string _description;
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
        [JsonProperty("contentType")]
        public string ContentType
        {
            get
            {
                return _contentType;
            }

            set
            {
                _contentType = value;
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
    }

    public class UrlEncodedParameter : Base
    {
        private string _key;
        private string _value;
        private bool _disabled;
        private Description _description;
        /// <summary>
        /// Key follows the same rule as in FormParameter, so a missing or null key makes
        /// deserialization throw. The DataAnnotations Required attribute only matters to code that
        /// runs validation.
        /// </summary>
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
    }
}
